using DravoTo.Events;
using DravoTo.Events.KeymapPage;
using DravoTo.Models;
using DravoTo.ViewModels;
using Prism.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravoTo.Views
{
    /// <summary>
    /// AssignKey.xaml の相互作用ロジック
    /// </summary>
    public partial class AssignKey : UserControl
    {
        public static readonly DependencyProperty KeyNumberProperty
            = DependencyProperty.Register(
                  nameof(KeyNumber), typeof(int), typeof(AssignKey),
                new FrameworkPropertyMetadata(0));

        /// <summary>
        /// Index of this key in the Normal and WithFn code arrays of the keymap data, for the keys
        /// of the layout template.
        /// </summary>
        public int KeyNumber
        {
            get
            {
                return ((int)GetValue(KeyNumberProperty));
            }
            set
            {
                SetValue(KeyNumberProperty, value);
            }
        }

        public static readonly DependencyProperty UsageIdProperty
            = DependencyProperty.Register(
                  nameof(UsageId), typeof(int), typeof(AssignKey),
                new FrameworkPropertyMetadata(-1));

        /// <summary>
        /// Usage id of the keys of the sorted and shortcut templates. It stays negative on the keys
        /// of the layout template, which take theirs from the keymap by KeyNumber.
        /// </summary>
        public int UsageId
        {
            get
            {
                return ((int)GetValue(UsageIdProperty));
            }
            set
            {
                SetValue(UsageIdProperty, value);
            }
        }

        public static readonly DependencyProperty IsShortCutProperty
            = DependencyProperty.Register(
                  nameof(IsShortCut), typeof(bool), typeof(AssignKey),
                new FrameworkPropertyMetadata(false));

        public bool IsShortCut
        {
            get
            {
                return ((bool)GetValue(IsShortCutProperty));
            }
            set
            {
                SetValue(IsShortCutProperty, value);
            }
        }

        private AssignKeyViewModel viewModel;

        private bool isLeftMouseDown = false;

        private Point leftMouseDownPosition;

        /// <summary>
        /// The usage id a click or a drag hands to the keymap page, set by the last update.
        /// </summary>
        private int currentUsageId = -1;

        /// <summary>
        /// Event subscription happens only when a DataContext already exists once
        /// InitializeComponent returns. The view model is taken from the DataContext at that point.
        /// </summary>
        public AssignKey()
        {
            this.InitializeComponent();
            if (this.DataContext != null)
            {
                this.viewModel = this.DataContext as AssignKeyViewModel;
                this.Subscribe();
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~AssignKey()
        {
            if (this.viewModel != null)
            {
                this.Unsubscribe();
            }
        }

        private void Subscribe()
        {
            this.viewModel.eventAggregator
                .GetEvent<UpdateAssignKeyEvent>()
                .Subscribe(this.UpdateAssignKeyEventListener, ThreadOption.UIThread);

            this.viewModel.eventAggregator
                .GetEvent<ClickAssignKeyEvent>()
                .Subscribe(this.ClickAssignKeyEventListener, ThreadOption.UIThread);

            this.viewModel.eventAggregator
                .GetEvent<NotificateCurrentKeymapPageStateEvent>()
                .Subscribe(this.NotificateCurrentKeymapPageStateEventListener, ThreadOption.UIThread);
        }

        private void Unsubscribe()
        {
            this.viewModel.eventAggregator
                .GetEvent<UpdateAssignKeyEvent>()
                .Unsubscribe(this.UpdateAssignKeyEventListener);

            this.viewModel.eventAggregator
                .GetEvent<ClickAssignKeyEvent>()
                .Unsubscribe(this.ClickAssignKeyEventListener);

            this.viewModel.eventAggregator
                .GetEvent<NotificateCurrentKeymapPageStateEvent>()
                .Unsubscribe(this.NotificateCurrentKeymapPageStateEventListener);
        }

        /// <summary>
        /// Keys of the layout template show and hand on what their key number does in the shown
        /// layer of the keymap; the other keys keep their UsageId. Shortcut codes show the key of
        /// their low byte, as on the virtual keys. The legend is dark on the light theme and light
        /// on the dark one, like the key tops of a white and a black keyboard.
        /// </summary>
        private void UpdateAssignKeyEventListener(UpdateAssignKeyEventEntity entity)
        {
            this.currentUsageId = this.UsageId;
            if (this.currentUsageId < 0)
            {
                if (entity.FnMode == FnMode.Normal)
                {
                    this.currentUsageId = entity.KeymapData.Normal[this.KeyNumber];
                }
                else
                {
                    this.currentUsageId = entity.KeymapData.WithFn[this.KeyNumber];
                }
            }

            var layout = this.viewModel.keyboardLibrary.GetKeyboardLayoutType(this.viewModel.keyboardData.TypeNumber);
            var color = ((DravoTo.Application)System.Windows.Application.Current).IsLightTheme ? KeyboardColorType.White : KeyboardColorType.Black;
            this.KeyTextImage.Source = this.viewModel.resourceManager.GetKeyImage(this.currentUsageId % 256, color, layout, this.Width, this.IsShortCut);
            this.KeyTextImage.Height = 36;
        }

        /// <summary>
        /// Only the clicked key shows itself selected. The empty entity the keymap page publishes
        /// when it returns to the Normal state clears every key.
        /// </summary>
        private void ClickAssignKeyEventListener(ClickAssignKeyEventEntity entity)
        {
            if (entity.AssignKey == this)
            {
                this.MaskForClicked.Visibility = Visibility.Visible;
            }
            else
            {
                this.MaskForClicked.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// While a virtual key waits for its assign key, the hover outline gets a 3.0 stroke. The
        /// Normal state removes the stroke, and any other state keeps the current thickness.
        /// </summary>
        private void NotificateCurrentKeymapPageStateEventListener(NotificateCurrentKeymapPageStateEventEntity entity)
        {
            switch (entity.keymapPageState)
            {
                case KeymapPageState.Normal:
                    this.MaskForOver.StrokeThickness = 0.0;
                    break;
                case KeymapPageState.ClickedVirtualKey:
                    this.MaskForOver.StrokeThickness = 3.0;
                    break;
                default:
                    break;
            }
        }

        private void MouseEnterCommand(object sender, MouseEventArgs e)
        {
            this.MaskForOver.Visibility = Visibility.Visible;

            this.isLeftMouseDown = false;
        }

        private void MouseLeaveCommand(object sender, MouseEventArgs e)
        {
            this.MaskForOver.Visibility = Visibility.Hidden;

            this.isLeftMouseDown = false;
        }

        private void PreviewMouseLeftButtonDownCommand(object sender, MouseButtonEventArgs e)
        {
            this.isLeftMouseDown = true;
            this.leftMouseDownPosition = e.GetPosition(this);
        }

        /// <summary>
        /// A click counts only if the button went down on this key after the last enter or leave,
        /// and no drag started from it.
        /// </summary>
        private void PreviewMouseLeftButtonUpCommand(object sender, MouseButtonEventArgs e)
        {
            if (this.isLeftMouseDown)
            {
                this.PublishClick();
            }

            this.isLeftMouseDown = false;
        }

        /// <summary>
        /// Moving the pressed mouse past the system's drag distance drags this key. The page is
        /// first sent back to the Normal state, so a virtual key picked before does not take this
        /// usage id, then the key is picked as by a click; dropping it on a virtual key clicks that
        /// key (VirtualKey.PreviewDropHandler), which completes the assignment.
        /// </summary>
        private void PreviewMouseMoveCommand(object sender, MouseEventArgs e)
        {
            if (!this.isLeftMouseDown || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            Vector moved = e.GetPosition(this) - this.leftMouseDownPosition;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            this.isLeftMouseDown = false;
            this.viewModel.eventAggregator.GetEvent<ChangeKeymapPageStateEvent>().Publish(KeymapPageState.Normal);
            this.PublishClick();
            DragDrop.DoDragDrop(this, this.currentUsageId, DragDropEffects.Copy);
        }

        private void PublishClick()
        {
            this.viewModel.eventAggregator.GetEvent<ClickAssignKeyEvent>().Publish(
                new ClickAssignKeyEventEntity(this.currentUsageId, this)
                );
        }
    }
}
