/*
 * Holds an option's identifying fields together with its computed volatility, price and Greeks,
 * plus an error code and detail text for calculations that failed.
 */
namespace OmmBase.Models
{
    public class PriceAndGreeks
    {
        public string ProductId { get; set; }
        public string ProductGroupName { get; set; }
        public int Maturity { get; set; }
        public string Underlying { get; set; }
        public string PricingProduct { get; set; }
        public double Strike { get; set; }
        public bool IsCall { get; set; }

        /// <summary>
        /// Outputs start as NaN, so a value that was never computed stays distinct from a real
        /// computed zero.
        /// </summary>
        public double Vol { get; set; } = double.NaN;
        public double Price { get; set; } = double.NaN;
        public double Delta { get; set; } = double.NaN;
        public double Gamma { get; set; } = double.NaN;
        public double Vega { get; set; } = double.NaN;
        public double Theta { get; set; } = double.NaN;
        public double Rho { get; set; } = double.NaN;
        public GreeksResultErrorCode ErrorCode { get; set; }
        public string ErrorDetail { get; set; }
    }
}
