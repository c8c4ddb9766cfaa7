/*
 * Logging contract with three message levels, one exception method and a level switch; every
 * logging method takes caller-info parameters that the compiler fills.
 */
using System.Runtime.CompilerServices;

namespace DravoTo.Models
{
    public interface ILogger
    {
        /// <summary>
        /// CallerMemberName, CallerFilePath and CallerLineNumber are supplied by the compiler at
        /// each call site, so callers pass only the message or exception.
        /// </summary>
        void Debug(
            string message,
            [CallerMemberName] string methodName = "",
            [CallerFilePath] string path = "",
            [CallerLineNumber] int numberOfLine = 0);

        void Info(
            string message,
            [CallerMemberName] string methodName = "",
            [CallerFilePath] string path = "",
            [CallerLineNumber] int numberOfLine = 0);

        void Error(
            string message,
            [CallerMemberName] string methodName = "",
            [CallerFilePath] string path = "",
            [CallerLineNumber] int numberOfLine = 0);

        void ErrorByException(
            System.Exception exception,
            [CallerMemberName] string methodName = "",
            [CallerFilePath] string path = "",
            [CallerLineNumber] int numberOfLine = 0);

        /// <summary>
        /// Takes LogLevel Normal (0) or Debug (1).
        /// </summary>
        void SetLogLevel(LogLevel logLevel);
    }
}
