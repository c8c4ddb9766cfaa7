/*
 * A WPF user control for an on-screen Fn key that toggles its own Fn mode and shows it by swapping
 * images and masks. A click is a left-button press and release while the pointer stays on the
 * control. The release does not toggle anything directly; it publishes ClickVirtualFnKeyEvent
 * through the view model's Prism event aggregator. Each subscribed key, this one included, handles
 * that event on the UI thread, flips its mode, redraws, and republishes the mode as
 * UpdateVirtualFnTabEvent. A keymap page state event decides whether hovering shows the over mask.
 */
using DravoTo.Events;
using DravoTo.Events.Click;
using DravoTo.Models;
using DravoTo.ViewModels;
using Prism.Events;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravoTo.Views
{
    /// <summary>
    /// VirtualFnKey.xaml の相互作用ロジック
    /// </summary>
    public partial class VirtualFnKey : UserControl
    {
        /// <summary>
        /// Read from DataContext once, in the constructor; if DataContext was unset then, no
        /// subscriptions are made and the finalizer skips unsubscribing.
        /// </summary>
        private VirtualFnKeyViewModel viewModel;
        /// <summary>
        /// Set by a left press and cleared by release, enter and leave, so only a press and release
        /// both inside the key count as a click.
        /// </summary>
        private bool isLeftMouseDown = false;
        private bool canMouseOver = true;
        /// <summary>
        /// Starts at the enum's default value and changes only in the click listener; it is kept
        /// per control, not read from the view model.
        /// </summary>
        private FnMode currentFnMode;
        private KeyboardColorType keyboardColorType = KeyboardColorType.Black;

        public VirtualFnKey()
        {
            InitializeComponent();

            if (this.DataContext != null)
            {
                viewModel = this.DataContext as VirtualFnKeyViewModel;
                Subscribe();
                // A key left behind by a rebuilt keymap view must not react to the live key's
                // clicks, so it unsubscribes when unloaded and subscribes once more if loaded again.
                this.Unloaded += (sender, e) => Unsubscribe();
                // Unsubscribing first keeps a reload from registering the listeners twice, which
                // would flip the mode twice per click and leave it unchanged.
                this.Loaded += (sender, e) => { Unsubscribe(); Subscribe(); };
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~VirtualFnKey()
        {
            if (viewModel != null)
            {
                Unsubscribe();
            }
        }

        /// <summary>
        /// イベント購読
        /// </summary>
        private void Subscribe()
        {
            // ThreadOption.UIThread runs the listeners on the UI thread, since they change visual
            // elements.
            viewModel.eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Subscribe(ClickVirtualFnKeyEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Subscribe(NotificateCurrentKeymapPageStateEventListener, ThreadOption.UIThread);
        }

        /// <summary>
        /// イベント購読解除
        /// </summary>
        private void Unsubscribe()
        {
            viewModel.eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Unsubscribe(ClickVirtualFnKeyEventListener);
            viewModel.eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Unsubscribe(NotificateCurrentKeymapPageStateEventListener);
        }

        /// <summary>
        /// 仮想FnモードをクリックしたときのEventListener
        /// </summary>
        private void ClickVirtualFnKeyEventListener()
        {
            // Every published click, from this key or any other subscribed one, reaches this
            // listener and toggles the mode.
            currentFnMode = ToolUtility.ReverseFnMode(currentFnMode);
            // Looked up on each click from the keyboard's type number, so the images follow the
            // keyboard's current type.
            keyboardColorType = viewModel.keyboardLibrary.GetKeyboardColor(viewModel.keyboardData.TypeNumber);

            // Black shows the Sumi image with a light grey (204,204,204) mask; any other colour
            // shows the Yuki image with a dark grey (51,51,51) mask. Either way the mask is
            // visible only when the mode is not Normal.
            if (keyboardColorType == KeyboardColorType.Black)
            {
                FnImage_Sumi.Visibility = System.Windows.Visibility.Visible;
                FnImage_Yuki.Visibility = System.Windows.Visibility.Hidden;
                MaskForClicked.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(204, 204, 204));


                if (currentFnMode == FnMode.Normal)
                {
                    MaskForClicked.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    MaskForClicked.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                FnImage_Sumi.Visibility = System.Windows.Visibility.Hidden;
                FnImage_Yuki.Visibility = System.Windows.Visibility.Visible;
                MaskForClicked.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 51, 51));

                if (currentFnMode == FnMode.Normal)
                {
                    MaskForClicked.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    MaskForClicked.Visibility = System.Windows.Visibility.Visible;
                }
            }

            // Sent after redrawing so the Fn tab can follow the key; with several keys subscribed,
            // each one publishes.
            viewModel.eventAggregator.GetEvent<UpdateVirtualFnTabEvent>().Publish(currentFnMode);
        }

        /// <summary>
        /// キーマップページの状態通知とき
        /// </summary>
        /// <param name="entity"></param>
        private void NotificateCurrentKeymapPageStateEventListener(NotificateCurrentKeymapPageStateEventEntity entity)
        {
            // Hover highlighting is allowed only in the Normal page state; an over mask already
            // shown stays until the mouse leaves.
            if (entity.keymapPageState == KeymapPageState.Normal)
            {
                canMouseOver = true;
            }
            else
            {
                canMouseOver = false;
            }
        }

        /// <summary>
        /// マウスがキー上に乗ったとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseEnterCommand(object sender, MouseEventArgs e)
        {
            if (canMouseOver)
            {
                MaskForOver.Visibility = System.Windows.Visibility.Visible;
            }
            // Clearing here means a press begun outside the key and released inside it is not a
            // click.
            isLeftMouseDown = false;
        }

        /// <summary>
        /// マウスがキー上を離れたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeaveCommand(object sender, MouseEventArgs e)
        {
            // Hidden whatever canMouseOver is, so a mask shown before the page state changed still
            // goes away.
            MaskForOver.Visibility = System.Windows.Visibility.Hidden;
            isLeftMouseDown = false;
        }

        /// <summary>
        /// マウスの左ボタンを上げたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreviewMouseLeftButtonUpCommand(object sender, MouseEventArgs e)
        {
            if (isLeftMouseDown)
            {
                // Publishing instead of toggling here lets this key and any other subscribed key
                // react through the same listener.
                viewModel.eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Publish();
            }

            isLeftMouseDown = false;
        }

        /// <summary>
        /// マウスの左ボタンを押したとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreviewMouseLeftButtonDownCommand(object sender, MouseEventArgs e)
        {
            isLeftMouseDown = true;
        }
    }
}
