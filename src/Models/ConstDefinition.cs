/*
 * Holds the fixed values the rest of the program reads: the DIP switch count, the size of one USB
 * report, the key code ceiling, the file path limit, the keymap file version, key numbers of
 * layout-specific keys, two tables that turn a key's usage id into the name shown in a shortcut
 * tooltip, and pack URIs of the image resources. The Japanese table is built by copying the
 * English one and then overwriting entries through the indexer initializer, so any key not
 * overwritten keeps its English name. Static fields are initialized in textual order, so the
 * Japanese table must stay below the English one; placed above it, the copy would be made from
 * null and the type's static initialization would throw. Each const here is substituted into the
 * code that reads it at compile time.
 */
using System.Collections.Generic;

namespace DravoTo.Models
{
    /// <summary>
    /// 定数定義
    /// Constants shared by the models, views and view models.
    /// </summary>
    public static class ConstDefinition
    {
        /// <summary>
        /// DIPスイッチの数
        /// </summary>
        public const int NumberOfDipsw = 6;

        /// <summary>
        /// USB通信の1レポートのサイズ
        /// One HID report as KeyboardDriver lays it out: the 0xAA 0xAA (or 0x55 0x55) header at
        /// index 0, the last written byte at index 63. The report id byte is not part of it.
        /// </summary>
        public const int BufferSizeUSB = 64;

        /// <summary>
        /// キーコードの最大値
        /// A key code is 16 bits: the modifier bits in the high byte and the usage id in the low byte.
        /// </summary>
        public const int MaximumUsagePageID = 65535;

        /// <summary>
        /// ファイルパスの最大長
        /// MAX_PATH (260) less the terminating null.
        /// </summary>
        public const int MaxLength_FilePath = 259;

        /// <summary>
        /// 設定ファイルのバージョン
        /// Written into every saved keymap file; a file with a newer version is refused.
        /// </summary>
        public const string SettingFileVersion = "1.0";

        /// <summary>
        /// 英語配列のFnキーのキー番号
        /// </summary>
        public const int KeyNumber_EnglishLayout_Fn = 6;

        /// <summary>
        /// 英語配列の左Altキーのキー番号
        /// </summary>
        public const int KeyNumber_EnglishLayout_LeftAlt = 5;

        /// <summary>
        /// 日本語配列のEnterキーのキー番号
        /// </summary>
        public const int KeyNumber_JapaneseLayout_Enter = 41;

        /// <summary>
        /// 日本語配列の左Fnキーのキー番号 (DIPスイッチ2がOFFのときのFn)
        /// </summary>
        public const int KeyNumber_JapaneseLayout_LeftFn = 13;

        /// <summary>
        /// 日本語配列の右Fnキーのキー番号 (DIPスイッチ2がONのときのFn)
        /// </summary>
        public const int KeyNumber_JapaneseLayout_RightFn = 4;

