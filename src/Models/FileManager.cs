/*
 * Reads and writes the keymap settings file as JSON, parses and checks firmware image files, finds
 * firmware bundled in a Firmware folder under the working directory, and loads the application
 * config into a shared AppConfigData. The injected KeyboardData supplies the connected keyboard's
 * state. KeyboardLibrary answers per-type questions such as layout, firmware size and which keys
 * can be mapped. LoadKeymap deserializes a file, adjusts one Japanese-layout Fn entry, then runs
 * CheckConfigFileFormat. Its private checks each return false on failure and are turned into
 * specific exceptions in a fixed order. LoadFirmware and GetBuiltinFirmwarePath read
 * appConfigData, so they see whatever LoadAppConfig last copied into that same instance.
 */
using DravoTo.Models.Definitions;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;

namespace DravoTo.Models
{
    public class FileManager
    {
        private ILogger logger;
        /// <summary>
        /// Settings object that LoadAppConfig fills in place; LoadFirmware reads isCheckingFirmData
        /// and GetBuiltinFirmwarePath reads builtinFirmwareHybridEng from it.
        /// </summary>
        private AppConfigData appConfigData;
        private ToolUtility toolUtility;
        /// <summary>
        /// The connected keyboard's state, held by reference; the checks read its type number, DIP
        /// switches, keymap length and firmware version at call time.
        /// </summary>
        private KeyboardData keyboardData;
        private KeyboardLibrary keyboardLibrary;
        private IIOManager ioManager;

        public FileManager(
            ILogger logger,
            AppConfigData appConfigData,
            ToolUtility toolUtility,
            KeyboardData keyboardData,
            KeyboardLibrary keyboardLibrary,
            IIOManager ioManager)
        {
            this.logger = logger;
            this.appConfigData = appConfigData;
            this.toolUtility = toolUtility;
            this.keyboardData = keyboardData;
            this.keyboardLibrary = keyboardLibrary;
            this.ioManager = ioManager;
        }

        /// <summary>
        /// ファイルにキーマップを保存する
        /// </summary>
        /// <param name="keymapData"></param>
        /// <param name="path"></param>
        public void WriteKeymap(WriteToKeyboardData keymapData, String path)
        {
            logger.Info("------ START --------------------------------");
            // The saved file combines the connected keyboard's type number, derived layout and DIP
            // switches with the keymap and sleep setting passed in, so the file records which
            // keyboard it was made for.
            ConfigData configData = new ConfigData();
            configData.KeyboardLayout = this.keyboardLibrary.GetKeyboardLayoutType(this.keyboardData.TypeNumber);
            configData.TypeNumber = this.keyboardData.TypeNumber;
            configData.DipSwitch = this.keyboardData.DipSwitch;
            configData.Keymap = keymapData.keymap;
            configData.SleepSetting = keymapData.SleepSetting;

            string json = JsonConvert.SerializeObject(configData, Formatting.Indented);
            logger.Debug(json);
            try
            {
                // StreamWriter(path) creates the file or overwrites an existing one with the
                // indented JSON.
                using (StreamWriter sw = new StreamWriter(path))
                {
                    sw.Write(json);
                }
            }
            catch (IOException ex)
            {
                // Two specific HResult values are reported as CannotWriteByDiskFullException; any
                // other IOException becomes CannotWriteException, with the original kept as the
                // inner exception. Exceptions that are not IOException pass through unchanged.
                if (ex.HResult == -2147024857 ||
                    ex.HResult == -2147024784)
                {
                    throw new CannotWriteByDiskFullException("", ex);
                }
                else
                {
                    throw new CannotWriteException("", ex);
                }

            }
            logger.Info("------ END ----------------------------------");
        }

