using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Media;

namespace DravoTo.Models
{
    /// <summary>
    /// 便利ツール
    /// Conversions and comparisons shared by the models, views and view models.
    /// </summary>
    public class ToolUtility
    {
        /// <summary>
        /// ショートカットの修飾キー名 (上位バイトのビット0から7の順)
        /// Same names as ShortCutMultiConverter, so the tooltip reads like the shortcut label.
        /// </summary>
        private static readonly string[] ModifierNames = new string[]
        {
            "Control+", "Shift+", "Alt/Opt+", "Win⌘+", "Control R+", "Shift R+", "Alt/Opt R+", "Win⌘ R+"
        };

        /// <summary>
        /// CRCを確認する
        /// The CRC is CRC-16/CCITT-FALSE (polynomial 0x1021, initial value 0xFFFF, no reflection,
        /// no final XOR), stored MSB first in the two bytes of crc.
        /// </summary>
        /// <param name="data">data the CRC covers</param>
        /// <param name="crc">2-byte CRC, MSB first</param>
        /// <returns>true when the CRC matches the data</returns>
        public bool CheckCRC(byte[] data, byte[] crc)
        {
            ushort calculated = 0xFFFF;
            foreach (byte value in data)
            {
                calculated ^= (ushort)(value << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((calculated & 0x8000) != 0)
                    {
                        calculated = (ushort)((calculated << 1) ^ 0x1021);
                    }
                    else
                    {
                        calculated = (ushort)(calculated << 1);
                    }
                }
            }
            return calculated == ConvertBytesToUshort(crc);
        }

        /// <summary>
        /// uintを4バイトに変換する (MSBが先頭)
        /// </summary>
        public byte[] ConvertUintToBytes(uint value)
        {
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// ushortを2バイトに変換する (MSBが先頭)
        /// </summary>
        public byte[] ConvertUshortToBytes(ushort value)
        {
            return new byte[] { (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// 先頭2バイトをushortに変換する (MSBが先頭)
        /// </summary>
        public static ushort ConvertBytesToUshort(byte[] bytes)
        {
            return (ushort)((bytes[0] << 8) | bytes[1]);
        }

        /// <summary>
        /// キーボードから受信したバージョンを文字列にする
        /// The keyboard sends its version as ASCII text padded with zero bytes, for example
        /// "12.34" followed by three zero bytes, the same form FileManager.LoadFirmware makes of a
        /// firmware file.
        /// </summary>
        public static string ParseVersion(byte[] versionBytes)
        {
            return Encoding.ASCII.GetString(versionBytes).TrimEnd('\0');
        }

        /// <summary>
        /// ファームのバージョンを比較する
        /// Compares versions such as "12.34" part by part as numbers.
        /// </summary>
        /// <returns>negative when version1 is older, 0 when equal, positive when newer</returns>
        public static int CompareFirmVersion(string version1, string version2)
        {
            return CompareDottedNumbers(version1, version2);
        }

        /// <summary>
        /// ツールのバージョンを比較する
        /// Compares dotted versions such as "1.2.10" part by part as numbers; a missing part counts
        /// as 0, so "1.2" equals "1.2.0".
        /// </summary>
        /// <returns>negative when version1 is older, 0 when equal, positive when newer</returns>
        public static int CompareVersion(string version1, string version2)
        {
            return CompareDottedNumbers(version1, version2);
        }

        /// <summary>
        /// A part that is not a number counts as 0.
        /// </summary>
        private static int CompareDottedNumbers(string version1, string version2)
        {
            string[] parts1 = version1.Split('.');
            string[] parts2 = version2.Split('.');
            for (int i = 0; i < Math.Max(parts1.Length, parts2.Length); i++)
            {
                int number1 = 0;
                int number2 = 0;
                if (i < parts1.Length)
                {
                    int.TryParse(parts1[i], out number1);
                }
                if (i < parts2.Length)
                {
                    int.TryParse(parts2[i], out number2);
                }
                if (number1 != number2)
                {
                    return number1.CompareTo(number2);
                }
            }
            return 0;
        }

        /// <summary>
        /// ツールのバージョンを取得する
        /// The assembly version as "major.minor.build".
        /// </summary>
        public static string GetToolVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
        }

        /// <summary>
        /// システムのロケールを取得する
        /// </summary>
        /// <param name="useCurrentUICulture">false: the language the system is installed in; true: the UI culture of the current thread</param>
        public static SystemLocaleEnum GetSystemLocale(bool useCurrentUICulture = false)
        {
            CultureInfo culture = useCurrentUICulture ? CultureInfo.CurrentUICulture : CultureInfo.InstalledUICulture;
            switch (culture.TwoLetterISOLanguageName)
            {
                case "ja":
                    return SystemLocaleEnum.Japan;
                case "zh":
                    return SystemLocaleEnum.China;
                case "fr":
                    return SystemLocaleEnum.France;
                default:
                    return SystemLocaleEnum.OtherCountries;
            }
        }

        /// <summary>
        /// キー画像のパスを取得する
        /// Names the key image a virtual or assign key shows; ResourceManager.GetKeyImage caches
        /// the images under this name.
        /// </summary>
        public static string GetKeyImagePath(int usageId, KeyboardColorType colorType, KeyboardLayoutType layoutType, double width, bool isShortCut)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}/{3}/{4}",
                layoutType, colorType, usageId, width, isShortCut ? "ShortCut" : "Normal");
        }