        /// <summary>
        /// 英語配列のキー名 (ショートカットのツールチップ用)
        /// USB HID usage id of the keyboard page to the key's printed name. 0x01 and 0x02 are the
        /// keyboard's own Fn codes.
        /// </summary>
        public static readonly Dictionary<int, string> EnglishShortCutKeyTip = new Dictionary<int, string>()
        {
            { 0x01, "Fn" }, { 0x02, "Fn" },
            { 0x04, "A" }, { 0x05, "B" }, { 0x06, "C" }, { 0x07, "D" }, { 0x08, "E" }, { 0x09, "F" },
            { 0x0A, "G" }, { 0x0B, "H" }, { 0x0C, "I" }, { 0x0D, "J" }, { 0x0E, "K" }, { 0x0F, "L" },
            { 0x10, "M" }, { 0x11, "N" }, { 0x12, "O" }, { 0x13, "P" }, { 0x14, "Q" }, { 0x15, "R" },
            { 0x16, "S" }, { 0x17, "T" }, { 0x18, "U" }, { 0x19, "V" }, { 0x1A, "W" }, { 0x1B, "X" },
            { 0x1C, "Y" }, { 0x1D, "Z" },
            { 0x1E, "1" }, { 0x1F, "2" }, { 0x20, "3" }, { 0x21, "4" }, { 0x22, "5" },
            { 0x23, "6" }, { 0x24, "7" }, { 0x25, "8" }, { 0x26, "9" }, { 0x27, "0" },
            { 0x28, "Enter" }, { 0x29, "Esc" }, { 0x2A, "Backspace" }, { 0x2B, "Tab" }, { 0x2C, "Space" },
            { 0x2D, "-" }, { 0x2E, "=" }, { 0x2F, "[" }, { 0x30, "]" }, { 0x31, "\\" }, { 0x32, "#" },
            { 0x33, ";" }, { 0x34, "'" }, { 0x35, "`" }, { 0x36, "," }, { 0x37, "." }, { 0x38, "/" },
            { 0x39, "Caps Lock" },
            { 0x3A, "F1" }, { 0x3B, "F2" }, { 0x3C, "F3" }, { 0x3D, "F4" }, { 0x3E, "F5" }, { 0x3F, "F6" },
            { 0x40, "F7" }, { 0x41, "F8" }, { 0x42, "F9" }, { 0x43, "F10" }, { 0x44, "F11" }, { 0x45, "F12" },
            { 0x46, "Print Screen" }, { 0x47, "Scroll Lock" }, { 0x48, "Pause" },
            { 0x49, "Insert" }, { 0x4A, "Home" }, { 0x4B, "Page Up" },
            { 0x4C, "Delete" }, { 0x4D, "End" }, { 0x4E, "Page Down" },
            { 0x4F, "→" }, { 0x50, "←" }, { 0x51, "↓" }, { 0x52, "↑" },
            { 0x53, "Num Lock" }, { 0x54, "Keypad /" }, { 0x55, "Keypad *" }, { 0x56, "Keypad -" },
            { 0x57, "Keypad +" }, { 0x58, "Keypad Enter" },
            { 0x59, "Keypad 1" }, { 0x5A, "Keypad 2" }, { 0x5B, "Keypad 3" }, { 0x5C, "Keypad 4" },
            { 0x5D, "Keypad 5" }, { 0x5E, "Keypad 6" }, { 0x5F, "Keypad 7" }, { 0x60, "Keypad 8" },
            { 0x61, "Keypad 9" }, { 0x62, "Keypad 0" }, { 0x63, "Keypad ." },
            { 0x64, "\\" }, { 0x65, "Application" }, { 0x66, "Power" }, { 0x67, "Keypad =" },
            { 0x68, "F13" }, { 0x69, "F14" }, { 0x6A, "F15" }, { 0x6B, "F16" }, { 0x6C, "F17" }, { 0x6D, "F18" },
            { 0x6E, "F19" }, { 0x6F, "F20" }, { 0x70, "F21" }, { 0x71, "F22" }, { 0x72, "F23" }, { 0x73, "F24" },
            { 0x7F, "Mute" }, { 0x80, "Volume Up" }, { 0x81, "Volume Down" },
            { 0x87, "Ro" }, { 0x88, "Katakana/Hiragana" }, { 0x89, "Yen" }, { 0x8A, "Henkan" }, { 0x8B, "Muhenkan" },
            { 0x90, "Kana" }, { 0x91, "Eisu" },
            { 0xE0, "Control" }, { 0xE1, "Shift" }, { 0xE2, "Alt/Opt" }, { 0xE3, "Win⌘" },
            { 0xE4, "Control R" }, { 0xE5, "Shift R" }, { 0xE6, "Alt/Opt R" }, { 0xE7, "Win⌘ R" },
        };

        /// <summary>
        /// 日本語配列のキー名 (ショートカットのツールチップ用)
        /// The English names with the JIS legends where the JIS key top differs.
        /// </summary>
        public static readonly Dictionary<int, string> JapaneseShortCutKeyTip = new Dictionary<int, string>(EnglishShortCutKeyTip)
        {
            [0x2E] = "^",
            [0x2F] = "@",
            [0x30] = "[",
            [0x31] = "]",
            [0x32] = "]",
            [0x34] = ":",
            [0x35] = "半角/全角",
            [0x87] = "\\",
            [0x88] = "カタカナ/ひらがな",
            [0x89] = "¥",
            [0x8A] = "変換",
            [0x8B] = "無変換",
            [0x90] = "かな",
            [0x91] = "英数",
        };

