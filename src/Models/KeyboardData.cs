/*
 * Holds the state of the connected keyboard: firmware and boot firmware versions, type, revision,
 * serial, DIP switches, keymap, properties, product id, mode and sleep setting, plus the localized
 * sleep-time labels. The defaults describe an unconnected, unloaded keyboard: empty strings, a
 * ConnectedProductId of -1 and a DIP array sized to NumberOfDipsw. IsLoaded reports whether a
 * firmware version has been read. CopyTo pushes this state into another instance in place, and
 * ToString renders it for logging.
 */
using DravoTo.Models.Definitions;
using DravoTo.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DravoTo.Models
{
    /// <summary>
    /// FileManager holds an instance by reference and reads its fields at each check, so values
    /// copied into that same instance with CopyTo are seen by later checks.
    /// </summary>
    public class KeyboardData
    {
        /// <summary>
        /// ファームのバージョン
        /// </summary>
        public string FirmVersion = "";

        /// <summary>
        /// ブートファームのバージョン
        /// </summary>
        public string BootFirmVersion = "";

        /// <summary>
        /// キーボードのタイプ
        /// </summary>
        public string TypeNumber = "";

        /// <summary>
        /// キーボードのリビジョン
        /// </summary>
        /// <remarks>
        /// Rev3の場合は"Rev3.0"という文字列
        /// Rev3.cの場合は"Rb"という文字列になる
        /// </remarks>
        public string Revision = "";

        /// <summary>
        /// シリアルナンバー
        /// </summary>
        public string Serial = "";

        /// <summary>
        /// ファームで実行しているかどうか
        /// </summary>
        public RunningFirmwareState RunningFirmware;

        /// <summary>
        /// DIPスイッチの情報
        /// </summary>
        public bool[] DipSwitch = new bool[ConstDefinition.NumberOfDipsw];

        /// <summary>
        /// ファームがデバイスから読み込んだキーマップ
        /// </summary>
        public KeymapData Keymap = new KeymapData();

        /// <summary>
        /// キーボードの特性情報
        /// </summary>
        public PropertyData Property = new PropertyData();

        /// <summary>
        /// 接続されているキーボードのprofuct ID
        /// デバイスに接続されていない場合は
        /// -1
        /// の状態
        /// </summary>
        public short ConnectedProductId = -1;

        /// <summary>
        /// キーボードのモード
        /// </summary>
        public KeyboardMode Mode;

        /// <summary>
        /// キーボードのスリープ時間
        /// </summary>
        public SleepSetting SleepSetting;

        /// <summary>
        /// スリープ時間一覧
        /// </summary>
        public List<String> SleepSettingList = new List<String>()
            {
                Resources.SleepControl_10minutes,
                Resources.SleepControl_20minutes,
                Resources.SleepControl_30minutes,
                Resources.SleepControl_40minutes,
                Resources.SleepControl_50minutes,
                Resources.SleepControl_60minutes
            };

        /// <summary>
        /// ファームなどのデータが読み込まれているか
        /// </summary>
        /// <returns></returns>
        public bool IsLoaded()
        {
            // Only FirmVersion decides here; any non-empty version counts as loaded, even with
            // every other field still at its default.
            return this.FirmVersion != "";
        }

        /// <summary>
        /// 引数のKeyboardDataにコピーする
        /// </summary>
        /// <param name="keyboardData"></param>
        public void CopyTo(KeyboardData keyboardData)
        {
            // Strings, enums and the product id are plain assignments.
            keyboardData.FirmVersion = this.FirmVersion;
            keyboardData.BootFirmVersion = this.BootFirmVersion;
            keyboardData.RunningFirmware = this.RunningFirmware;
            keyboardData.TypeNumber = this.TypeNumber;
            // DIP values are copied element by element into the target's existing array, so the
            // target keeps its own array instance and needs at least NumberOfDipsw entries.
            for (int i = 0; i < ConstDefinition.NumberOfDipsw; i++)
            {
                keyboardData.DipSwitch[i] = this.DipSwitch[i];
            }
            // The keymap is copied into the target's existing KeymapData through KeymapData's own
            // CopyTo.
            this.Keymap.CopyTo(keyboardData.Keymap);
            // Property is assigned by reference, so both instances share one PropertyData
            // afterwards and a change through either is seen by both.
            keyboardData.Property = this.Property;
            keyboardData.Serial = this.Serial;
            keyboardData.Revision = this.Revision;
            keyboardData.ConnectedProductId = this.ConnectedProductId;
            keyboardData.Mode = this.Mode;
            keyboardData.SleepSetting = this.SleepSetting;
        }

        /// <summary>
        /// Writes one field per line, with DIP switches joined as, for example, True, False, True.
        /// Keymap and Property are rendered by their own ToString.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("KeyboardData { \n");
            builder.AppendFormat("FirmVersion : {0} \n", this.FirmVersion);
            builder.AppendFormat("BootFirmVersion : {0} \n", this.BootFirmVersion);
            builder.Append(String.Format("RunningFirmware : {0} \n", this.RunningFirmware));
            builder.AppendFormat("TypeNumber : {0} \n", this.TypeNumber);
            builder.AppendFormat("Revision : {0} \n", this.Revision);
            builder.AppendFormat("Serial : {0} \n", this.Serial);
            builder.AppendFormat("DipSwitch : {0} \n", string.Join(", ", this.DipSwitch.Select((b) => b.ToString()).ToArray()));
            builder.AppendFormat("Keymap : {0} \n", this.Keymap.ToString());
            builder.AppendFormat("Property : {0} \n", this.Property.ToString());
            builder.AppendFormat("ConnectedProductId : {0} \n", this.ConnectedProductId.ToString());
            builder.AppendFormat("Mode : {0} \n", this.Mode.ToString());
            builder.AppendFormat("SleepSetting : {0} \n", this.SleepSetting.ToString());
            builder.Append("}");

            return builder.ToString();
        }
    }

}