        /// <summary>
        /// ショートカットのツールチップの修飾キー部分
        /// The modifier names of the high byte of code, each followed by "+", for example
        /// 0x0304 gives "Control+Shift+". The caller appends the key's name.
        /// </summary>
        public static string ShortCutTooltipResult(int code)
        {
            int modifiers = (code >> 8) & 0xFF;
            StringBuilder builder = new StringBuilder();
            for (int bit = 0; bit < ModifierNames.Length; bit++)
            {
                if ((modifiers & (1 << bit)) != 0)
                {
                    builder.Append(ModifierNames[bit]);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// 2つのキーマップが同じか
        /// </summary>
        public static bool IsSameKeymap(KeymapData keymapData1, KeymapData keymapData2)
        {
            return keymapData1.Normal.SequenceEqual(keymapData2.Normal) && keymapData1.WithFn.SequenceEqual(keymapData2.WithFn);
        }

        /// <summary>
        /// 仮想キーボードのFn面を反転する
        /// </summary>
        public static FnMode ReverseFnMode(FnMode fnMode)
        {
            return fnMode == FnMode.Normal ? FnMode.WithFn : FnMode.Normal;
        }

        /// <summary>
        /// 割り当てキーのFn面を反転する
        /// </summary>
        public static FnMode ReverseAssignFnMode(FnMode fnMode)
        {
            return fnMode == FnMode.Normal ? FnMode.WithFn : FnMode.Normal;
        }

        /// <summary>
        /// パスがシステムドライブの直下か
        /// True for a file in the root folder of the drive Windows runs from, for example
        /// "C:\keymap.json".
        /// </summary>
        public static bool IsPathDirectlyOnSystemDrive(string path)
        {
            string systemDriveRoot = Path.GetPathRoot(Environment.SystemDirectory);
            string directory = Path.GetDirectoryName(Path.GetFullPath(path));
            return string.Equals(directory, systemDriveRoot, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// キーマップ設定ファイルの既定のファイル名
        /// </summary>
        public static string GetDefaultConfigFilename()
        {
            return "SYROVO_Keymap_" + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + ".json";
        }

        /// <summary>
        /// 2つの色のARGBが同じか
        /// Only the 8-bit A, R, G and B values are compared.
        /// </summary>
        public static bool CompareARgb(Color color1, Color color2)
        {
            return color1.A == color2.A && color1.R == color2.R && color1.G == color2.G && color1.B == color2.B;
        }
    }
}
