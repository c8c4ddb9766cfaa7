using DravoTo.Models.Definitions;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;

namespace DravoTo.Models
{
    /// <summary>
    /// Fetches the update document (SYROVOUpdate as JSON) from UpdateCheckUrl of the literal
    /// resources and keeps the latest versions it names: keymapTool["windows"] for this tool and
    /// firmware[type number] for the connected keyboard.
    /// </summary>
    public class UpdateChecker
    {
        /// <summary>
        /// 更新情報のkeymapToolでこのツールを表すキー
        /// </summary>
        private const string KeymapToolKey = "windows";

        private ILogger logger;
        private LiteralResourcesLoader literalResources;
        private KeyboardData keyboardData;

        /// <summary>
        /// 最新のツールバージョン(取得成功時に設定)
        /// </summary>
        public string LatestToolVersion { get; private set; } = "";

        /// <summary>
        /// 接続中のキーボードの最新ファームバージョン(取得成功時に設定、情報がなければ空文字)
        /// </summary>
        public string LatestFirmVersion { get; private set; } = "";

        public UpdateChecker(ILogger logger, LiteralResourcesLoader literalResources, KeyboardData keyboardData)
        {
            this.logger = logger;
            this.literalResources = literalResources;
            this.keyboardData = keyboardData;
        }

        /// <summary>
        /// システムのプロキシ設定で最新バージョンを取得する
        /// </summary>
        public Task<UpdateCheckingResult> GetLatestVersion()
        {
            return GetLatestVersion(() => WebRequest.GetSystemWebProxy());
        }

        /// <summary>
        /// 指定したプロキシと認証情報で最新バージョンを取得する
        /// </summary>
        public Task<UpdateCheckingResult> GetLatestVersion(string proxyUrl, string user, string password)
        {
            return GetLatestVersion(() => new WebProxy(proxyUrl) { Credentials = new NetworkCredential(user, password) });
        }

        /// <summary>
        /// The proxy is made inside the try, so an address the user typed that is no URI ends as
        /// InternetError like any other failure.
        /// </summary>
        private async Task<UpdateCheckingResult> GetLatestVersion(Func<IWebProxy> createProxy)
        {
            try
            {
                var request = WebRequest.Create(literalResources.UpdateCheckUrl);
                request.Proxy = createProxy();
                string json;
                using (var response = await request.GetResponseAsync())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    json = await reader.ReadToEndAsync();
                }
                var update = JsonConvert.DeserializeObject<SYROVOUpdate>(json);

                LatestToolVersion = update.keymapTool[KeymapToolKey];
                // A keyboard type the document does not list has no newer firmware.
                string firmVersion;
                LatestFirmVersion = update.firmware.TryGetValue(keyboardData.TypeNumber, out firmVersion) ? firmVersion : "";
                logger.Info(string.Format("LatestToolVersion : {0} , LatestFirmVersion : {1}", LatestToolVersion, LatestFirmVersion));
                return UpdateCheckingResult.Success;
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
            {
                logger.ErrorByException(e);
                return UpdateCheckingResult.ProxyAuthenticationError;
            }
            catch (Exception e)
            {
                logger.ErrorByException(e);
                return UpdateCheckingResult.InternetError;
            }
        }

        /// <summary>
        /// 更新確認先に使われるシステムのプロキシのURL。プロキシを使わない場合は空文字
        /// </summary>
        public string GetProxyUrl()
        {
            var address = new Uri(literalResources.UpdateCheckUrl);
            var proxy = WebRequest.GetSystemWebProxy();
            if (proxy.IsBypassed(address))
            {
                return "";
            }
            return proxy.GetProxy(address).ToString();
        }

        /// <summary>
        /// ツールまたは接続中のキーボードのファームが最新より古ければVisible、それ以外(取得失敗を含む)はHidden
        /// </summary>
        public async Task<Visibility> CheckUpdateResult()
        {
            if (await GetLatestVersion() != UpdateCheckingResult.Success)
            {
                return Visibility.Hidden;
            }
            if (ToolUtility.CompareVersion(ToolUtility.GetToolVersion(), LatestToolVersion) < 0
                || ToolUtility.CompareFirmVersion(keyboardData.FirmVersion, LatestFirmVersion) < 0)
            {
                return Visibility.Visible;
            }
            return Visibility.Hidden;
        }
    }
}
