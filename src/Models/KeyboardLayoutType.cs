/*
 * Layout enum: Japanese (JIS) is 0 and English (ASCII) is 1.
 */
namespace DravoTo.Models
{
    public enum KeyboardLayoutType
    {
        Japanese = 0,   // jisのキーボード
        English = 1    // asciiキーボード
    }
}