        // 画像のURI (Resources/Images/<名前>.png)
        public const string UrlForWriteToSYROVOButton_Light_Default = "pack://application:,,,/Resources/Images/WriteToSYROVOButton_Light_Default.png";
        /// <summary>
        /// Each image constant is a WPF pack URI: the authority "application:,,," names the
        /// application's own resources, with the commas standing for the slashes of "///". The path
        /// after it is the file's location in the project, so the string resolves only if a file of
        /// exactly that path is built into the application as a resource. Renaming or moving a png
        /// means changing the string by hand, because nothing checks it when the program is built.
        /// </summary>
        public const string UrlForWriteToSYROVOButton_Light_Disabled = "pack://application:,,,/Resources/Images/WriteToSYROVOButton_Light_Disabled.png";
        public const string UrlForWriteToSYROVOButton_Light_Click = "pack://application:,,,/Resources/Images/WriteToSYROVOButton_Light_Click.png";
        /// <summary>
        /// The Dark set repeats the Light set one for one: Default, Disabled and Click for the same
        /// button. The entries differ only in the _Light or _Dark part of both the constant name
        /// and the file name.
        /// </summary>
        public const string UrlForWriteToSYROVOButton_Dark_Default = "pack://application:,,,/Resources/Images/WriteToSYROVOButton_Dark_Default.png";
        public const string UrlForWriteToSYROVOButton_Dark_Disabled = "pack://application:,,,/Resources/Images/WriteToSYROVOButton_Dark_Disabled.png";
        public const string UrlForWriteToSYROVOButton_Dark_Click = "pack://application:,,,/Resources/Images/WriteToSYROVOButton_Dark_Click.png";

        /// <summary>
        /// Same six-entry pattern as the write button, two themes times three states. A wrong path
        /// for any one state shows up only when that image is loaded at run time, not at build
        /// time.
        /// </summary>
        public const string UrlForHelpMenu_Light_Default = "pack://application:,,,/Resources/Images/HelpMenu_Light_Default.png";
        public const string UrlForHelpMenu_Light_Disabled = "pack://application:,,,/Resources/Images/HelpMenu_Light_Disabled.png";
        public const string UrlForHelpMenu_Light_Click = "pack://application:,,,/Resources/Images/HelpMenu_Light_Click.png";
        public const string UrlForHelpMenu_Dark_Default = "pack://application:,,,/Resources/Images/HelpMenu_Dark_Default.png";
        public const string UrlForHelpMenu_Dark_Disabled = "pack://application:,,,/Resources/Images/HelpMenu_Dark_Disabled.png";
        public const string UrlForHelpMenu_Dark_Click = "pack://application:,,,/Resources/Images/HelpMenu_Dark_Click.png";

        /// <summary>
        /// Each constant name is its file name with a Url prefix and without the extension, so a
        /// mismatch between a name and its path is easy to spot by eye.
        /// </summary>
        public const string UrlForUndoButton_Light_Default = "pack://application:,,,/Resources/Images/UndoButton_Light_Default.png";
        public const string UrlForUndoButton_Light_Disabled = "pack://application:,,,/Resources/Images/UndoButton_Light_Disabled.png";
        public const string UrlForUndoButton_Light_Click = "pack://application:,,,/Resources/Images/UndoButton_Light_Click.png";
        public const string UrlForUndoButton_Dark_Default = "pack://application:,,,/Resources/Images/UndoButton_Dark_Default.png";
        public const string UrlForUndoButton_Dark_Disabled = "pack://application:,,,/Resources/Images/UndoButton_Dark_Disabled.png";
        public const string UrlForUndoButton_Dark_Click = "pack://application:,,,/Resources/Images/UndoButton_Dark_Click.png";

        public const string UrlForGobackToStartPageButton_Light_Default = "pack://application:,,,/Resources/Images/GobackToStartPageButton_Light_Default.png";
        public const string UrlForGobackToStartPageButton_Light_Disabled = "pack://application:,,,/Resources/Images/GobackToStartPageButton_Light_Disabled.png";
        public const string UrlForGobackToStartPageButton_Light_Click = "pack://application:,,,/Resources/Images/GobackToStartPageButton_Light_Click.png";
        public const string UrlForGobackToStartPageButton_Dark_Default = "pack://application:,,,/Resources/Images/GobackToStartPageButton_Dark_Default.png";
        public const string UrlForGobackToStartPageButton_Dark_Disabled = "pack://application:,,,/Resources/Images/GobackToStartPageButton_Dark_Disabled.png";
        public const string UrlForGobackToStartPageButton_Dark_Click = "pack://application:,,,/Resources/Images/GobackToStartPageButton_Dark_Click.png";

