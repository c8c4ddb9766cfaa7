using DravoTo.Models;
using DravoTo.Properties;

namespace DravoTo.ViewModels
{
    /// <summary>
    /// Backs the version window: the tool's name, version and copyright, and the libraries the
    /// program ships with and their licences.
    /// </summary>
    public class VersionWindowViewModel
    {
        public ScreenManager screenManager = null;

        public VersionWindowViewModel(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
        }

        /// <summary>
        /// ウィンドウタイトル
        /// </summary>
        public string WindowTitle
        {
            get { return Resources.VersionWindow_WindowTitle; }
        }

        /// <summary>
        /// アプリ名とバージョン、著作権表示
        /// </summary>
        public string ApplicationDetail
        {
            get { return Resources.VersionWindow_AppTitle + " " + ToolUtility.GetToolVersion() + "\n" + Resources.VersionWindow_Copyright; }
        }

        /// <summary>
        /// 同梱ライブラリとそのライセンス(1行に1つ)
        /// </summary>
        public string Licence
        {
            get
            {
                return "Unity - Apache License 2.0\n"
                    + "log4net - Apache License 2.0\n"
                    + "Newtonsoft.Json - MIT License\n"
                    + "HidSharp - Apache License 2.0\n"
                    + "System.Runtime.CompilerServices.Unsafe - MIT License";
            }
        }
    }
}
