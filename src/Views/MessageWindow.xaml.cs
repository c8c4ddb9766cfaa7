/*
 * Shows a message with up to three buttons over the main window and records which button closed
 * it. The constructor reads the view model and then positions the window through StartupLocation,
 * which needs that view model's screen manager. The caller fills the text and labels with
 * SetMessage before showing the window, and reads Result after it closes.
 */
using DravoTo.Models;
using DravoTo.ViewModels;
using System.Windows;
using System.Windows.Media;

namespace DravoTo.Views
{
    /// <summary>
    /// MessageWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MessageWindow : Window
    {
        private MessageWindowViewModel viewModel;

        /// <summary>
        /// 押されたボタン。ボタンを押さずに閉じた場合はRightOrClose
        /// </summary>
        public MessageWindowResult Result { get; private set; } = MessageWindowResult.RightOrClose;

        public MessageWindow()
        {
            InitializeComponent();

            if (this.DataContext != null)
            {
                viewModel = this.DataContext as MessageWindowViewModel;
            }

            // viewModel is assigned just above because StartupLocation reads its screen manager.
            this.WindowStartupLocation = this.StartupLocation();
            this.Owner = Application.Current.MainWindow;
            //ロード時に右ボタンにフォーカスを当てる
            this.Loaded += (s, e) => RightButton.Focus();
        }

        /// <summary>
        /// 本文とボタンの文言を設定する。文言がnullのボタンは表示しない
        /// </summary>
        public void SetMessage(string detail, string leftButtonLabel, string centerButtonLabel, string rightButtonLabel)
        {
            DetailTextBlock.Text = detail;
            SetButton(LeftButton, leftButtonLabel);
            SetButton(CenterButton, centerButtonLabel);
            SetButton(RightButton, rightButtonLabel);
        }

        private void SetButton(System.Windows.Controls.Button button, string label)
        {
            button.Content = label;
            // Only null hides a button; an empty string still shows an empty button. Collapsed
            // removes the button from the layout, so a null left label leaves just the center and
            // right buttons.
            button.Visibility = label == null ? Visibility.Collapsed : Visibility.Visible;
        }

        private void ClickLeftButton(object sender, RoutedEventArgs e)
        {
            this.Result = MessageWindowResult.Left;
            this.Close();
        }

        private void ClickCenterButton(object sender, RoutedEventArgs e)
        {
            this.Result = MessageWindowResult.Center;
            this.Close();
        }

        private void ClickRightButton(object sender, RoutedEventArgs e)
        {
            // This is the same value as the default, so a caller cannot tell the right button from
            // closing the window any other way.
            this.Result = MessageWindowResult.RightOrClose;
            this.Close();
        }

        /// <summary>
        /// ウィンドウの位置をメインウィンドウに重なるように指定
        /// </summary>
        public WindowStartupLocation StartupLocation()
        {
            // Manual keeps the Top and Left set below. Each is the main window's position times
            // the device transform factor, divided by the screen manager's DPI.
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