        public const string UrlForKeymapButton_Light_Default = "pack://application:,,,/Resources/Images/KeymapButton_Light_Default.png";
        public const string UrlForKeymapButton_Light_Disabled = "pack://application:,,,/Resources/Images/KeymapButton_Light_Disabled.png";
        public const string UrlForKeymapButton_Light_Click = "pack://application:,,,/Resources/Images/KeymapButton_Light_Click.png";
        public const string UrlForKeymapButton_Dark_Default = "pack://application:,,,/Resources/Images/KeymapButton_Dark_Default.png";
        public const string UrlForKeymapButton_Dark_Disabled = "pack://application:,,,/Resources/Images/KeymapButton_Dark_Disabled.png";
        public const string UrlForKeymapButton_Dark_Click = "pack://application:,,,/Resources/Images/KeymapButton_Dark_Click.png";

        /// <summary>
        /// This is the last six-image button group. The constants after it have no Disabled or
        /// Click states, only a two-way variant or none at all.
        /// </summary>
        public const string UrlForFirmupButton_Light_Default = "pack://application:,,,/Resources/Images/FirmupButton_Light_Default.png";
        public const string UrlForFirmupButton_Light_Disabled = "pack://application:,,,/Resources/Images/FirmupButton_Light_Disabled.png";
        public const string UrlForFirmupButton_Light_Click = "pack://application:,,,/Resources/Images/FirmupButton_Light_Click.png";
        public const string UrlForFirmupButton_Dark_Default = "pack://application:,,,/Resources/Images/FirmupButton_Dark_Default.png";
        public const string UrlForFirmupButton_Dark_Disabled = "pack://application:,,,/Resources/Images/FirmupButton_Dark_Disabled.png";
        public const string UrlForFirmupButton_Dark_Click = "pack://application:,,,/Resources/Images/FirmupButton_Dark_Click.png";

        /// <summary>
        /// This pair is split by background colour, not by Light and Dark, so the _Light/_Dark
        /// naming of the other entries does not apply to these two.
        /// </summary>
        public const string UrlForShortCutIcon_BlackBackground = "pack://application:,,,/Resources/Images/ShortCutIcon_BlackBackground.png";
        public const string UrlForShortCutIcon_WhiteBackground = "pack://application:,,,/Resources/Images/ShortCutIcon_WhiteBackground.png";

        /// <summary>
        /// The only image constant with no second variant: one file, with no Light, Dark or
        /// background counterpart.
        /// </summary>
        public const string Dipswitch_Square_White = "pack://application:,,,/Resources/Images/Dipswitch_Square_White.png";

