/*
 * Series enum numbered 0 to 3, with Unknown set apart at 99.
 */
namespace DravoTo.Models
{
    public enum KeyboardSeries
    {
        SYROVO_Classic = 0,
        SYROVO_Hybrid = 1,
        SYROVO_Hybrid_TypeS = 2,
        SYROVO_Classic_TypeS = 3,
        Unknown = 99
    }
}
