using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravoTo.Views
{
    /// <summary>
    /// FirmupPage.xaml の相互作用ロジック
    /// </summary>
    public partial class FirmupPage : UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FirmupPage()
        {
            // AutoWireViewModel sets the DataContext to FirmupPageViewModel while the XAML is
            // parsed; the controls bind to it directly.
            this.InitializeComponent();

            // The overlay shows the write progress; its keyboard image stays hidden, as on the
            // keymap page.
            this.Processing.Visibility = Visibility.Visible;
            this.Processing.ProcessingKeyboard.Visibility = Visibility.Hidden;

            this.KeymapDipSwitch.ForDialogImage.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Event handler when key is pressed.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Event parameter.</param>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Key presses are swallowed while the processing overlay is showing, so nothing on the
            // page reacts during a firmware write.
            if (this.Processing.RootGrid.Visibility == Visibility.Visible)
            {
                e.Handled = true;
            }
        }
    }
}
