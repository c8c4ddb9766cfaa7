/*
 * Turns close requests that the window did not start itself into an event instead of closing. The
 * Closing handler cancels any such close and, while the close button is enabled, publishes
 * ClickCloseButtonEvent. The window actually closes only when CloseMainWindowEvent arrives: its
 * listener sets a flag and then calls Close. Enable and disable events switch both the drawn [x]
 * button and the Close item of the system menu through user32 calls, and a field keeps that state
 * for the Closing handler.
 */
using DravoTo.Events;
using DravoTo.ViewModels;
using log4net;
using MahApps.Metro.Controls;
using Prism.Events;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace DravoTo.Views
{
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Set only when the DataContext loaded by InitializeComponent is a MainWindowViewModel;
        /// every handler below reaches the event aggregator through it.
        /// </summary>
        public MainWindowViewModel viewModel;

        [DllImport("user32.dll")]
        private static extern System.IntPtr GetSystemMenu(System.IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(System.IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        /// <summary>
        /// MF_BYCOMMAND (0) makes EnableMenuItem treat SC_CLOSE as a command ID; the enabled state
        /// is also 0, so passing MF_BYCOMMAND alone re-enables the item.
        /// </summary>
        const uint MF_BYCOMMAND = 0x00000000;
        const uint MF_GRAYED = 0x00000001;
        const uint SC_CLOSE = 0xF060;
        const int WM_SHOWWINDOW = 0x00000018;
        /// <summary>
        /// Set just before Close() so that ClosingCommand lets that one close through instead of
        /// cancelling it.
        /// </summary>
        private bool isClosingByCloseMainWindowEventListener = false;

        private bool isEnabledCloseButton = true;

        public MainWindow()
        {
            InitializeComponent();

            // The listeners depend on viewModel, so sizing and subscriptions happen only when the
            // markup supplied the expected view model.
            if (this.DataContext is MainWindowViewModel)
            {
                viewModel = this.DataContext as MainWindowViewModel;

                this.WindowStartupLocation = StartupLocation();

                Subscribe();
            }
        }

        ~MainWindow()
        {
            // Subscribe ran only when the constructor found the view model.
            if (viewModel != null) Unsubscribe();
        }

        /// <summary>
        /// メインウィンドウが閉じられるとき、呼ばれる
        /// </summary>
        void ClosingCommand(object sender, CancelEventArgs e)
        {
            if (isClosingByCloseMainWindowEventListener)
            {
                // CloseMainWindowEventListenerからのアプリケーション終了要求はそのまま通す
                return;
            }

            // CloseMainWindowEvent以外から飛んでくるアプリケーション終了要求に対しては、Publishが必要。
            e.Cancel = true;

            // A close attempt made while the button is disabled has already been cancelled above
            // and is dropped here without notifying anyone.
            if (!this.isEnabledCloseButton) return;

            viewModel.eventAggregator.GetEvent<ClickCloseButtonEvent>().Publish();
        }

        /// <summary>
        /// このウィンドウが有効になったことを知らせる
        /// </summary>
        private void ActivatedCommand(object sender, System.EventArgs e)
        {
            viewModel.eventAggregator.GetEvent<ActivatedMainWindowEvent>().Publish();
        }

        void Subscribe()
        {
            // With ThreadOption.UIThread these listeners run on the UI thread, which they need
            // because they change window state.
            viewModel.eventAggregator.GetEvent<CloseMainWindowEvent>().Subscribe(CloseMainWindowEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<EnableCloseButtonEvent>().Subscribe(EnableCloseButtonEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<DisableCloseButtonEvent>().Subscribe(DisableCloseButtonEventListener, ThreadOption.UIThread);
        }

        void Unsubscribe()
        {
            viewModel.eventAggregator.GetEvent<CloseMainWindowEvent>().Unsubscribe(CloseMainWindowEventListener);
            viewModel.eventAggregator.GetEvent<EnableCloseButtonEvent>().Unsubscribe(EnableCloseButtonEventListener);
            viewModel.eventAggregator.GetEvent<DisableCloseButtonEvent>().Unsubscribe(DisableCloseButtonEventListener);
        }

        /// <summary>
        /// アプリケーションを終了する
        /// </summary>
        void CloseMainWindowEventListener()
        {
            this.isClosingByCloseMainWindowEventListener = true;
            // Close raises the Closing event again; because the flag was set on the line above,
            // ClosingCommand does not cancel it.
            this.Close();
        }

        /// <summary>
        /// [x]ボタンを有効化して、アプリケーションが閉じられるように設定する
        /// </summary>
        void EnableCloseButtonEventListener()
        {
            this.isEnabledCloseButton = true;
            EnableCloseButtonAndMenu();
        }

        /// <summary>
        /// [x]ボタンを無効化して、アプリケーションが閉じられないように設定する
        /// </summary>
        void DisableCloseButtonEventListener()
        {
            isEnabledCloseButton = false;
            DisableCloseButtonAndMenu();
        }

        /// <summary>
        /// [x]を押下可能として、wmからの終了を可能に設定する
        /// </summary>
        void EnableCloseButtonAndMenu()
        {
            // IsCloseButtonEnabled only affects the drawn [x] button, so the system menu's Close
            // item is re-enabled separately below.
            this.IsCloseButtonEnabled = true;
            var interopHelper = new WindowInteropHelper(this);
            System.IntPtr hMenu = GetSystemMenu(interopHelper.Handle, false);
            EnableMenuItem(hMenu, SC_CLOSE, MF_BYCOMMAND);
        }

        /// <summary>
        /// [x]を押下不可にして、wmからの終了を不可に設定する
        /// </summary>
        void DisableCloseButtonAndMenu()
        {
            this.IsCloseButtonEnabled = false;
            var interopHelper = new WindowInteropHelper(this);
            System.IntPtr hMenu = GetSystemMenu(interopHelper.Handle, false);
            // MF_GRAYED together with MF_BYCOMMAND grays the Close item so that it cannot be
            // chosen from the system menu.
            EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
        }

        /// <summary>
        /// 最初に表示するメインウィンドウの位置を決定する
        /// </summary>
        public WindowStartupLocation StartupLocation()
        {
            // The returned position is always CenterScreen; the lasting effect of this method is
            // the resize below.
            WindowStartupLocation result = WindowStartupLocation.CenterScreen;

            // Sizes the window to the desktop work area, which is the screen minus reserved areas
            // such as the taskbar.
            this.Height = SystemParameters.WorkArea.Height;
            this.Width = SystemParameters.WorkArea.Width;

            return result;
        }
    }
}
