using DravoTo.ViewModels;
using System.Windows;
using System.Windows.Media;

namespace DravoTo.Views
{
    /// <summary>
    /// ProxyAuthenticationWindow.xaml の相互作用ロジック
    /// Asks for the proxy address, user name and password. Closing the window in any way other
    /// than the submit button counts as cancelled.
    /// </summary>
    public partial class ProxyAuthenticationWindow : Window
    {
        private ProxyAuthenticationWindowViewModel viewModel;

        /// <summary>
        /// 送信せずに閉じられたか
        /// </summary>
        public bool IsCanceled { get; private set; } = true;

        /// <summary>
        /// 入力されたプロキシのURL
        /// </summary>
        public string ProxyUrl { get; private set; } = "";

        /// <summary>
        /// 入力されたユーザー名
        /// </summary>
        public string Username { get; private set; } = "";

        /// <summary>
        /// 入力されたパスワード
        /// </summary>
        public string Password { get; private set; } = "";

        public ProxyAuthenticationWindow()
        {
            InitializeComponent();

            // The view model must be set before StartupLocation runs, since that method reads its
            // screenManager.
            if (this.DataContext != null)
            {
                viewModel = this.DataContext as ProxyAuthenticationWindowViewModel;
            }

            this.WindowStartupLocation = this.StartupLocation();
            this.Owner = Application.Current.MainWindow;
            //ロード時にURL欄にフォーカスを当てる
            this.Loaded += (s, e) => ProxyUrlTextBox.Focus();
        }

        /// <summary>
        /// 入力欄の初期値を設定する
        /// </summary>
        public void SetDefaultValues(string proxyUrl, string username, string password)
        {
            ProxyUrlTextBox.Text = proxyUrl;
            UsernameTextBox.Text = username;
            PasswordBox.Password = password;
        }

        private void ClickSubmitButton(object sender, RoutedEventArgs e)
        {
            this.ProxyUrl = ProxyUrlTextBox.Text;
            this.Username = UsernameTextBox.Text;
            this.Password = PasswordBox.Password;
            this.IsCanceled = false;
            this.Close();
        }

        private void ClickCancelButton(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// ウィンドウの位置をメインウィンドウに重なるように指定
        /// </summary>
        public WindowStartupLocation StartupLocation()
        {
            WindowStartupLocation location = WindowStartupLocation.Manual;
            PresentationSource source = PresentationSource.FromVisual(Application.Current.MainWindow);
            Matrix matrix = source.CompositionTarget.TransformToDevice;
            double screenDpi = this.viewModel.screenManager.GetDpiByGraphics();
            this.Top = Application.Current.MainWindow.Top * matrix.M22 / screenDpi;
            this.Left = Application.Current.MainWindow.Left * matrix.M11 / screenDpi;
            // The size is copied unchanged so the dimmed layer covers the main window.
            this.Height = Application.Current.MainWindow.Height;
            this.Width = Application.Current.MainWindow.Width;

            return location;
        }
    }
}
