using System;
using System.Text;

namespace DravoTo.Models
{
    /// <summary>
    /// キーマップ (Normal面とFn面)
    /// Two layers of 128 key codes, indexed by key number. A code is the usage id in the low byte
    /// and the shortcut modifier bits in the high byte. Saved as JSON in keymap files and in
    /// AppConfig.json.
    /// </summary>
    public class KeymapData
    {
        /// <summary>
        /// キーボードのキーの数
        /// </summary>
        private const int NumberOfKeys = 128;

        /// <summary>
        /// Normal面のキーマップ
        /// </summary>
        public int[] Normal = new int[NumberOfKeys];

        /// <summary>
        /// Fn面のキーマップ
        /// </summary>
        public int[] WithFn = new int[NumberOfKeys];

        public KeymapData()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// The arrays are copied, so later edits to source do not reach this keymap.
        /// </summary>
        /// <param name="source"></param>
        public KeymapData(KeymapData source)
        {
            source.CopyTo(this);
        }

        /// <summary>
        /// 引数のKeymapDataにコピーする
        /// The target gets arrays of its own.
        /// </summary>
        /// <param name="keymapData"></param>
        public void CopyTo(KeymapData keymapData)
        {
            keymapData.Normal = (int[])this.Normal.Clone();
            keymapData.WithFn = (int[])this.WithFn.Clone();
        }

        /// <summary>
        /// Both layers as hexadecimal codes, for the log.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("KeymapData { ");
            builder.AppendFormat("Normal : [{0}], ", string.Join(", ", Array.ConvertAll(this.Normal, (code) => code.ToString("X4"))));
            builder.AppendFormat("WithFn : [{0}] ", string.Join(", ", Array.ConvertAll(this.WithFn, (code) => code.ToString("X4"))));
            builder.Append("}");

            return builder.ToString();
        }
    }
}
