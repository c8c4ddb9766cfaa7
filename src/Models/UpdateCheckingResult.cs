/*
 * Update check outcome: Success is 0, or one of two error kinds.
 */
namespace DravoTo.Models
{
    public enum UpdateCheckingResult
    {
        Success = 0,   // 成功
        InternetError = 1,   // インターネットエラー
        ProxyAuthenticationError = 2  // プロキシ認証エラー
    }
}
