/*
 * Implicitly numbered 0 to 2 in declaration order: Normal, ClickedVirtualKey, ClickedAssignKey.
 */
namespace DravoTo.Models
{
    public enum KeymapPageState
    {
        Normal,         // 通常時(検証未終了)
        ClickedVirtualKey,     // 通常配列表示面でキーを触った時(検証終了)。アサイン面のみに遷移できる
        ClickedAssignKey     //アサイン面でキーを触った時(検証終了)。通常面のみに遷移できる
    }
}
