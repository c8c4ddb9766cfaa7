/*
 * Shows either a help toggle button or an edit toggle button, switched by the IsEditMenu
 * dependency property. When a toggle button loads, its checked state is bound to its context
 * menu's open state, and the menu is placed just below the button with their right edges aligned.
 * Right mouse button presses and releases are marked handled, so the menu opens only through the
 * toggle button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace DravoTo.Views
{
    /// <summary>
    /// HelpMenu.xaml の相互作用ロジック
    /// </summary>
    public partial class HelpMenu : UserControl
    {
        public HelpMenu()
        {
            InitializeComponent();

            // This matches the default IsEditMenu of false, because the change callback runs only
            // when the value changes, not for the default.
            HelpMenuToggleButton.Visibility = Visibility.Visible;
            EditMenuToggleButton.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// With BindsTwoWayByDefault, a binding that gives no Mode also writes changes back to its
        /// source.
        /// </summary>
        public static readonly DependencyProperty IsEditMenuProperty =
        DependencyProperty.Register(nameof(IsEditMenu), typeof(bool), typeof(HelpMenu),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (s, e) =>
            {
                var view = s as HelpMenu;
                if (view.IsEditMenu)
                {
                    view.HelpMenuToggleButton.Visibility = Visibility.Collapsed;
                    view.EditMenuToggleButton.Visibility = Visibility.Visible;
                }
                else
                {
                    view.HelpMenuToggleButton.Visibility = Visibility.Visible;
                    view.EditMenuToggleButton.Visibility = Visibility.Collapsed;
                }
            }));

        public bool IsEditMenu
        {
            get { return (bool)GetValue(IsEditMenuProperty); }
            set { SetValue(IsEditMenuProperty, value); }
        }


        /// <summary>
        /// ToggleButtonをContextMenuに紐づける
        /// </summary>
        private void ToggleButton_Loaded(object sender, RoutedEventArgs e)
        {
            var button = (ToggleButton)sender;

            // IsChecked binds two-way by default, so clicking the button opens the menu, and
            // closing the menu unchecks the button.
            button.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsOpen") { Source = button.ContextMenu });

            button.ContextMenu.Placement = PlacementMode.Custom;
            button.ContextMenu.PlacementTarget = sender as UIElement;
            button.ContextMenu.CustomPopupPlacementCallback = (popupSize, targetSize, offset) =>
            {
                return new[]
                {
                    new CustomPopupPlacement
                    {
                        // For a 100×30 button and a 200-wide menu, this gives (-100, 30), so the
                        // right edges line up just below the button.
                        Point = new Point(targetSize.Width - popupSize.Width, targetSize.Height),
                    },
                };
            };
        }

        /// <summary>
        /// 右クリックでメニューが表示されるのを防止
        /// </summary>
        private void MouseRightButtonUpCommand(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// 右クリックでメニューが表示されるのを防止
        /// </summary>
        private void MouseRightButtonDownCommand(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

    }
}
