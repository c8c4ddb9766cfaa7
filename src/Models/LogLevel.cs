/*
 * Two levels for ILogger.SetLogLevel: Normal 0 and Debug 1.
 */
namespace DravoTo.Models
{
    public enum LogLevel
    {
        Normal = 0,
        Debug = 1
    }
}