        /// <summary>
        /// configの整合性確認を行う
        /// </summary>
        /// <param name="configData"></param>
        /// <param name="keyboardData"></param>
        private void CheckConfigFileFormat(ConfigData configData, KeyboardData keyboardData)
        {
            // Checks run in this order and stop at the first failure, so a file with several
            // problems reports only the earliest. Layout and DIP mismatches throw
            // MismatchKeyboardException (true for layout, false for DIP). A newer file version
            // throws NewerVersionException, and keys the old or boot firmware cannot map throw
            // OldFirmVersionException. The remaining failures throw InvalidConfigFileException.
            // Only a TypeNumber exactly equal to the empty string fails this first test.
            if (configData.TypeNumber == "")
            {
                logger.Error("TypeNumber is empty.");
                throw new InvalidConfigFileException();

            }
            if (!CheckKeyboardLayout(configData))
            {
                throw new MismatchKeyboardException(configData, true);
            }
            if (!this.IsValidKeymap(configData))
            {
                throw new InvalidConfigFileException();
            }
            // The DIP comparison indexes configData.DipSwitch up to NumberOfDipsw, so the length
            // check runs before it.
            if (!CheckDipSwitchNumber(configData))
            {
                throw new InvalidConfigFileException();
            }
            if (!CheckDipSwitchFormat(configData))
            {
                throw new MismatchKeyboardException(configData, false);
            }
            if (!CheckSleepSetting(configData))
            {
                throw new InvalidConfigFileException();
            }
            if (!CheckVersion(configData.SettingFileVersion))
            {
                throw new NewerVersionException();
            }
            if (!CheckSpecialKey(configData))
            {
                throw new InvalidConfigFileException();
            }
            // Only this check uses the keyboardData argument; the others compare against the
            // injected field.
            if (!CheckOldVersionKeymapData(configData, keyboardData))
            {
                throw new OldFirmVersionException();
            }
        }

        /// <summary>
        /// KeyboardLayoutのチェックを行う（条件を満たさない場合、false）
        /// </summary>
        /// <param name="configData"></param>
        /// <returns></returns>
        private bool CheckKeyboardLayout(ConfigData configData)
        {
            // The expected layout is derived from the connected keyboard's type number, not from
            // the file's own TypeNumber.
            KeyboardLayoutType type = this.keyboardLibrary.GetKeyboardLayoutType(this.keyboardData.TypeNumber);
            if (configData.KeyboardLayout != type)
            {
                logger.Error(String.Format("Mismatched keyboard layout. Setting:{0}", configData.KeyboardLayout));
                return false;
            }
            return true;
        }

