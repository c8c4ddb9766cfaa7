/*
 * Locale enum; only Japan is numbered explicitly, and the rest follow as 1 to 3.
 */
namespace DravoTo.Models
{
    public enum SystemLocaleEnum
    {
        Japan = 0,
        China,
        France,
        OtherCountries,
    };
}
