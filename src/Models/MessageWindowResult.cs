/*
 * Button result of ShowMessage calls, numbered 0 to 2 from left to right.
 */
namespace DravoTo.Models
{
    public enum MessageWindowResult
    {
        Left = 0,         // 左のボタン
        Center = 1,         // 中央のボタン
        RightOrClose = 2,         // 右のボタン
    }
}