        /// <summary>
        /// SleepSettingのチェックを行う（条件を満たさない場合、false）
        /// </summary>
        /// <param name="configData"></param>
        /// <returns></returns>
        private bool CheckSleepSetting(ConfigData configData)
        {
            // Accepted values are NoPowerSaving through SixtyMinutes inclusive.
            if (configData.SleepSetting < SleepSetting.NoPowerSaving || configData.SleepSetting > SleepSetting.SixtyMinutes)
            {
                logger.Error("SleepSetting is Invalid,please check the file.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// DipSwitchの整合性確認を行う（条件を満たさない場合、false）
        /// </summary>
        /// <param name="configData"></param>
        /// <returns></returns>
        private bool CheckDipSwitchFormat(ConfigData configData)
        {
            // Any single differing switch among the first NumberOfDipsw rejects the file; both
            // arrays need at least that many entries.
            for (int i = 0; i < ConstDefinition.NumberOfDipsw; i++)
            {
                if (this.keyboardData.DipSwitch[i] != configData.DipSwitch[i])
                {
                    logger.Error("DIPスイッチの不一致。");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        ///  DipSwitchの数の確認を行う（条件を満たさない場合、false）
        /// </summary>
        /// <param name="configData"></param>
        /// <returns></returns>
        private bool CheckDipSwitchNumber(ConfigData configData)
        {
            // Requires exactly NumberOfDipsw entries, so shorter and longer arrays are both
            // rejected.
            if (configData.DipSwitch.Length != ConstDefinition.NumberOfDipsw)
            {
                logger.Error("DipSwitch's number is Invalid,please check the file.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// キーマップの整合性確認を行う
        /// </summary>
        /// <param name="configData"></param>
        /// <returns></returns>
        private bool IsValidKeymap(ConfigData configData)
        {
            // The layout here comes from the file's own TypeNumber, unlike CheckKeyboardLayout,
            // which uses the connected keyboard's.
            KeyboardLayoutType keyboardLayout = this.keyboardLibrary.GetKeyboardLayoutType(configData.TypeNumber);

            // Both tables must hold exactly 128 entries; the loop below relies on this to index
            // positions 0 to 127.
            if (configData.Keymap.Normal.Count() != 128)
            {
                logger.Error("The number of normal keys is invalid.");
                return false;
            }
            if (configData.Keymap.WithFn.Count() != 128)
            {
                logger.Error("The number of withfn keys is invalid.");
                return false;
            }

            // Each entry of both tables must lie between 0 and ConstDefinition.MaximumUsagePageID
            // inclusive; the first value out of range fails the whole check.
            for (int i = 0; i < 128; i++)
            {
                if (configData.Keymap.Normal[i] < 0)
                {
                    logger.Error("Usage ID must be range of [0,65535].");
                    return false;
                }
                if (configData.Keymap.WithFn[i] < 0)
                {
                    logger.Error("Usage ID must be range of [0,65535].");
                    return false;
                }
                if (ConstDefinition.MaximumUsagePageID < configData.Keymap.Normal[i])
                {
                    logger.Error("Usage ID must be range of [0,65535].");
                    return false;
                }
                if (ConstDefinition.MaximumUsagePageID < configData.Keymap.WithFn[i])
                {
                    logger.Error("Usage ID must be range of [0,65535].");
                    return false;
                }
            }

            // 固定キーが適切な配置か確認する
            switch (keyboardLayout)
            {
                case KeyboardLayoutType.Japanese:
                    // With DIP switch index 1 on, the right Fn position must hold 1 in both
                    // tables. With it off, the left Fn position must hold 1 or 2 in each table
                    // independently; for example Normal 2 with WithFn 1 passes.
                    if (configData.DipSwitch[1])
                    {
                        if (configData.Keymap.Normal[ConstDefinition.KeyNumber_JapaneseLayout_RightFn] != 1)
                        {
                            logger.Error("The fixed fn key is invalid.");
                            return false;
                        }
                        if (configData.Keymap.WithFn[ConstDefinition.KeyNumber_JapaneseLayout_RightFn] != 1)
                        {
                            logger.Error("The fixed fn key is invalid.");
                            return false;
                        }
                    }
                    else
                    {
                        if (configData.Keymap.Normal[ConstDefinition.KeyNumber_JapaneseLayout_LeftFn] != 1 &&
                        configData.Keymap.Normal[ConstDefinition.KeyNumber_JapaneseLayout_LeftFn] != 2)
                        {
                            logger.Error("The fixed fn key is invalid.");
                            return false;
                        }
                        if (configData.Keymap.WithFn[ConstDefinition.KeyNumber_JapaneseLayout_LeftFn] != 1 &&
                        configData.Keymap.WithFn[ConstDefinition.KeyNumber_JapaneseLayout_LeftFn] != 2)
                        {
                            logger.Error("The fixed fn key is invalid.");
                            return false;
                        }
                    }
                    break;
                // English layout has a single Fn position that must hold 1 in both tables; layouts
                // other than Japanese and English skip the fixed-key check.
                case KeyboardLayoutType.English:
                    if (configData.Keymap.Normal[ConstDefinition.KeyNumber_EnglishLayout_Fn] != 1)
                    {
                        logger.Error("The fixed fn key is invalid.");
                        return false;
                    }
                    if (configData.Keymap.WithFn[ConstDefinition.KeyNumber_EnglishLayout_Fn] != 1)
                    {
                        logger.Error("The fixed fn key is invalid.");
                        return false;
                    }
                    break;
            }

            return true;

        }

        /// <summary>
        /// 特殊キーのFnの配置確認を行う
        /// </summary>
        /// <param name="configData"></param>
        /// <returns></returns>
        private bool CheckSpecialKey(ConfigData configData)
        {
            // Visits as many positions as the connected keyboard's Normal table holds, reading the
            // file's entries at the same positions.
            for (int index = 0; index < this.keyboardData.Keymap.Normal.Length; index++)
            {
                // The library returns the WithFn code required at this position, based on the
                // file's Normal code and the connected keyboard's type and DIP switches.
                int expectedwithFnKeyCode = this.keyboardLibrary.GetWithFnKeyForSpecialKey(configData.Keymap.Normal[index],
                                                                                            index,
                                                                                            this.keyboardData.TypeNumber,
                                                                                            this.keyboardData.DipSwitch);
                // A negative result means this position has no requirement. For example, an
                // expected 5 against a file WithFn entry of 7 fails, while an expected -1 is
                // skipped whatever the file holds.
                if (0 <= expectedwithFnKeyCode &&
                    configData.Keymap.WithFn[index] != expectedwithFnKeyCode)
                {
                    logger.Error(String.Format("Special Key's fn key is invalid. expect:{0} actual:{1}", expectedwithFnKeyCode, configData.Keymap.WithFn[index]));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 旧バージョンファームでは設定できないファームかを確認する
        /// </summary>
        /// <param name="configData"></param>
        /// <param name="keyboardData"></param>
        /// <returns></returns>
        private bool CheckOldVersionKeymapData(ConfigData configData, KeyboardData keyboardData)
        {
            // The mappable-key test applies only when the keyboard's firmware version compares
            // lower than the library's old-firmware version for its type, or when the boot
            // firmware is running; otherwise every keymap passes.
            if (ToolUtility.CompareFirmVersion(keyboardData.FirmVersion, this.keyboardLibrary.GetOldFirmVersion(keyboardData.TypeNumber)) < 0 ||
                keyboardData.RunningFirmware == RunningFirmwareState.BootFirmware)
            {
                // Every code in both tables must be mappable for this keyboard's type, DIP
                // switches and firmware version; the first unmappable code is logged and fails the
                // check.
                foreach (int keyCode in configData.Keymap.Normal)
                {
                    if (!this.keyboardLibrary.IsMappableKey(keyCode, keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion))
                    {
                        logger.Error(String.Format("Unmappable key is contained {0} (normal).", keyCode));
                        return false;
                    }
                }
                foreach (int keyCode in configData.Keymap.WithFn)
                {
                    if (!this.keyboardLibrary.IsMappableKey(keyCode, keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion))
                    {
                        logger.Error(String.Format("Unmappable key is contained {0} (withfn).", keyCode));
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// ツールのバージョンと設定ファイル内のバージョンを比較し、古いかどうかを判定する
        /// </summary>
        /// <param name="settingFileVersion"></param>
        /// <returns></returns>
        private bool CheckVersion(String settingFileVersion)
        {
            // A positive comparison means the file's version is newer than the one this tool
            // writes, which is rejected; equal and older versions pass.
            if (0 < ToolUtility.CompareVersion(settingFileVersion, ConstDefinition.SettingFileVersion))
            {
                logger.Error("The version of the config file is newer than the current tool version. Update the tool.");
                return false;
            }
            return true;
        }



        public ConfigData LoadKeymap(String path, KeyboardData keyboardData)
        {
            logger.Debug("Start");
            // The file is read through ioManager; only a JsonReaderException from parsing is
            // turned into FormatException here.
            String json = this.ioManager.LoadFileAsString(path);
            ConfigData configData = new ConfigData();
            try
            {
                configData = JsonConvert.DeserializeObject<ConfigData>(json);
            }
            catch (JsonReaderException)
            {
                throw new System.FormatException();
            }


            // 日本語配列でDIPスイッチ2がONの場合、Fnキーの設定を置き換える
            if ((this.keyboardLibrary.GetKeyboardLayoutType(configData.TypeNumber) == KeyboardLayoutType.Japanese) &&
                (configData.DipSwitch[1] == true) &&
                (configData.Keymap.Normal[ConstDefinition.KeyNumber_JapaneseLayout_LeftFn] == 224) &&
                (configData.Keymap.WithFn[ConstDefinition.KeyNumber_JapaneseLayout_LeftFn] == 224))
            {
                // Done before CheckConfigFileFormat, so the keymap that is validated and returned
                // has this WithFn entry as 0, while the Normal entry keeps 224.
                configData.Keymap.WithFn[ConstDefinition.KeyNumber_JapaneseLayout_LeftFn] = 0;
            }

            // Throws on the first failed check, so configData is returned only when every check
            // passes.
            this.CheckConfigFileFormat(configData, keyboardData);
            logger.Debug("END");

            return configData;
        }

        /// <summary>
        /// ファームを読み込む
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public FirmData LoadFirmware(String path)
        {
            // The first 2 bytes hold a CRC over the rest of the file, and the last 16 bytes carry
            // a 6-byte keyboard id followed by 4 version bytes.
            byte[] firmRawData = this.ioManager.LoadFileAsBytes(path);
            FirmData firmData = new FirmData();

            try
            {
                // 先頭2byteがCRC
                firmData.CRC = firmRawData.Take(2).ToArray();
                // 末尾16byteからAppliableKeyboard(6byte) + VersionNumber(4byte)
                firmData.AppliableKeyboard = System.Text.Encoding.ASCII.GetString(firmRawData.Skip(firmRawData.Length - 16).Take(6).ToArray());
                firmData.FilePath = path;
                firmData.FirmRawData = firmRawData;
                // FirmSize is the whole file length, CRC and trailer included.
                firmData.FirmSize = Convert.ToUInt32(firmRawData.Length);

                // The 4 version bytes start 10 bytes from the end, right after the 6-byte id that
                // starts 16 bytes from the end. In a 1000-byte file, the id is bytes 984 to 989
                // and the version is bytes 990 to 993.
                byte[] version = firmRawData.Skip(firmRawData.Length - 10).Take(4).ToArray();
                string hexText = BitConverter.ToString(version);
                // BitConverter.ToString gives text like 01-02-00-05, so indexes 1, 4, 7 and 10 are
                // the second hex digit of each byte, and that example yields 12.05. The first hex
                // digit of each byte is dropped.
                firmData.FirmVersion = hexText[1].ToString() + hexText[4].ToString() + '.' + hexText[7].ToString() + hexText[10].ToString();


            }
            catch (Exception)
            {
                // ファームの解析エラー
                throw new System.FormatException("Parse Error");
            }

            // ファームの正当性チェックが不要な場合はここまでで処理を終了する
            if (!this.appConfigData.isCheckingFirmData)
            {
                // With checking turned off, any file that parsed without throwing is accepted,
                // whatever its size, CRC or target keyboard.
                return firmData;
            }

            // サイズ不一致
            if (firmRawData.Length != this.keyboardLibrary.GetFirmSize(this.keyboardData.TypeNumber))
            {
                // The library gives the expected size for the connected keyboard's type, and the
                // file length must match it exactly.
                throw new FormatException(String.Format("The size of firmdata isn't {0} ({1})",
                    this.keyboardLibrary.GetFirmSize(this.keyboardData.TypeNumber), firmRawData.Length));
            }

            // CRC不一致
            if (!toolUtility.CheckCRC(firmRawData.Skip(2).ToArray(), firmData.CRC))
            {
                // The CRC is computed over every byte after the first two and compared with the
                // two stored bytes.
                throw new FormatException("Invalid CRC.");
            }

            // 書き込み不可のキーボードの場合はエラー
            if (!keyboardLibrary.IsInstallableKeyboard(keyboardData.TypeNumber, firmData.AppliableKeyboard))
            {
                // Last, the library decides whether the 6-character id from the trailer may be
                // installed on the connected keyboard's type.
                throw new MismatchKeyboardException(string.Format("Can't apply this firm to this keyboard (keyboard:{0}, firm:{1}",
                    this.keyboardData.TypeNumber, firmData.AppliableKeyboard));
            }

            return firmData;

        }

        /// <summary>
        /// ビルドイン版のファームのパスを取得する
        /// </summary>
        /// <returns></returns>
        public String GetBuiltinFirmwarePath()
        {
            // The connected keyboard's series and layout select a file pattern in the Firmware
            // folder under the current working directory. An empty string means no match was found
            // or the series or layout has no built-in firmware.
            KeyboardSeries series = this.keyboardLibrary.GetKeyboardSeries(this.keyboardData.TypeNumber);
            switch (series)
            {
                case KeyboardSeries.SYROVO_Classic:
                    {
                        // The two ? wildcards cover the version suffix, and descending name order
                        // picks the highest one, for example a name ending A402.hfb over one
                        // ending A401.hfb.
                        string[] files = Directory.GetFiles(".\\Firmware\\", "SYROVO401_FW_A4??.hfb");
                        if (0 < files.Count())
                        {
                            // バージョンの新しいファームを優先する
                            return files.OrderByDescending(x => x).First();
                        }
                        else
                        {
                            return String.Empty;
                        }
                    }

                case KeyboardSeries.SYROVO_Hybrid:
                case KeyboardSeries.SYROVO_Hybrid_TypeS:
                    {
                        KeyboardLayoutType layout = this.keyboardLibrary.GetKeyboardLayoutType(this.keyboardData.TypeNumber);
                        switch (layout)
                        {
                            case KeyboardLayoutType.Japanese:
                                {
                                    // Japanese hybrid boards use the same newest-name-first pick
                                    // with their own pattern.
                                    string[] files = Directory.GetFiles(".\\Firmware\\", "SYROVO820_FW_JP_A2??.hfb");
                                    if (0 < files.Count())
                                    {
                                        // バージョンの新しいファームを優先する
                                        return files.OrderByDescending(x => x).First();
                                    }
                                    else
                                    {
                                        return String.Empty;
                                    }
                                }

                            case KeyboardLayoutType.English:
                                {
                                    // English hybrid firmware first tries the path from
                                    // appConfigData. The Firmware folder is searched only if no
                                    // file exists there, and if that search finds nothing the
                                    // configured value is returned as it is.
                                    string firmwarePath = appConfigData.builtinFirmwareHybridEng;

                                    // 設定されたハイブリッドの英語版のファームを見る（一つ目)
                                    if (!File.Exists(firmwarePath))
                                    {
                                        // アプリケーションフォルダにファームが含まれるなら、それから見る
                                        string[] files = Directory.GetFiles(".\\Firmware\\", "SYROVO800_FW_A0??.hfb");
                                        if (0 < files.Count())
                                        {
                                            // バージョンの新しいファームを優先する
                                            firmwarePath = files.OrderByDescending(x => x).First();
                                        }
                                    }
                                    return firmwarePath;
                                }
                        }
                        // Hybrid layouts other than Japanese and English have no built-in
                        // firmware.
                        return string.Empty;
                    }
            }

            return string.Empty;
        }


        /// <summary>
        /// AppConfigをロードする
        /// </summary>
        public void LoadAppConfig()
        {
            // The config lives in AppConfig.json inside a fixed subfolder of the common
            // application data folder, which is created if absent. An IOException from creating it
            // is rethrown with a message naming the step.
            string CommonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string ConfigFolder = CommonApplicationData + "/TELDANEX/SYROVO";
            string filePath = ConfigFolder + "/AppConfig.json";

            // ファイルがあるディレクトリが無かったらディレクトリ作る
            try
            {
                if (!Directory.Exists(ConfigFolder))
                {
                    Directory.CreateDirectory(ConfigFolder);
                }
            }
            catch (IOException e)
            {
                throw new IOException("Can't Create Directory", e);
            }

            // An absent, empty or whitespace-only file leaves this object empty, so every default
            // is added below.
            JObject settingJObject = new JObject();

            if (File.Exists(filePath))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(filePath))
                    {
                        string fileData = sr.ReadToEnd();
                        if (!String.IsNullOrWhiteSpace(fileData))
                        {
                            settingJObject = JObject.Parse(fileData);
                        }
                    }
                }
                catch (IOException e)
                {
                    throw new IOException("Can't read AppConfig.json", e);
                }
            }

            // Defaults come from a fresh AppConfigData. Each top-level property the file lacks is
            // added with its default value, while keys already present keep their stored values.
            // For example, a file holding only isCheckingFirmData false gains the missing keys
            // with their defaults and keeps false.
            JObject baseJObject = JObject.FromObject(new AppConfigData());
            var basePaths = from x in baseJObject.Children() select x.Path;
            var differencePaths = from x in basePaths where !settingJObject.ContainsKey(x) select x;
            // The file is rewritten only when at least one key was added, so a complete file is
            // left untouched.
            if (0 < differencePaths.Count())
            {
                foreach (var diffPath in differencePaths)
                {
                    settingJObject.Add(diffPath, baseJObject.GetValue(diffPath));
                }
                try
                {
                    using (StreamWriter sw = new StreamWriter(filePath))
                    {
                        sw.Write(settingJObject.ToString());
                    }
                }
                catch (IOException e)
                {
                    throw new IOException("Can't write AppConfig.json", e);
                }

            }

            // appConfigDataにコピーを行う
            try
            {
                // JObject -> AppConfigData
                settingJObject.ToObject<AppConfigData>().CopyTo(appConfigData);
            }
            catch (JsonReaderException)
            {

            }

        }
    }
}
