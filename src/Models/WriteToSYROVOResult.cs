/*
 * Outcome of writing to the keyboard: Success is 0, and the three errors are 1 to 3.
 */
namespace DravoTo.Models
{
    public enum WriteToSYROVOResult
    {
        Success = 0,   // 成功
        ModeMismatchError = 1,   // モードが合っていないエラー。
        KeyboardMismatchError = 2,   // キーボードが合っていないエラー。キーマップのデータに合ったキーボードと接続して再度試してください。
        CommunicationError = 3 // 通信エラー。再接続して再度試してください。
    }
}
