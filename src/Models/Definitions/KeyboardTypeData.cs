using DravoTo.Properties;

namespace DravoTo.Models.Definitions
{
    /// <summary>
    /// Describes one keyboard model: its layout, colour, series, the type number stored in firmware
    /// and the expected data size.
    /// </summary>
    public class KeyboardTypeData
    {
        /// <summary>
        /// 型番
        /// </summary>
        public string typeNumber;

        /// <summary>
        /// JISキーボードかasciiキーボードか
        /// </summary>
        public KeyboardLayoutType layoutType;

        /// <summary>
        /// キートップの色タイプ
        /// </summary>
        public KeyboardColorType colorType;

        /// <summary>
        /// キーボードシリーズ
        /// </summary>
        public KeyboardSeries series;

        /// <summary>
        /// FirmUpで使う型番表記
        /// </summary>
        public KeyboardLayoutTypeName layoutTypeName;

        /// <summary>
        /// デバッグ用ポストフィックス
        /// </summary>
        public string postfix;

        /// <summary>
        /// 日英配列を切り替えられるかどうか
        /// </summary>
        public bool isKeymapChangeable;

        /// <summary>
        /// ファームに刻まれている型番
        /// </summary>
        public string firmTypeNumber;

        /// <summary>
        /// 元データのサイズ
        /// </summary>
        public int firmDataSize;
    }
}
