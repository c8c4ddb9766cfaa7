/*
 * Sends every message through one named log4net logger of this assembly's repository. The first
 * Logger built in the process sets up the repository root with a size-rolling UTF-8 file and the
 * Info level. Later instances find the repository configured and only fetch the logger. Each write
 * method prefixes the caller's file name, line and member, which the compiler fills in through the
 * Caller attributes. SetLogLevel changes the root level of the shared repository, so it changes
 * the output of every Logger instance.
 */
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace DravoTo.Models
{
    /// <summary>
    /// ログ出力 (log4net)
    /// Writes to a rolling file under the user's local application data. LogLevel.Normal records
    /// Info and Error, LogLevel.Debug records Debug as well.
    /// </summary>
    public class Logger : ILogger
    {
        /// <summary>
        /// ログの出力先
        /// </summary>
        private ILog log;

        /// <summary>
        /// ログのルート (レベルの切り替え用)
        /// </summary>
        private Hierarchy hierarchy;

        public Logger()
        {
            // The cast to Hierarchy gives access to Root and Configured, which the setup below and
            // SetLogLevel both need.
            this.hierarchy = (Hierarchy)LogManager.GetRepository(typeof(Logger).Assembly);
            this.log = LogManager.GetLogger(typeof(Logger).Assembly, "DravoTo");
            // The log4net repository is one per process, so only the first Logger adds the file.
            if (this.hierarchy.Configured)
            {
                return;
            }

            string logFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TELDANEX", "SYROVO", "Logs");

            PatternLayout layout = new PatternLayout("%date [%thread] %-5level %message%newline");
            layout.ActivateOptions();

            // Up to five old files of 1 MB are kept beside the current one.
            RollingFileAppender appender = new RollingFileAppender();
            appender.File = Path.Combine(logFolder, "DravoTo.log");
            appender.AppendToFile = true;
            // Passing false leaves out the byte order mark.
            appender.Encoding = new UTF8Encoding(false);
            appender.RollingStyle = RollingFileAppender.RollingMode.Size;
            appender.MaximumFileSize = "1MB";
            appender.MaxSizeRollBackups = 5;
            // With a static name the current file is always DravoTo.log, and the rolled files get
            // numbered suffixes.
            appender.StaticLogFileName = true;
            appender.Layout = layout;
            appender.ActivateOptions();

            this.hierarchy.Root.AddAppender(appender);
            // Debug messages are dropped until SetLogLevel(LogLevel.Debug) is called.
            this.hierarchy.Root.Level = Level.Info;
            // Set last, so a Logger built afterwards returns early instead of adding a second
            // appender to the same file.
            this.hierarchy.Configured = true;
        }

        public void Debug(
            string message,
            [CallerMemberName] string methodName = "",
            [CallerFilePath] string path = "",
            [CallerLineNumber] int numberOfLine = 0)
        {
            // Callers pass only the message, and the other three arguments are filled in at the
            // call site.
            this.log.Debug(Format(message, methodName, path, numberOfLine));
        }

        public void Info(
            string message,
            [CallerMemberName] string methodName = "",
            [CallerFilePath] string path = "",
            [CallerLineNumber] int numberOfLine = 0)
        {
            this.log.Info(Format(message, methodName, path, numberOfLine));
        }

        public void Error(
            string message,
            [CallerMemberName] string methodName = "",
            [CallerFilePath] string path = "",
            [CallerLineNumber] int numberOfLine = 0)
        {
            this.log.Error(Format(message, methodName, path, numberOfLine));
        }

        public void ErrorByException(
            System.Exception exception,
            [CallerMemberName] string methodName = "",
            [CallerFilePath] string path = "",
            [CallerLineNumber] int numberOfLine = 0)
        {
            // The exception object goes to log4net as well, so its type and stack trace are
            // written after the message.
            this.log.Error(Format(exception.Message, methodName, path, numberOfLine), exception);
        }

        /// <summary>
        /// 出力するログのレベルを切り替える
        /// </summary>
        public void SetLogLevel(LogLevel logLevel)
        {
            // Any value other than LogLevel.Debug maps to Info.
            this.hierarchy.Root.Level = logLevel == LogLevel.Debug ? Level.Debug : Level.Info;
        }

        /// <summary>
        /// "[file:line method] message", for example "[FileManager.cs:120 LoadKeymap] Start".
        /// </summary>
        private static string Format(string message, string methodName, string path, int numberOfLine)
        {
            return string.Format("[{0}:{1} {2}] {3}", Path.GetFileName(path), numberOfLine, methodName, message);
        }
    }
}
