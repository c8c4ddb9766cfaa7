/*
 * Four values: Japanese and English, plus WithoutPrinted variants numbered 2 and 3.
 */
namespace DravoTo.Models
{
    public enum KeyboardLayoutTypeName
    {
        Japanese = 0,
        English = 1,
        EnglishWithoutPrinted = 2,
        JapaneseWithoutPrinted = 3
    }
}
