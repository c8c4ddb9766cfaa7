/*
 * Adds string length checks that count text elements through StringInfo, so a surrogate pair or a
 * combined emoji counts as one character.
 */
using System.Globalization;

namespace DravoTo.Models
{
    public static class StringExtension
    {
        /// <summary>
        /// 絵文字も1文字とみなす
        /// </summary>
        public static int LengthInTextElements(this string str)
        {
            return new StringInfo(str).LengthInTextElements;
        }

        /// <summary>
        /// 文字列の長さが指定以下か判定
        /// </summary>
        /// <param name="max"></param>
        public static bool IsValidLength(this string str, int max)
        {
            // Null and empty strings always pass. Otherwise the text-element count must not exceed
            // max, so with max 3 a four-element string returns false.
            if (!string.IsNullOrEmpty(str) && str.LengthInTextElements() > max)
            {
                return false;
            }

            return true;
        }
    }
}
