/*
 * Shows two side-by-side readouts over the main window, one for the connected keyboard and one for
 * a keymap file. The constructor takes the view model from the DataContext set while the XAML
 * loads. It then sizes and places the window through StartupLocation, which reads that view
 * model's screen manager, so those two steps must stay in this order. The caller then hands both
 * data objects to SetDatas, which fills in the texts, sets each switch knob and shows the red
 * marks.
 */
using DravoTo.Models;
using DravoTo.Models.Definitions;
using DravoTo.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DravoTo.Views
{
    /// <summary>
    /// CompareWindow.xaml の相互作用ロジック
    /// Shows the connected keyboard's type number, layout and DIP switches beside those of a keymap
    /// file made for another setting; the switches that differ are marked in red on both sides.
    /// </summary>
    public partial class CompareWindow : Window
    {
        private CompareWindowViewModel viewModel;

        public CompareWindow()
        {
            InitializeComponent();

            if (this.DataContext != null)
            {
                viewModel = this.DataContext as CompareWindowViewModel;
            }

            // Must run after viewModel is assigned, since StartupLocation reads its screen
            // manager. The main window must already be shown, because its presentation source
            // supplies the device transform.
            this.WindowStartupLocation = this.StartupLocation();
            this.Owner = Application.Current.MainWindow;
            //ロード時に閉じるボタンにフォーカスを当てる
            this.Loaded += (s, e) => CloseButton.Focus();
        }

        /// <summary>
        /// 接続中のキーボードと設定ファイルの情報を表示する
        /// </summary>
        public void SetDatas(KeyboardData keyboardData, ConfigData configData)
        {
            KeyboardTypeNumberTextBlock.Text = keyboardData.TypeNumber;
            // The keyboard's layout is looked up from its type number through the library, while
            // the file's layout comes straight from ConfigData.
            KeyboardLayoutTextBlock.Text = GetLayoutText(viewModel.keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber));
            ConfigFileTypeNumberTextBlock.Text = configData.TypeNumber;
            ConfigFileLayoutTextBlock.Text = GetLayoutText(configData.KeyboardLayout);

            Image[] keyboardSwitches = { KeyboardSwitch1, KeyboardSwitch2, KeyboardSwitch3, KeyboardSwitch4, KeyboardSwitch5, KeyboardSwitch6 };
            Image[] configFileSwitches = { ConfigFileSwitch1, ConfigFileSwitch2, ConfigFileSwitch3, ConfigFileSwitch4, ConfigFileSwitch5, ConfigFileSwitch6 };
            // 差異を示す赤い番号と赤いバー(両側)
            Image[][] redMarks =
            {
                new[] { KeyboardRedNumber1, KeyboardRedNumber2, KeyboardRedNumber3, KeyboardRedNumber4, KeyboardRedNumber5, KeyboardRedNumber6 },
                new[] { KeyboardRedBar1, KeyboardRedBar2, KeyboardRedBar3, KeyboardRedBar4, KeyboardRedBar5, KeyboardRedBar6 },
                new[] { ConfigFileRedNumber1, ConfigFileRedNumber2, ConfigFileRedNumber3, ConfigFileRedNumber4, ConfigFileRedNumber5, ConfigFileRedNumber6 },
                new[] { ConfigFileRedBar1, ConfigFileRedBar2, ConfigFileRedBar3, ConfigFileRedBar4, ConfigFileRedBar5, ConfigFileRedBar6 },
            };

            // Each image array holds six entries, so NumberOfDipsw must not exceed six, and both
            // DipSwitch arrays need at least that many values.
            for (int i = 0; i < ConstDefinition.NumberOfDipsw; i++)
            {
                // ONは上、OFFは下
                keyboardSwitches[i].VerticalAlignment = keyboardData.DipSwitch[i] ? VerticalAlignment.Top : VerticalAlignment.Bottom;
                configFileSwitches[i].VerticalAlignment = configData.DipSwitch[i] ? VerticalAlignment.Top : VerticalAlignment.Bottom;

                // Example: switch 3 on in the keyboard and off in the file differ at index 2, so
                // the red number and bar at index 2 show on both sides. Equal switches get Hidden,
                // which keeps their layout space.
                Visibility mark = keyboardData.DipSwitch[i] != configData.DipSwitch[i] ? Visibility.Visible : Visibility.Hidden;
                foreach (Image[] marks in redMarks)
                {
                    marks[i].Visibility = mark;
                }
            }
        }

        private string GetLayoutText(KeyboardLayoutType layoutType)
        {
            // Any value other than English, not only Japanese, yields the Japanese label.
            return layoutType == KeyboardLayoutType.English ? DravoTo.Properties.Resources.CompareWindow_EnglishLayout : DravoTo.Properties.Resources.CompareWindow_JapaneseLayout;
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
            // Manual makes WPF use the Top and Left set below instead of placing the window
            // itself.
            WindowStartupLocation location = WindowStartupLocation.Manual;
            PresentationSource source = PresentationSource.FromVisual(Application.Current.MainWindow);
            Matrix matrix = source.CompositionTarget.TransformToDevice;
            double screenDpi = this.viewModel.screenManager.GetDpiByGraphics();
            // The main window's position is scaled by the device transform (M22 here, M11 for
            // Left) and divided by the DPI from the screen manager.
            this.Top = Application.Current.MainWindow.Top * matrix.M22 / screenDpi;
            this.Left = Application.Current.MainWindow.Left * matrix.M11 / screenDpi;
            // The size is copied unchanged so the dimmed layer covers the main window.
            this.Height = Application.Current.MainWindow.Height;
            this.Width = Application.Current.MainWindow.Width;

            return location;
        }
    }
}
