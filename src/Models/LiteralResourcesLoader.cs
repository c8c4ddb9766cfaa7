using Newtonsoft.Json;
using System.IO;
using System.Reflection;

namespace DravoTo.Models
{
    /// <summary>
    /// 固定値の読み込み
    /// Loads the USB ids and the addresses of the tool from Resources/LiteralResources.json, which
    /// is embedded in the program. The setters let a caller point an address elsewhere.
    /// </summary>
    public class LiteralResourcesLoader
    {
        /// <summary>
        /// The embedded resource: the root namespace followed by the file's folder and name.
        /// </summary>
        private const string ResourceName = "DravoTo.Resources.LiteralResources.json";

        /// <summary>
        /// キーボードのベンダーID
        /// </summary>
        public int VendorId { get; set; }

        /// <summary>
        /// キーボードのプロダクトID
        /// </summary>
        public int[] ProductIds { get; set; }

        /// <summary>
        /// 接続するHIDインターフェースのデバイスパスに一致する正規表現
        /// </summary>
        public string HardwareIdPattern { get; set; }

        /// <summary>
        /// USB通信のタイムアウト (ミリ秒)
        /// </summary>
        public int TimeoutTimeForUSBCommunication { get; set; }

        /// <summary>
        /// キーマップツールの更新ページ
        /// </summary>
        public string KeymapUpdateUrl { get; set; }

        /// <summary>
        /// ファームの更新ページ
        /// </summary>
        public string FirmUpdateUrl { get; set; }

        /// <summary>
        /// 最新バージョンが書かれた更新情報 (SYROVOUpdate) のアドレス
        /// </summary>
        public string UpdateCheckUrl { get; set; }

        /// <summary>
        /// ヘルプのアドレス
        /// </summary>
        public string HelpUrl { get; set; }

        public LiteralResourcesLoader()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                JsonConvert.PopulateObject(reader.ReadToEnd(), this);
            }
        }
    }
}
