/*
 * A named product group and the underlyings it covers.
 */
using System.Collections.Generic;

namespace OmmModels.Models.QuantLibrary
{
    public class ProductGroup
    {
        public string productGroupName { get; set; }
        public List<string> underlyings { get; set; }
    }
}
