using DravoTo.Models.Definitions;
using System;

namespace DravoTo.Models
{
    /// <summary>
    /// Plain holder for identification fields reported by the keyboard; fields are null until set.
    /// </summary>
    public class GetKeyboardInformationDataclass
    {
        /// <summary>
        /// キーボードのタイプ
        /// </summary>
        public String TypeNumber;

        /// <summary>
        /// キーボードのリビジョン
        /// </summary>
        public String Revision;

        /// <summary>
        /// シリアル
        /// </summary>
        public String Serial;

        /// <summary>
        /// 実行中のアプリファームのバージョン
        /// </summary>
        public String AppFirmVersion;

        /// <summary>
        /// ブートファームが保持するアプリファームのバージョン
        /// </summary>
        public String BootFirmVersion;

        /// <summary>
        /// 実行中のファームウェア
        /// </summary>
        public RunningFirmwareState RunningFirmware;
    }
}
