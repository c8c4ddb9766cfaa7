namespace DravoTo.Models
{
    /// <summary>
    /// キーボードの動作モード
    /// enumは定数だよ！！　変更しないでね。。。
    /// </summary>
    public enum KeyboardMode
    {
        /// <summary>
        /// Values are fixed by the keyboard; renumbering breaks the mode match.
        /// </summary>
        HHK_Mode = 0, // 0
        Mac_Mode = 1, // 1
        Lite_Mode = 2, // 2
        Secret_Mode = 3 // 3
    }
}