        /// <summary>
        /// From here on each image comes as a _Light and _Dark pair on adjacent lines, Light first.
        /// Unlike the button groups above, these names carry no Url prefix.
        /// </summary>
        public const string PleaseClickAssignKeyImage_Light = "pack://application:,,,/Resources/Images/PleaseClickAssignKeyImage_Light.png";
        public const string PleaseClickAssignKeyImage_Dark = "pack://application:,,,/Resources/Images/PleaseClickAssignKeyImage_Dark.png";
        public const string PleaseClickVirtualKeyImage_Light = "pack://application:,,,/Resources/Images/PleaseClickVirtualKeyImage_Light.png";
        public const string PleaseClickVirtualKeyImage_Dark = "pack://application:,,,/Resources/Images/PleaseClickVirtualKeyImage_Dark.png";
        public const string Assign_FnKey_Light = "pack://application:,,,/Resources/Images/Assign_FnKey_Light.png";
        public const string Assign_FnKey_Dark = "pack://application:,,,/Resources/Images/Assign_FnKey_Dark.png";
        public const string Processing_Keyboard_Light = "pack://application:,,,/Resources/Images/Processing_Keyboard_Light.png";
        public const string Processing_Keyboard_Dark = "pack://application:,,,/Resources/Images/Processing_Keyboard_Dark.png";
        /// <summary>
        /// The Processing images form two separate pairs, Keyboard and Loading; they are distinct
        /// files, not states of one image.
        /// </summary>
        public const string Processing_Loading_Light = "pack://application:,,,/Resources/Images/Processing_Loading_Light.png";
        public const string Processing_Loading_Dark = "pack://application:,,,/Resources/Images/Processing_Loading_Dark.png";
        public const string DipswitchCover_Light = "pack://application:,,,/Resources/Images/DipswitchCover_Light.png";
        public const string DipswitchCover_Dark = "pack://application:,,,/Resources/Images/DipswitchCover_Dark.png";
        public const string DipswitchCompare_Light = "pack://application:,,,/Resources/Images/DipswitchCompare_Light.png";
        public const string DipswitchCompare_Dark = "pack://application:,,,/Resources/Images/DipswitchCompare_Dark.png";
        public const string Dipswitch_RedBar_Light = "pack://application:,,,/Resources/Images/Dipswitch_RedBar_Light.png";
        public const string Dipswitch_RedBar_Dark = "pack://application:,,,/Resources/Images/Dipswitch_RedBar_Dark.png";
        /// <summary>
        /// Six pairs of red digit images numbered 1 to 6, one for each of the NumberOfDipsw
        /// switches. The numbering starts at 1, counting switches rather than indexing the
        /// zero-based dipSwitch arrays. If that count were raised, the switches past 6 would have
        /// no digit image here.
        /// </summary>
        public const string Dipswitch_Number_1_Red_Light = "pack://application:,,,/Resources/Images/Dipswitch_Number_1_Red_Light.png";
        public const string Dipswitch_Number_1_Red_Dark = "pack://application:,,,/Resources/Images/Dipswitch_Number_1_Red_Dark.png";
        public const string Dipswitch_Number_2_Red_Light = "pack://application:,,,/Resources/Images/Dipswitch_Number_2_Red_Light.png";
        public const string Dipswitch_Number_2_Red_Dark = "pack://application:,,,/Resources/Images/Dipswitch_Number_2_Red_Dark.png";
        public const string Dipswitch_Number_3_Red_Light = "pack://application:,,,/Resources/Images/Dipswitch_Number_3_Red_Light.png";
        public const string Dipswitch_Number_3_Red_Dark = "pack://application:,,,/Resources/Images/Dipswitch_Number_3_Red_Dark.png";
        public const string Dipswitch_Number_4_Red_Light = "pack://application:,,,/Resources/Images/Dipswitch_Number_4_Red_Light.png";
        public const string Dipswitch_Number_4_Red_Dark = "pack://application:,,,/Resources/Images/Dipswitch_Number_4_Red_Dark.png";
        public const string Dipswitch_Number_5_Red_Light = "pack://application:,,,/Resources/Images/Dipswitch_Number_5_Red_Light.png";
        public const string Dipswitch_Number_5_Red_Dark = "pack://application:,,,/Resources/Images/Dipswitch_Number_5_Red_Dark.png";
        public const string Dipswitch_Number_6_Red_Light = "pack://application:,,,/Resources/Images/Dipswitch_Number_6_Red_Light.png";
        public const string Dipswitch_Number_6_Red_Dark = "pack://application:,,,/Resources/Images/Dipswitch_Number_6_Red_Dark.png";
        public const string Compare_GoTo_Light = "pack://application:,,,/Resources/Images/Compare_GoTo_Light.png";
        public const string Compare_GoTo_Dark = "pack://application:,,,/Resources/Images/Compare_GoTo_Dark.png";
        public const string ComboboxDropDownIcon_Light = "pack://application:,,,/Resources/Images/ComboboxDropDownIcon_Light.png";
        public const string ComboboxDropDownIcon_Dark = "pack://application:,,,/Resources/Images/ComboboxDropDownIcon_Dark.png";
        /// <summary>
        /// The shared prefix up to Images/ is the same in every image constant, so only the file
        /// name part tells them apart.
        /// </summary>
        public const string UpdateResultLinkIcon_Light = "pack://application:,,,/Resources/Images/UpdateResultLinkIcon_Light.png";
        public const string UpdateResultLinkIcon_Dark = "pack://application:,,,/Resources/Images/UpdateResultLinkIcon_Dark.png";
    }
}
