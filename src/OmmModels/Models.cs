/*
 * Plain data types for the program's own bid and offer orders per product, order status and side
 * codes, and a helper that builds the key of a position.
 */
using System.Collections.Generic;
using OmmModels.Models.Omm;

namespace OmmModels.Models
{
    public class MyOrder
    {
        public string ProductId { get; set; }
        public double? MyBidPrice { get; set; }
        public int? MyBidSize { get; set; }
        public List<string> MyBidOrders { get; set; }
        public double? MyOfferPrice { get; set; }
        public int? MyOfferSize { get; set; }
        public List<string> MyOfferOrders { get; set; }
    }

    public enum OrderStatus
    {
        New = 0,
        PartialFill = 1
    }

    public enum OrderSide
    {
        /// <summary>
        /// No member has the value 0, so a default OrderSide is neither Buy nor Sell.
        /// </summary>
        Buy = 1,
        Sell = 2
    }

    public static class PositionUtil
    {
        // one position per fund, portfolio and security, whether published alone or inside its portfolio
        public static string Key(Position item)
        {
            // The ids are joined with underscores, so fund 3, portfolio 12 and security 7 give
            // "3_12_7".
            return $"{item.fundId}_{item.portfolioId}_{item.securityId}";
        }
    }
}
