using DravoTo.Models.Definitions;
using System.Collections.Generic;
using System.Linq;

namespace DravoTo.Models
{
    /// <summary>
    /// キーボードの機種情報とキーマップの既定値
    /// The table of keyboard models and the rules that follow from a model, its DIP switches and
    /// its firmware version. Key numbers are the keymap indexes the virtual keyboard gives its
    /// keys (60 down to 1 on the English layout, 69 down to 1 on the Japanese one), and key
    /// codes are USB HID usage ids of the keyboard page, with 0x01 and 0x02 as the keyboard's own
    /// Fn codes and 0 as "no key".
    /// </summary>
    public class KeyboardLibrary
    {
        /// <summary>
        /// Fnキーのコード
        /// </summary>
        private const int UsageId_Fn = 0x01;

        /// <summary>
        /// 新しいファームの左Fnキーのコード
        /// </summary>
        private const int UsageId_LeftFn = 0x02;

        /// <summary>
        /// 左Controlキーのコード
        /// </summary>
        private const int UsageId_LeftControl = 0xE0;

        /// <summary>
        /// 右Winキーのコード (修飾キーの最後)
        /// </summary>
        private const int UsageId_RightGUI = 0xE7;

        /// <summary>
        /// 機種一覧
        /// Hybrid and Hybrid Type-S of the same layout run the same firmware, so they share the
        /// firmware type number and size. The Classic firmware serves both layouts.
        /// </summary>
        private readonly List<KeyboardTypeData> keyboardTypeDatas = new List<KeyboardTypeData>()
        {
            new KeyboardTypeData() { typeNumber = "SY-CL01E", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.Black, series = KeyboardSeries.SYROVO_Classic, layoutTypeName = KeyboardLayoutTypeName.English, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0401", firmDataSize = 114688 },
            new KeyboardTypeData() { typeNumber = "SY-CL01EW", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.White, series = KeyboardSeries.SYROVO_Classic, layoutTypeName = KeyboardLayoutTypeName.English, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0401", firmDataSize = 114688 },
            new KeyboardTypeData() { typeNumber = "SY-CL01EN", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.Black, series = KeyboardSeries.SYROVO_Classic, layoutTypeName = KeyboardLayoutTypeName.EnglishWithoutPrinted, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0401", firmDataSize = 114688 },
            new KeyboardTypeData() { typeNumber = "SY-CL01J", layoutType = KeyboardLayoutType.Japanese, colorType = KeyboardColorType.Black, series = KeyboardSeries.SYROVO_Classic, layoutTypeName = KeyboardLayoutTypeName.Japanese, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0401", firmDataSize = 114688 },
            new KeyboardTypeData() { typeNumber = "SY-CL01JW", layoutType = KeyboardLayoutType.Japanese, colorType = KeyboardColorType.White, series = KeyboardSeries.SYROVO_Classic, layoutTypeName = KeyboardLayoutTypeName.Japanese, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0401", firmDataSize = 114688 },

            new KeyboardTypeData() { typeNumber = "SY-HB02E", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.Black, series = KeyboardSeries.SYROVO_Hybrid, layoutTypeName = KeyboardLayoutTypeName.English, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0800", firmDataSize = 245760 },
            new KeyboardTypeData() { typeNumber = "SY-HB02EW", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.White, series = KeyboardSeries.SYROVO_Hybrid, layoutTypeName = KeyboardLayoutTypeName.English, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0800", firmDataSize = 245760 },
            new KeyboardTypeData() { typeNumber = "SY-HB02ES", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.Snow, series = KeyboardSeries.SYROVO_Hybrid, layoutTypeName = KeyboardLayoutTypeName.English, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0800", firmDataSize = 245760 },
            new KeyboardTypeData() { typeNumber = "SY-HB02EN", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.Black, series = KeyboardSeries.SYROVO_Hybrid, layoutTypeName = KeyboardLayoutTypeName.EnglishWithoutPrinted, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0800", firmDataSize = 245760 },
            new KeyboardTypeData() { typeNumber = "SY-HB02J", layoutType = KeyboardLayoutType.Japanese, colorType = KeyboardColorType.Black, series = KeyboardSeries.SYROVO_Hybrid, layoutTypeName = KeyboardLayoutTypeName.Japanese, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0820", firmDataSize = 245760 },
            new KeyboardTypeData() { typeNumber = "SY-HB02JW", layoutType = KeyboardLayoutType.Japanese, colorType = KeyboardColorType.White, series = KeyboardSeries.SYROVO_Hybrid, layoutTypeName = KeyboardLayoutTypeName.Japanese, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0820", firmDataSize = 245760 },
            new KeyboardTypeData() { typeNumber = "SY-HB02JS", layoutType = KeyboardLayoutType.Japanese, colorType = KeyboardColorType.Snow, series = KeyboardSeries.SYROVO_Hybrid, layoutTypeName = KeyboardLayoutTypeName.Japanese, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0820", firmDataSize = 245760 },

            new KeyboardTypeData() { typeNumber = "SY-HS03E", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.Black, series = KeyboardSeries.SYROVO_Hybrid_TypeS, layoutTypeName = KeyboardLayoutTypeName.English, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0800", firmDataSize = 245760 },
            new KeyboardTypeData() { typeNumber = "SY-HS03EW", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.White, series = KeyboardSeries.SYROVO_Hybrid_TypeS, layoutTypeName = KeyboardLayoutTypeName.English, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0800", firmDataSize = 245760 },
            new KeyboardTypeData() { typeNumber = "SY-HS03ES", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.Snow, series = KeyboardSeries.SYROVO_Hybrid_TypeS, layoutTypeName = KeyboardLayoutTypeName.English, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0800", firmDataSize = 245760 },
            new KeyboardTypeData() { typeNumber = "SY-HS03J", layoutType = KeyboardLayoutType.Japanese, colorType = KeyboardColorType.Black, series = KeyboardSeries.SYROVO_Hybrid_TypeS, layoutTypeName = KeyboardLayoutTypeName.Japanese, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0820", firmDataSize = 245760 },
            new KeyboardTypeData() { typeNumber = "SY-HS03JW", layoutType = KeyboardLayoutType.Japanese, colorType = KeyboardColorType.White, series = KeyboardSeries.SYROVO_Hybrid_TypeS, layoutTypeName = KeyboardLayoutTypeName.Japanese, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0820", firmDataSize = 245760 },
            new KeyboardTypeData() { typeNumber = "SY-HS03JN", layoutType = KeyboardLayoutType.Japanese, colorType = KeyboardColorType.Black, series = KeyboardSeries.SYROVO_Hybrid_TypeS, layoutTypeName = KeyboardLayoutTypeName.JapaneseWithoutPrinted, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0820", firmDataSize = 245760 },

            new KeyboardTypeData() { typeNumber = "SY-CS04E", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.Black, series = KeyboardSeries.SYROVO_Classic_TypeS, layoutTypeName = KeyboardLayoutTypeName.English, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0402", firmDataSize = 114688 },
            new KeyboardTypeData() { typeNumber = "SY-CS04ES", layoutType = KeyboardLayoutType.English, colorType = KeyboardColorType.Snow, series = KeyboardSeries.SYROVO_Classic_TypeS, layoutTypeName = KeyboardLayoutTypeName.English, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0402", firmDataSize = 114688 },
            new KeyboardTypeData() { typeNumber = "SY-CS04J", layoutType = KeyboardLayoutType.Japanese, colorType = KeyboardColorType.Black, series = KeyboardSeries.SYROVO_Classic_TypeS, layoutTypeName = KeyboardLayoutTypeName.Japanese, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0402", firmDataSize = 114688 },
            new KeyboardTypeData() { typeNumber = "SY-CS04JS", layoutType = KeyboardLayoutType.Japanese, colorType = KeyboardColorType.Snow, series = KeyboardSeries.SYROVO_Classic_TypeS, layoutTypeName = KeyboardLayoutTypeName.Japanese, postfix = "", isKeymapChangeable = true, firmTypeNumber = "SY0402", firmDataSize = 114688 },
        };

        /// <summary>
        /// シリーズごとの旧ファームのバージョン
        /// The first firmware version of each series with the shortcut (high byte) table, the sleep
        /// setting, the media keys and the left Fn code 0x02; anything older is old firmware. An
        /// unknown keyboard is always treated as old firmware.
        /// </summary>
        private readonly Dictionary<KeyboardSeries, string> oldFirmVersions = new Dictionary<KeyboardSeries, string>()
        {
            { KeyboardSeries.SYROVO_Classic, "02.00" },
            { KeyboardSeries.SYROVO_Hybrid, "02.00" },
            { KeyboardSeries.SYROVO_Hybrid_TypeS, "01.10" },
            { KeyboardSeries.SYROVO_Classic_TypeS, "01.10" },
            { KeyboardSeries.Unknown, "99.99" },
        };

        /// <summary>
        /// 新しいファームだけで割り当てられるキー (左Fn、ミュート、音量+、音量-)
        /// </summary>
        private static readonly int[] NewFirmwareOnlyUsageIds = new int[] { UsageId_LeftFn, 0x7F, 0x80, 0x81 };

        /// <summary>
        /// 英語配列のNormal面 (キー番号60から1の順)
        /// </summary>
        private static readonly int[] EnglishNormalKeys = new int[]
        {
            // 60-46: Esc 1 2 3 4 5 6 7 8 9 0 - = \ `
            0x29, 0x1E, 0x1F, 0x20, 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x2D, 0x2E, 0x31, 0x35,
            // 45-32: Tab Q W E R T Y U I O P [ ] Backspace
            0x2B, 0x14, 0x1A, 0x08, 0x15, 0x17, 0x1C, 0x18, 0x0C, 0x12, 0x13, 0x2F, 0x30, 0x2A,
            // 31-19: Control A S D F G H J K L ; ' Enter
            0xE0, 0x04, 0x16, 0x07, 0x09, 0x0A, 0x0B, 0x0D, 0x0E, 0x0F, 0x33, 0x34, 0x28,
            // 18-6: Shift Z X C V B N M , . / Shift(R) Fn
            0xE1, 0x1D, 0x1B, 0x06, 0x19, 0x05, 0x11, 0x10, 0x36, 0x37, 0x38, 0xE5, UsageId_Fn,
            // 5-1: Alt Win Space Win(R) Alt(R)
            0xE2, 0xE3, 0x2C, 0xE7, 0xE6,
        };

        /// <summary>
        /// 英語配列のFn面 (キー番号60から1の順)
        /// </summary>
        private static readonly int[] EnglishWithFnKeys = new int[]
        {
            // 60-46: - F1 F2 F3 F4 F5 F6 F7 F8 F9 F10 F11 F12 Insert Delete
            0x00, 0x3A, 0x3B, 0x3C, 0x3D, 0x3E, 0x3F, 0x40, 0x41, 0x42, 0x43, 0x44, 0x45, 0x49, 0x4C,
            // 45-32: CapsLock - - - - - - - PrintScreen ScrollLock Pause Up - Delete
            0x39, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46, 0x47, 0x48, 0x52, 0x00, 0x4C,
            // 31-19: Control - - - - - - - Home PageUp Left Right -
            0xE0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x4A, 0x4B, 0x50, 0x4F, 0x00,
            // 18-6: Shift - - - - - - - End PageDown Down Shift(R) Fn
            0xE1, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x4D, 0x4E, 0x51, 0xE5, UsageId_Fn,
            // 5-1: Alt Win - Win(R) Alt(R)
            0xE2, 0xE3, 0x00, 0xE7, 0xE6,
        };

        /// <summary>
        /// 日本語配列のNormal面 (キー番号69から1の順、左Fnキー13はDIPスイッチとファームで決まる)
        /// </summary>
        private static readonly int[] JapaneseNormalKeys = new int[]
        {
            // 69-55: Esc 1 2 3 4 5 6 7 8 9 0 - ^ ¥ Backspace
            0x29, 0x1E, 0x1F, 0x20, 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x2D, 0x2E, 0x89, 0x2A,
            // 54-42: Tab Q W E R T Y U I O P @ [
            0x2B, 0x14, 0x1A, 0x08, 0x15, 0x17, 0x1C, 0x18, 0x0C, 0x12, 0x13, 0x2F, 0x30,
            // 41-28: Enter Control A S D F G H J K L ; : ]
            0x28, 0xE0, 0x04, 0x16, 0x07, 0x09, 0x0A, 0x0B, 0x0D, 0x0E, 0x0F, 0x33, 0x34, 0x32,
            // 27-14: Shift Z X C V B N M , . / ろ Up Shift(R)
            0xE1, 0x1D, 0x1B, 0x06, 0x19, 0x05, 0x11, 0x10, 0x36, 0x37, 0x38, 0x87, 0x52, 0xE5,
            // 13-1: Fn(L) 半角/全角 Win Alt 無変換 Space 変換 かな Alt(R) Fn(R) Left Down Right
            UsageId_Fn, 0x35, 0xE3, 0xE2, 0x8B, 0x2C, 0x8A, 0x88, 0xE6, UsageId_Fn, 0x50, 0x51, 0x4F,
        };

        /// <summary>
        /// 日本語配列のFn面 (キー番号69から1の順、左Fnキー13はDIPスイッチとファームで決まる)
        /// </summary>
        private static readonly int[] JapaneseWithFnKeys = new int[]
        {
            // 69-55: - F1 F2 F3 F4 F5 F6 F7 F8 F9 F10 F11 F12 Insert Delete
            0x00, 0x3A, 0x3B, 0x3C, 0x3D, 0x3E, 0x3F, 0x40, 0x41, 0x42, 0x43, 0x44, 0x45, 0x49, 0x4C,
            // 54-42: CapsLock - - - - - - - PrintScreen ScrollLock Pause - -
            0x39, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46, 0x47, 0x48, 0x00, 0x00,
            // 41-28: - Control - - - - - - - - - - - -
            0x00, 0xE0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            // 27-14: Shift - - - - - - - - - - - PageUp Shift(R)
            0xE1, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x4B, 0xE5,
            // 13-1: Fn(L) - Win Alt - - - - Alt(R) Fn(R) Home PageDown End
            UsageId_Fn, 0x00, 0xE3, 0xE2, 0x00, 0x00, 0x00, 0x00, 0xE6, UsageId_Fn, 0x4A, 0x4E, 0x4D,
        };

        /// <summary>
        /// 英語配列のソート済みキー (新しいファーム、1行が1段)
        /// </summary>
        private static readonly int[][] SortedEnglishUsageIds = new int[][]
        {
            // A-M
            new int[] { 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 },
            // N-Z
            new int[] { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D },
            // 1-0 - = [ ] \
            new int[] { 0x1E, 0x1F, 0x20, 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x2D, 0x2E, 0x2F, 0x30, 0x31 },
            // ; ' ` , . / Esc Tab CapsLock Backspace Enter Space Delete Insert
            new int[] { 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x29, 0x2B, 0x39, 0x2A, 0x28, 0x2C, 0x4C, 0x49 },
            // F1-F12 PrintScreen ScrollLock Pause
            new int[] { 0x3A, 0x3B, 0x3C, 0x3D, 0x3E, 0x3F, 0x40, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48 },
            // Up Down Left Right Home End PageUp PageDown Application Mute VolumeUp VolumeDown
            new int[] { 0x52, 0x51, 0x50, 0x4F, 0x4A, 0x4D, 0x4B, 0x4E, 0x65, 0x7F, 0x80, 0x81 },
            // Control Shift Alt Win Control(R) Shift(R) Alt(R) Win(R) Fn
            new int[] { 0xE0, 0xE1, 0xE2, 0xE3, 0xE4, 0xE5, 0xE6, 0xE7, UsageId_Fn },
        };

        /// <summary>
        /// 日本語配列のソート済みキー (新しいファーム、1行が1段)
        /// </summary>
        private static readonly int[][] SortedJapaneseUsageIds = new int[][]
        {
            // A-M
            new int[] { 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 },
            // N-Z
            new int[] { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D },
            // 1-0 - ^ ¥ @ [
            new int[] { 0x1E, 0x1F, 0x20, 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x2D, 0x2E, 0x89, 0x2F, 0x30 },
            // ; : ] , . / ろ Esc Tab CapsLock Backspace Enter Space Delete Insert
            new int[] { 0x33, 0x34, 0x32, 0x36, 0x37, 0x38, 0x87, 0x29, 0x2B, 0x39, 0x2A, 0x28, 0x2C, 0x4C, 0x49 },
            // F1-F12 PrintScreen ScrollLock Pause
            new int[] { 0x3A, 0x3B, 0x3C, 0x3D, 0x3E, 0x3F, 0x40, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48 },
            // Up Down Left Right Home End PageUp PageDown 半角/全角 無変換 変換 カタカナ/ひらがな 英数 かな
            new int[] { 0x52, 0x51, 0x50, 0x4F, 0x4A, 0x4D, 0x4B, 0x4E, 0x35, 0x8B, 0x8A, 0x88, 0x91, 0x90 },
            // Control Shift Alt Win Control(R) Shift(R) Alt(R) Win(R) Fn Fn(L) Application Mute VolumeUp VolumeDown
            new int[] { 0xE0, 0xE1, 0xE2, 0xE3, 0xE4, 0xE5, 0xE6, 0xE7, UsageId_Fn, UsageId_LeftFn, 0x65, 0x7F, 0x80, 0x81 },
        };

        /// <summary>
        /// 英語配列のショートカット用キー (1行が1段)
        /// </summary>
        private static readonly int[][] ShortCutEnglishUsageIds = new int[][]
        {
            // A-M
            new int[] { 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 },
            // N-Z
            new int[] { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D },
            // 1-0 - =
            new int[] { 0x1E, 0x1F, 0x20, 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x2D, 0x2E },
            // [ ] \ ; ' ` , . /
            new int[] { 0x2F, 0x30, 0x31, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38 },
            // Esc Tab Space Enter Backspace Delete Insert
            new int[] { 0x29, 0x2B, 0x2C, 0x28, 0x2A, 0x4C, 0x49 },
            // F1-F12
            new int[] { 0x3A, 0x3B, 0x3C, 0x3D, 0x3E, 0x3F, 0x40, 0x41, 0x42, 0x43, 0x44, 0x45 },
            // Up Down Left Right Home End PageUp PageDown
            new int[] { 0x52, 0x51, 0x50, 0x4F, 0x4A, 0x4D, 0x4B, 0x4E },
        };

        /// <summary>
        /// 日本語配列のショートカット用キー (1行が1段)
        /// </summary>
        private static readonly int[][] ShortCutJapaneseUsageIds = new int[][]
        {
            // A-M
            new int[] { 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 },
            // N-Z
            new int[] { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D },
            // 1-0 - ^ ¥
            new int[] { 0x1E, 0x1F, 0x20, 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x2D, 0x2E, 0x89 },
            // @ [ ; : ] , . / ろ
            new int[] { 0x2F, 0x30, 0x33, 0x34, 0x32, 0x36, 0x37, 0x38, 0x87 },
            // Esc Tab Space Enter Backspace Delete Insert
            new int[] { 0x29, 0x2B, 0x2C, 0x28, 0x2A, 0x4C, 0x49 },
            // F1-F12
            new int[] { 0x3A, 0x3B, 0x3C, 0x3D, 0x3E, 0x3F, 0x40, 0x41, 0x42, 0x43, 0x44, 0x45 },
            // Up Down Left Right Home End PageUp PageDown
            new int[] { 0x52, 0x51, 0x50, 0x4F, 0x4A, 0x4D, 0x4B, 0x4E },
        };

        /// <summary>
        /// 型番から機種情報を探す (無ければnull)
        /// </summary>
        private KeyboardTypeData FindKeyboardTypeData(string typeNumber)
        {
            return this.keyboardTypeDatas.FirstOrDefault(x => x.typeNumber + x.postfix == typeNumber);
        }

        /// <summary>
        /// 配列を取得する
        /// An unknown type number is drawn as the English layout.
        /// </summary>
        public KeyboardLayoutType GetKeyboardLayoutType(string typeNumber)
        {
            KeyboardTypeData typeData = this.FindKeyboardTypeData(typeNumber);
            return typeData == null ? KeyboardLayoutType.English : typeData.layoutType;
        }

        /// <summary>
        /// キートップの色を取得する
        /// An unknown type number is drawn black.
        /// </summary>
        public KeyboardColorType GetKeyboardColor(string typeNumber)
        {
            KeyboardTypeData typeData = this.FindKeyboardTypeData(typeNumber);
            return typeData == null ? KeyboardColorType.Black : typeData.colorType;
        }

        /// <summary>
        /// シリーズを取得する (知らない型番はUnknown)
        /// </summary>
        public KeyboardSeries GetKeyboardSeries(string typeNumber)
        {
            KeyboardTypeData typeData = this.FindKeyboardTypeData(typeNumber);
            return typeData == null ? KeyboardSeries.Unknown : typeData.series;
        }

        /// <summary>
        /// 型番とDIPスイッチからモードを求める
        /// On the English layout switch 1 and switch 2 are the two bits of the mode number (off/off
        /// HHK, on/off Mac, off/on Lite, on/on Secret). On the Japanese layout switch 2 moves the Fn
        /// key, so switch 1 alone chooses between HHK and Mac.
        /// </summary>
        public KeyboardMode GetKeyboardMode(string typeNumber, bool[] dipSwitch)
        {
            int mode = dipSwitch[0] ? 1 : 0;
            if (this.GetKeyboardLayoutType(typeNumber) == KeyboardLayoutType.English && dipSwitch[1])
            {
                mode += 2;
            }
            return (KeyboardMode)mode;
        }

        /// <summary>
        /// 旧ファームのバージョンを取得する
        /// Firmware older than this has no shortcut table, no sleep setting and none of the keys of
        /// NewFirmwareOnlyUsageIds.
        /// </summary>
        public string GetOldFirmVersion(string typeNumber)
        {
            return this.oldFirmVersions[this.GetKeyboardSeries(typeNumber)];
        }

        /// <summary>
        /// ファームのファイルサイズを取得する (知らない型番は0)
        /// </summary>
        public int GetFirmSize(string typeNumber)
        {
            KeyboardTypeData typeData = this.FindKeyboardTypeData(typeNumber);
            return typeData == null ? 0 : typeData.firmDataSize;
        }

        /// <summary>
        /// ファームを書き込めるキーボードか
        /// The firmware file names the keyboards it fits by the firmware type number.
        /// </summary>
        /// <param name="typeNumber">型番</param>
        /// <param name="appliableKeyboard">ファームに書かれた適用キーボード</param>
        public bool IsInstallableKeyboard(string typeNumber, string appliableKeyboard)
        {
            KeyboardTypeData typeData = this.FindKeyboardTypeData(typeNumber);
            return typeData != null && typeData.firmTypeNumber == appliableKeyboard;
        }

        /// <summary>
        /// キーマップを変更できる機種か
        /// </summary>
        public bool IsKeymapChangeableFor(string typeNumber)
        {
            KeyboardTypeData typeData = this.FindKeyboardTypeData(typeNumber);
            return typeData != null && typeData.isKeymapChangeable;
        }

        /// <summary>
        /// 書き込めるキーか
        /// Only single-byte codes can go to firmware that is older than GetOldFirmVersion or is
        /// not running: no key (0) and the keys of the sorted list that fits firmVersion. Codes
        /// with shortcut modifiers are in no list.
        /// </summary>
        public bool IsMappableKey(int keyCode, string typeNumber, bool[] dipSwitch, string firmVersion)
        {
            int[][] usageIdLists;
            bool isNewFirmware = 0 <= ToolUtility.CompareFirmVersion(firmVersion, this.GetOldFirmVersion(typeNumber));
            if (this.GetKeyboardLayoutType(typeNumber) == KeyboardLayoutType.English)
            {
                usageIdLists = isNewFirmware ? this.GetSortedEnglishUsageIdList() : this.GetOldTypeSortedEnglishUsageIdList();
            }
            else
            {
                usageIdLists = isNewFirmware ? this.GetSortedJapaneseUsageIdList() : this.GetOldTypeSortedJapaneseUsageIdList();
            }
            return keyCode == 0 || usageIdLists.Any(x => x.Contains(keyCode));
        }

        /// <summary>
        /// 特殊キーのFn面のキーを取得する (特殊キーでなければ-1)
        /// A modifier key keeps the same code on the Fn layer, so a modifier held while Fn is
        /// pressed or released stays the same key. On the Japanese layout with DIP switch 2 on,
        /// the left Fn key is the left Control the switch makes of it, and its Fn layer is empty
        /// (0); LoadKeymap mends older files to that.
        /// </summary>
        /// <param name="usageId">Normal面のキー</param>
        /// <param name="keyIndex">キー番号</param>
        public int GetWithFnKeyForSpecialKey(int usageId, int keyIndex, string typeNumber, bool[] dipSwitch)
        {
            if (this.GetKeyboardLayoutType(typeNumber) == KeyboardLayoutType.Japanese && dipSwitch[1] &&
                keyIndex == ConstDefinition.KeyNumber_JapaneseLayout_LeftFn && usageId == UsageId_LeftControl)
            {
                return 0;
            }
            if (UsageId_LeftControl <= usageId && usageId <= UsageId_RightGUI)
            {
                return usageId;
            }
            return -1;
        }

        /// <summary>
        /// Fn面が固定される特殊キーか
        /// </summary>
        public bool IsSpecialKey(int usageId, int keyNumber, string typeNumber, bool[] dipSwitch)
        {
            return 0 <= this.GetWithFnKeyForSpecialKey(usageId, keyNumber, typeNumber, dipSwitch);
        }

        /// <summary>
        /// 工場出荷時のキーマップを取得する
        /// Keys a layout does not have stay 0. On the Japanese layout, DIP switch 2 on makes the
        /// right Fn key the fixed Fn key and the left one a Control key; with switch 2 off the left
        /// Fn key is the fixed Fn key, with code 0x02 on new firmware and 0x01 on old firmware.
        /// </summary>
        /// <param name="isFirmup">ファームアップ画面からの呼び出しか (既定値は変わらない)</param>
        public KeymapData GetDefaultKeymapData(string typeNumber, bool[] dipSwitch, string firmVersion, bool isFirmup)
        {
            KeymapData keymapData = new KeymapData();
            if (this.GetKeyboardLayoutType(typeNumber) == KeyboardLayoutType.English)
            {
                for (int i = 0; i < EnglishNormalKeys.Length; i++)
                {
                    keymapData.Normal[EnglishNormalKeys.Length - i] = EnglishNormalKeys[i];
                    keymapData.WithFn[EnglishWithFnKeys.Length - i] = EnglishWithFnKeys[i];
                }
            }
            else
            {
                for (int i = 0; i < JapaneseNormalKeys.Length; i++)
                {
                    keymapData.Normal[JapaneseNormalKeys.Length - i] = JapaneseNormalKeys[i];
                    keymapData.WithFn[JapaneseWithFnKeys.Length - i] = JapaneseWithFnKeys[i];
                }

                int leftFn = ConstDefinition.KeyNumber_JapaneseLayout_LeftFn;
                if (dipSwitch[1])
                {
                    keymapData.Normal[leftFn] = UsageId_LeftControl;
                    keymapData.WithFn[leftFn] = this.GetWithFnKeyForSpecialKey(UsageId_LeftControl, leftFn, typeNumber, dipSwitch);
                }
                else if (0 <= ToolUtility.CompareFirmVersion(firmVersion, this.GetOldFirmVersion(typeNumber)))
                {
                    keymapData.Normal[leftFn] = keymapData.WithFn[leftFn] = UsageId_LeftFn;
                }
            }
            return keymapData;
        }

        /// <summary>
        /// 工場出荷時のスリープ時間を取得する
        /// Only the Hybrid series has a sleep setting, and only with DIP switch 6 off and new
        /// application firmware running; everywhere else there is none (NoPowerSaving), which
        /// RequestKeymap leaves alone.
        /// </summary>
        public SleepSetting GetDefaultSleepSetting(KeyboardSeries series, bool dipSwitch6, RunningFirmwareState runningFirmware, string firmVersion, string typeNumber)
        {
            if ((series == KeyboardSeries.SYROVO_Hybrid || series == KeyboardSeries.SYROVO_Hybrid_TypeS) &&
                !dipSwitch6 &&
                runningFirmware == RunningFirmwareState.AppFirmware &&
                0 <= ToolUtility.CompareFirmVersion(firmVersion, this.GetOldFirmVersion(typeNumber)))
            {
                return SleepSetting.ThirtyMinutes;
            }
            return SleepSetting.NoPowerSaving;
        }

        /// <summary>
        /// コードを0x02に変えられる左Fnキーのキー番号を取得する (無ければ0)
        /// Only the Japanese layout with DIP switch 2 off has a left Fn key; it is the only place
        /// where IsValidKeymap accepts the code 0x02.
        /// </summary>
        public int GetLeftFnKeyNumber(string typeNumber, bool[] dipSwitch)
        {
            if (this.GetKeyboardLayoutType(typeNumber) == KeyboardLayoutType.Japanese && !dipSwitch[1])
            {
                return ConstDefinition.KeyNumber_JapaneseLayout_LeftFn;
            }
            return 0;
        }

        /// <summary>
        /// ファームアップ前のファームが左Fnキーのコード変更を必要とするか
        /// True when the keyboard has a left Fn key and the firmware it had was old firmware, which
        /// used the code 0x01 there.
        /// </summary>
        public bool IsNeedToChangeFirmForLeftFnKeyCode(string typeNumber, bool[] dipSwitch, string oldFirmVersion)
        {
            return 0 < this.GetLeftFnKeyNumber(typeNumber, dipSwitch) &&
                ToolUtility.CompareFirmVersion(oldFirmVersion, this.GetOldFirmVersion(typeNumber)) < 0;
        }

        /// <summary>
        /// 左Fnキーのコードを0x02に変えられるか
        /// True when the firmware is new firmware and the left Fn key still holds the old code 0x01
        /// on both layers.
        /// </summary>
        public bool IsChangeableLeftFnKeyCode(string typeNumber, bool[] dipSwitch, string firmVersion, KeymapData keymapData)
        {
            int leftFn = this.GetLeftFnKeyNumber(typeNumber, dipSwitch);
            return 0 < leftFn &&
                0 <= ToolUtility.CompareFirmVersion(firmVersion, this.GetOldFirmVersion(typeNumber)) &&
                keymapData.Normal[leftFn] == UsageId_Fn &&
                keymapData.WithFn[leftFn] == UsageId_Fn;
        }

        /// <summary>
        /// 英語配列のショートカット用キー一覧 (1行が1段)
        /// </summary>
        public int[][] GetShortCutEnglishUsageIdList()
        {
            return ShortCutEnglishUsageIds;
        }

        /// <summary>
        /// 日本語配列のショートカット用キー一覧 (1行が1段)
        /// </summary>
        public int[][] GetShortCutJapaneseUsageIdList()
        {
            return ShortCutJapaneseUsageIds;
        }

        /// <summary>
        /// 英語配列のソート済みキー一覧 (1行が1段)
        /// </summary>
        public int[][] GetSortedEnglishUsageIdList()
        {
            return SortedEnglishUsageIds;
        }

        /// <summary>
        /// 旧ファームの英語配列のソート済みキー一覧 (1行が1段)
        /// </summary>
        public int[][] GetOldTypeSortedEnglishUsageIdList()
        {
            return RemoveNewFirmwareOnlyUsageIds(SortedEnglishUsageIds);
        }

        /// <summary>
        /// 日本語配列のソート済みキー一覧 (1行が1段)
        /// </summary>
        public int[][] GetSortedJapaneseUsageIdList()
        {
            return SortedJapaneseUsageIds;
        }

        /// <summary>
        /// 旧ファームの日本語配列のソート済みキー一覧 (1行が1段)
        /// </summary>
        public int[][] GetOldTypeSortedJapaneseUsageIdList()
        {
            return RemoveNewFirmwareOnlyUsageIds(SortedJapaneseUsageIds);
        }

        /// <summary>
        /// 新しいファームだけのキーを除いた一覧
        /// </summary>
        private static int[][] RemoveNewFirmwareOnlyUsageIds(int[][] usageIdLists)
        {
            return usageIdLists.Select(x => x.Where(usageId => !NewFirmwareOnlyUsageIds.Contains(usageId)).ToArray()).ToArray();
        }
    }
}
