namespace DravoTo.Models.Definitions
{
    /// <summary>
    /// キーマップ設定ファイルの形式
    /// The JSON format of a saved keymap file: the keyboard it was saved from and its keymap. The
    /// member names are the keys of the file.
    /// </summary>
    public class ConfigData
    {
        /// <summary>
        /// キーボードの配列
        /// </summary>
        public KeyboardLayoutType KeyboardLayout;

        /// <summary>
        /// 型番
        /// </summary>
        public string TypeNumber = "";

        /// <summary>
        /// DIPスイッチの情報
        /// </summary>
        public bool[] DipSwitch = new bool[ConstDefinition.NumberOfDipsw];

        /// <summary>
        /// キーマップ
        /// </summary>
        public KeymapData Keymap = new KeymapData();

        /// <summary>
        /// スリープ時間
        /// </summary>
        public SleepSetting SleepSetting;

        /// <summary>
        /// 設定ファイルのバージョン
        /// A file saved by this tool carries the tool's setting file version.
        /// </summary>
        public string SettingFileVersion = ConstDefinition.SettingFileVersion;
    }
}
