/*
 * Holds what LoadFirmware parses from a firmware image: version text, the 2-byte CRC, the target
 * keyboard id, the size, the full file bytes and the path, plus a ToString for logging.
 */
using DravoTo.Models.Definitions;
using System;
using System.Linq;
using System.Text;

namespace DravoTo.Models
{
    /// <summary>
    /// ファーム書き込みツールが読み込む.hfbファームの解析結果
    /// </summary>
    public class FirmData
    {
        /// <summary>
        /// ファームのバージョン
        /// </summary>
        public string FirmVersion;

        /// <summary>
        /// ファームのCRC
        /// </summary>
        public byte[] CRC;

        /// <summary>
        /// ファームが適応可能なキーボード
        /// </summary>
        public string AppliableKeyboard;

        /// <summary>
        /// ファームのサイズ
        /// </summary>
        public uint FirmSize;
        
        /// <summary>
        /// ファームのファイル全体
        /// </summary>
        public byte[] FirmRawData;

        /// <summary>
        /// ファームのパス
        /// </summary>
        public string FilePath;

        /// <summary>
        /// Leaves out FirmRawData and shows CRC as hyphen-separated hex, such as 1A-2B.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("FirmData { ");
            builder.AppendFormat("FirmVersion : {0}, ", FirmVersion);
            builder.AppendFormat("CRC : {0}, ", BitConverter.ToString(CRC));
            builder.AppendFormat("AppliableKeyboard : {0}, ", AppliableKeyboard);
            builder.AppendFormat("FirmSize : {0}, ", FirmSize);
            builder.AppendFormat("FilePath : {0}, ", FilePath);
            builder.Append("}");

            return builder.ToString();
        }
    }
}
