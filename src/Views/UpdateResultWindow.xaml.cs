/*
 * Reports the outcome of an update check over the main window. The caller passes the keymap and
 * firmware update URLs to SetUrls, which shows a link panel for each non-empty URL. When both are
 * empty, it instead shows the text saying the newest versions are in use. Clicking a link hands it
 * to the system through Process.Start.
 */
using DravoTo.Models;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Navigation;

namespace DravoTo.Views
{
    /// <summary>
    /// UpdateResultWindow.xaml の相互作用ロジック
    /// Shows the result of the update check: a link for each update that applies, or that the
    /// newest versions are in use. It has no view model.
    /// </summary>
    public partial class UpdateResultWindow : Window
    {
        private ScreenManager screenManager;

        public UpdateResultWindow(ScreenManager screenManager)
        {
            InitializeComponent();
            // Assigned before StartupLocation runs, because that method reads it for the DPI.
            this.screenManager = screenManager;

            this.WindowStartupLocation = this.StartupLocation();
            this.Owner = Application.Current.MainWindow;
            //ロード時に閉じるボタンにフォーカスを当てる
            this.Loaded += (s, e) => CloseButton.Focus();
        }

        /// <summary>
        /// 更新先のURLを設定する。空文字のURLは更新なし
        /// </summary>
        public void SetUrls(string keymapUpdateUrl, string firmUpdateUrl)
        {
            SetLink(KeymapUpdatePanel, KeymapUpdateHyperlink, KeymapUpdateUrlRun, keymapUpdateUrl);
            SetLink(FirmUpdatePanel, FirmUpdateHyperlink, FirmUpdateUrlRun, firmUpdateUrl);

            // Example: an empty keymap URL and a set firmware URL give true, so the firmware panel
            // and NewerVersionPanel show and the newest-version text collapses. Two empty URLs
            // give the reverse.
            bool isNewerVersionFound = keymapUpdateUrl != "" || firmUpdateUrl != "";
            NewerVersionPanel.Visibility = isNewerVersionFound ? Visibility.Visible : Visibility.Collapsed;
            CurrentNewestVersionTextBlock.Visibility = isNewerVersionFound ? Visibility.Collapsed : Visibility.Visible;
        }

        private void SetLink(FrameworkElement panel, Hyperlink hyperlink, Run run, string url)
        {
            // Only the exact empty string means no update. Any other value must be an absolute
            // URI, since new Uri(string) throws on a relative one.
            if (url == "")
            {
                panel.Visibility = Visibility.Collapsed;
                return;
            }
            panel.Visibility = Visibility.Visible;
            hyperlink.NavigateUri = new Uri(url);
            run.Text = url;
        }

        /// <summary>
        /// リンク先を既定のブラウザで開く
        /// </summary>
        private void RequestNavigateCommand(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
            // Marking the event handled stops it from travelling further once the link has been
            // started.
            e.Handled = true;
        }

        private void ClickCloseButton(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// ウィンドウの位置をメインウィンドウに重なるように指定
        /// </summary>
        public WindowStartupLocation StartupLocation()
        {
            // Manual keeps the Top and Left computed below from the main window's position, scaled
            // by the device transform and divided by the screen manager's DPI.
            WindowStartupLocation location = WindowStartupLocation.Manual;
            PresentationSource source = PresentationSource.FromVisual(Application.Current.MainWindow);
            Matrix matrix = source.CompositionTarget.TransformToDevice;
            double screenDpi = this.screenManager.GetDpiByGraphics();
            this.Top = Application.Current.MainWindow.Top * matrix.M22 / screenDpi;
            this.Left = Application.Current.MainWindow.Left * matrix.M11 / screenDpi;
            // The size is copied unchanged so the dimmed layer covers the main window.
            this.Height = Application.Current.MainWindow.Height;
            this.Width = Application.Current.MainWindow.Width;

            return location;
        }
    }
}
