/*
 * A dialog owned by the main window and sized and placed to cover it. It focuses its OK button
 * when loaded and closes from either the OK or the Esc handler.
 */
using DravoTo.ViewModels;
using System.Windows;
using System.Windows.Media;

namespace DravoTo.Views
{
    public partial class VersionWindow : Window
    {
        private VersionWindowViewModel viewModel;

        public VersionWindow()
        {
            InitializeComponent();

            if (this.DataContext != null)
            {
                viewModel = this.DataContext as VersionWindowViewModel;
            }

            // This must run after the view model lookup above, because StartPupLocation reads the
            // screen manager through viewModel; returning Manual makes WPF keep the Top and Left
            // that the method sets.
            this.WindowStartupLocation = this.StartupLocation();
            this.Owner = Application.Current.MainWindow;
            //ロード時にOKボタンにフォーカスを当てる
            this.Loaded += (s, e) => OkButton.Focus();
        }

        private void ClickOkButton(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// ウィンドウを閉じる
        /// </summary>
        public void ClickEscCommand(object sender, RoutedEventArgs e)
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
            // The main window's position is scaled by the device transform and then divided by the
            // screen manager's DPI value. For example, Top 200 with M22 1.25 and a DPI value of
            // 1.25 stays 200, while the same M22 with a DPI value of 1.0 gives 250.
            this.Top = Application.Current.MainWindow.Top * matrix.M22 / screenDpi;
            this.Left = Application.Current.MainWindow.Left * matrix.M11 / screenDpi;
            this.Height = Application.Current.MainWindow.Height;
            this.Width = Application.Current.MainWindow.Width;

            return location;
        }
    }
}
