/*
 * Code-behind for the start page. At construction it shows the processing overlay and hides the
 * dip switch dialog image. It then wires the view model so that an opacity change fades the
 * overlay and hides its keyboard, and so that the view model's Loaded runs once the control loads.
 * Preview mouse handlers set and clear a flag for left presses that do not start on an ignored
 * type. A preview key handler swallows key presses while the overlay's root grid is visible.
 */
using DravoTo.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravoTo.Views
{
    public partial class StartPage : UserControl
    {
        private StartPageViewModel viewModel;
        /// <summary>
        /// 他、ユーザーコントロールをマウスダウンしているか否か
        /// </summary>
        private bool isMouseDownOther;

        public StartPage()
        {
            InitializeComponent();
            //スタート時点では無効化
            this.Processing.Visibility = Visibility.Visible;
            this.KeymapDipSwitch.ForDialogImage.Visibility = Visibility.Collapsed;

            // The DataContext is only present here if the XAML sets it; without one, neither the
            // opacity handler nor the Loaded handler is attached.
            if (this.DataContext != null)
            {
                viewModel = this.DataContext as StartPageViewModel;
                viewModel.OnOpacityChanged += (opacity) =>
                {
                    //処理中のページを薄くする
                    this.Processing.Opacity = opacity;
                    this.Processing.ProcessingKeyboard.Visibility = Visibility.Collapsed;
                };

                this.Loaded += (s, args) =>
                {
                    //主にデバイス関係処理
                    viewModel.Loaded();
                };
            }
        }

        private void PreviewMouseLeftButtonDownCommand(object sender, MouseButtonEventArgs e)
        {
            Type[] ignoredTypes =
            {
                //仮想キーボードの押下には反応させない
                typeof(AssignKey),
                typeof(VirtualKeyboard),
                //タブコントロールには反応させない
                typeof(TabItem),
            };
            foreach (var ignoredType in ignoredTypes)
            {
                // The check compares exact runtime types, so a subclass of a listed type still
                // sets the flag.
                if (e.Source.GetType() == ignoredType)
                {
                    return;
                }
            }

            this.isMouseDownOther = true;
        }

        private void PreviewMouseLeftButtonUpCommand(object sender, MouseButtonEventArgs e)
        {
            if (this.isMouseDownOther)
            {
                this.isMouseDownOther = false;
            }
        }
        /// <summary>
        /// 処理中はキー入力を無効化
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking the event handled in the preview phase stops it before child controls
            // receive the key.
            if (this.Processing.RootGrid.Visibility == Visibility.Visible)
            {
                e.Handled = true;
            }
        }
    }
}
