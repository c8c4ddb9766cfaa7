/*
 * Defines nine exception types that carry no data of their own and differ only by type, so a catch
 * clause chooses which failure it handles by naming the class. Each derives straight from
 * System.Exception and offers the three usual constructors, all passing their arguments to the
 * base class unchanged.
 */
using System;

namespace DravoTo.Models.Definitions
{
    /// <summary>
    /// ダウンロードに失敗した際に投げられる例外
    /// </summary>
    public class DownloadFailureException : Exception
	{
		/// <summary>
		/// With no message, the base Exception supplies its own generic text, so callers wanting a
		/// readable reason should use the message overload.
		/// </summary>
		public DownloadFailureException() : base() { }
		public DownloadFailureException(string message) : base(message) { }
		/// <summary>
		/// The inner overload keeps the underlying error as InnerException, so the original stack
		/// trace stays reachable when a lower-level failure is rewrapped.
		/// </summary>
		public DownloadFailureException(string message, Exception inner) : base(message, inner) { }
	}

    /// <summary>
    /// プロキシ認証に失敗した際に投げられる例外
    /// </summary>
    public class ProxyFailedException : Exception
    {
        /// <summary>
        /// Not related to DownloadFailureException by inheritance, so catching one does not catch
        /// the other.
        /// </summary>
        public ProxyFailedException() : base() { }
        public ProxyFailedException(string message) : base(message) { }
        public ProxyFailedException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
	/// 環境側に起因する理由で処理が失敗した際に投げられる例外
	/// </summary>
	public class EnvironmentBrokenException : Exception
    {
        public EnvironmentBrokenException() : base() { }
        public EnvironmentBrokenException(string message) : base(message) { }
        public EnvironmentBrokenException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// ファイル書込に失敗した際に投げられる例外
    /// </summary>
    public class CannotWriteException : Exception
    {
        /// <summary>
        /// Its only base type is Exception, so a catch for IOException will not intercept this
        /// class.
        /// </summary>
        public CannotWriteException() : base() { }
        public CannotWriteException(string message) : base(message) { }
        public CannotWriteException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// ファイル読込に失敗した際に投げられる例外
    /// </summary>
    public class CannotReadException : Exception
    {
        public CannotReadException() : base() { }
        public CannotReadException(string message) : base(message) { }
        public CannotReadException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// 設定ファイルが不正な際に投げられる例外
    /// </summary>
    public class InvalidConfigFileException : Exception
	{
		public InvalidConfigFileException() : base() { }
		public InvalidConfigFileException(string message) : base(message) { }
		public InvalidConfigFileException(string message, Exception inner) : base(message, inner) { }
	}

    /// <summary>
	/// 想定より古いキーボードのファームのバージョンだった際に投げられる例外
	/// </summary>
	public class OldFirmVersionException : Exception
    {
        /// <summary>
        /// OldFirmVersionException and NewerVersionException share no common version base type, so
        /// a handler for both must list each one.
        /// </summary>
        public OldFirmVersionException() : base() { }
        public OldFirmVersionException(string message) : base(message) { }
        public OldFirmVersionException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// 想定より新しいツールのバージョンだった際に投げられる例外
    /// </summary>
    public class NewerVersionException : Exception
    {
        public NewerVersionException() : base() { }
        public NewerVersionException(string message) : base(message) { }
        public NewerVersionException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// ファイル書き込みに失敗した際に投げられる例外（Disk full）
    /// </summary>
    public class CannotWriteByDiskFullException : Exception
    {
        /// <summary>
        /// Separate from CannotWriteException rather than derived from it, so a catch for
        /// CannotWriteException misses the disk-full case and needs its own clause.
        /// </summary>
        public CannotWriteByDiskFullException() : base() { }
        public CannotWriteByDiskFullException(string message) : base(message) { }
        public CannotWriteByDiskFullException(string message, Exception inner) : base(message, inner) { }
    }
}
