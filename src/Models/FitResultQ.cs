/*
 * Holds the result of fitting a model for one expiration. Its Description attributes name the
 * fields as the futures expiry date, the fitting model, fitted values across all strikes, the
 * fitted parameters and the r2 of the fit.
 */
using System.Collections.Generic;

namespace OmmBase.Models
{
    public class FitResultQ
    {
        [System.ComponentModel.Description("期货到期日")]
        public string Expiration { get; set; }
        [System.ComponentModel.Description("拟合模型")]
        public string FittingModel { get; set; }
        [System.ComponentModel.Description("拟合结果-全Strike")]
        public Dictionary<double, double> ModelVols { get; set; }
        [System.ComponentModel.Description("拟合结果-参数")]
        public List<double> Params { get; set; }
        [System.ComponentModel.Description("拟合结果-r2")]
        public double r2 { get; set; }
    }
}
