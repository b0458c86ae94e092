/*
 * Result codes for a Greeks calculation. NoError comes first, so it has the value 0 and is the
 * enum's default.
 */
namespace OmmBase.Models
{
    public enum GreeksResultErrorCode
    {
        NoError,
        NoStrikePrice,
        NoRefData,
        NoMonthlyParameter,
        NoUnderlyingPrice,
        NoPriceProduct,
        NoResults,
        NoOptionParameter,
        NoUnderlyingMapping,
        QuantLibException,
        NeitherVolNorOptionPrice,
        MultiplierError

    }
}
