namespace DravoTo.Models.Definitions
{
    /// <summary>
    /// アプリケーションの設定 (AppConfig.json)
    /// FileManager.LoadAppConfig writes every member missing from the file with the default
    /// below. The manual keyboard members describe the keyboard used instead of USB when
    /// isUsingManualKeyboard is on.
    /// </summary>
    public class AppConfigData
    {
        /// <summary>
        /// ファームのサイズ、CRC、適用キーボードを確認するか
        /// </summary>
        public bool isCheckingFirmData = true;

        /// <summary>
        /// ファームのバージョンを確認するか
        /// </summary>
        public bool isCheckingFirmVersion = true;

        /// <summary>
        /// USB接続のキーボードの代わりに設定ファイルのキーボードを使うか
        /// </summary>
        public bool isUsingManualKeyboard = false;

        /// <summary>
        /// ハイブリッド英語配列のビルトインファームのパス
        /// </summary>
        public string builtinFirmwareHybridEng = "";

        /// <summary>
        /// 手動キーボードの型番
        /// </summary>
        public string typeNumber = "";

        /// <summary>
        /// 手動キーボードのファームのバージョン
        /// </summary>
        public string firmVersion = "";

        /// <summary>
        /// 手動キーボードのDIPスイッチ
        /// </summary>
        public bool[] dipSwitch = new bool[ConstDefinition.NumberOfDipsw];

        /// <summary>
        /// 手動キーボードのキーマップ
        /// </summary>
        public KeymapData keymapData = new KeymapData();

        /// <summary>
        /// 手動キーボードで実行しているファーム
        /// </summary>
        public RunningFirmwareState runningFirmware = RunningFirmwareState.AppFirmware;

        /// <summary>
        /// 手動キーボードのスリープ時間
        /// </summary>
        public SleepSetting SleepTimeSetting = SleepSetting.ThirtyMinutes;

        /// <summary>
        /// ログレベル
        /// </summary>
        public LogLevel logLevel = LogLevel.Normal;

        /// <summary>
        /// 引数のAppConfigDataにコピーする
        /// The arrays and the keymap are copied, not shared.
        /// </summary>
        /// <param name="appConfigData"></param>
        public void CopyTo(AppConfigData appConfigData)
        {
            appConfigData.isCheckingFirmData = this.isCheckingFirmData;
            appConfigData.isCheckingFirmVersion = this.isCheckingFirmVersion;
            appConfigData.isUsingManualKeyboard = this.isUsingManualKeyboard;
            appConfigData.builtinFirmwareHybridEng = this.builtinFirmwareHybridEng;
            appConfigData.typeNumber = this.typeNumber;
            appConfigData.firmVersion = this.firmVersion;
            appConfigData.dipSwitch = (bool[])this.dipSwitch.Clone();
            appConfigData.keymapData = new KeymapData(this.keymapData);
            appConfigData.runningFirmware = this.runningFirmware;
            appConfigData.SleepTimeSetting = this.SleepTimeSetting;
            appConfigData.logLevel = this.logLevel;
        }
    }
}
