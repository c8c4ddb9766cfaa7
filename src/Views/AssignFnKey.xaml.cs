using DravoTo.Events;
using DravoTo.Events.KeymapPage;
using DravoTo.Models;
using DravoTo.ViewModels;
using Prism.Events;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravoTo.Views
{
    /// <summary>
    /// AssignFnKey.xaml の相互作用ロジック
    /// </summary>
    public partial class AssignFnKey : UserControl
    {
        private AssignFnKeyViewModel viewModel;
        private bool isLeftMouseDown = false;

        public AssignFnKey()
        {
            InitializeComponent();

            // The view model comes from Prism auto-wiring during InitializeComponent. Events are
            // subscribed only when a DataContext is present.
            if (this.DataContext != null)
            {
                viewModel = this.DataContext as AssignFnKeyViewModel;
                Subscribe();
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~AssignFnKey()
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
            viewModel.eventAggregator.GetEvent<UpdateAssignFnKeyEvent>().Subscribe(UpdateAssignFnKeyEventListener, ThreadOption.UIThread);
        }

        /// <summary>
        /// イベント購読解除
        /// </summary>
        private void Unsubscribe()
        {
            viewModel.eventAggregator.GetEvent<UpdateAssignFnKeyEvent>().Unsubscribe(UpdateAssignFnKeyEventListener);
        }

        /// <summary>
        /// アサインキーボードのFn面が変わったときのEventListener
        /// </summary>
        private void UpdateAssignFnKeyEventListener(FnMode fnMode)
        {
            // The mask stays on while the assign keyboard shows its Fn layer.
            if (fnMode == FnMode.Normal)
            {
                MaskForClicked.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                MaskForClicked.Visibility = System.Windows.Visibility.Visible;
            }

            // The keymap page takes the layer shown here as its assign keyboard mode and selects
            // the matching tab.
            viewModel.eventAggregator.GetEvent<UpdateAssignFnTabEvent>().Publish(fnMode);
        }

        /// <summary>
        /// マウスがキー上に乗ったとき
        /// </summary>
        private void MouseEnterCommand(object sender, MouseEventArgs e)
        {
            MaskForOver.Visibility = System.Windows.Visibility.Visible;
            isLeftMouseDown = false;
        }

        /// <summary>
        /// マウスがキー上を離れたとき
        /// </summary>
        private void MouseLeaveCommand(object sender, MouseEventArgs e)
        {
            MaskForOver.Visibility = System.Windows.Visibility.Hidden;
            isLeftMouseDown = false;
        }

        /// <summary>
        /// マウスの左ボタンを上げたとき
        /// </summary>
        private void PreviewMouseLeftButtonUpCommand(object sender, MouseButtonEventArgs e)
        {
            // The keymap page flips its assign keyboard layer on this event and answers with
            // UpdateAssignFnKeyEvent. It counts only when the press and release both happen on the
            // key.
            if (isLeftMouseDown)
            {
                viewModel.eventAggregator.GetEvent<ClickAssignFnKeyEvent>().Publish();
            }

            isLeftMouseDown = false;
        }

        /// <summary>
        /// マウスの左ボタンを押したとき
        /// </summary>
        private void PreviewMouseLeftButtonDownCommand(object sender, MouseButtonEventArgs e)
        {
            isLeftMouseDown = true;
        }
    }
}
