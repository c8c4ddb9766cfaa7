/*
 * Draws one key of an on-screen keyboard as a WPF control and turns mouse input on it into Prism
 * events. Update compares the key's current code with the default keymap. It sets the modified
 * highlight, the label image, the shortcut badge and the tooltip, and caches the Fn mode and key
 * details that the hover and click handlers read later. A press followed by a release on the same
 * key publishes ResetVirtualKeyEvent, so every key clears its clicked look, then marks this key as
 * clicked and publishes ClickVirtualKeyEvent. The three event subscriptions exist only when a
 * DataContext was present at construction.
 */
using DravoTo.Events;
using DravoTo.Events.Click;
using DravoTo.Events.Update;
using DravoTo.Models;
using DravoTo.ViewModels;
using Prism.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media.TextFormatting;

namespace DravoTo.Views
{
    /// <summary>
    /// VirtualKey.xaml の相互作用ロジック
    /// </summary>
    public partial class VirtualKey : UserControl
    {
        /// <summary>
        /// Index into the keymap's Normal and WithFn arrays in Update, and the key number sent with
        /// every click event; defaults to 0.
        /// </summary>
        public static readonly DependencyProperty KeyNumberProperty
            = DependencyProperty.Register(
                  nameof(KeyNumber), typeof(int), typeof(VirtualKey),
                new FrameworkPropertyMetadata(0));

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

        /// <summary>
        /// Selects which set of visuals the handlers toggle: the Enter-prefixed elements when true,
        /// the plain ones otherwise.
        /// </summary>
        public static readonly DependencyProperty IsEnterProperty =
            DependencyProperty.Register(
                  nameof(IsEnter), typeof(bool), typeof(VirtualKey),
                new FrameworkPropertyMetadata(false));

        public bool IsEnter
        {
            get
            {
                return ((bool)GetValue(IsEnterProperty));
            }
            set
            {
                SetValue(IsEnterProperty, value);
            }
        }

        /// <summary>
        /// Update writes this (true for codes of 256 and above), and UpdateLabel passes it into
        /// both the image path and the image lookup, so it changes which label image is shown.
        /// </summary>
        public static readonly DependencyProperty IsShortCutProperty
        = DependencyProperty.Register(
              nameof(IsShortCut), typeof(bool), typeof(VirtualKey),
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


        private bool canMouseOver = true;

        private VirtualKeyViewModel viewModel;


        /// <summary>
        /// The type number and DIP switch copy from the last Update, kept for the IsSpecialKey
        /// check on hover; before the first Update the array is all false at length NumberOfDipsw.
        /// </summary>
        private string currentTypeNumber = "";

        private bool[] currentDipSwitch = new bool[ConstDefinition.NumberOfDipsw];

        /// <summary>
        /// When false, press, release and hover updates return early; the drop handler does not
        /// check it.
        /// </summary>
        private bool isInteractive = true;

        /// <summary>
        /// Path of the label image last loaded, compared in UpdateLabel so the image is fetched
        /// again only when the path changes.
        /// </summary>
        private string previousPath = "";

        /// <summary>
        /// Usage id behind the current label; UpdateLabel keeps it when given a negative id, and -1
        /// means none has been set yet.
        /// </summary>
        private int previousUsageId = -1;

        /// <summary>
        /// viewModel is read from DataContext only here, and later handlers use it with no null
        /// check, so a VirtualKeyViewModel must already be the DataContext once InitializeComponent
        /// returns.
        /// </summary>
        public VirtualKey()
        {
            this.InitializeComponent();
            if (this.DataContext != null)
            {
                viewModel = this.DataContext as VirtualKeyViewModel;
                this.Subscribe();
            }
        }

        /// <summary>
        /// The finalizer unsubscribes when the constructor found a DataContext and so subscribed.
        /// </summary>
        ~VirtualKey()
        {
            if (viewModel != null) this.Unsubscribe();
        }

        /// <summary>
        /// The reset listener uses Prism's default publisher-thread option, while the other two are
        /// marshalled to the UI thread.
        /// </summary>
        private void Subscribe()
        {
            viewModel.eventAggregator
                .GetEvent<ResetVirtualKeyEvent>()
                .Subscribe(this.ResetVirtualKeyEventListener);

            viewModel.eventAggregator
                .GetEvent<ChangeVirtualKeyboardInteractiveEvent>()
                .Subscribe(this.ChangeVirtualKeyboardInteractiveEventListener, ThreadOption.UIThread);

            viewModel.eventAggregator
                .GetEvent<NotificateCurrentKeymapPageStateEvent>()
                .Subscribe(this.NotificateCurrentKeymapPageStateEventListener, ThreadOption.UIThread);

        }

        /// <summary>
        /// Passes the same method groups as Subscribe, since Prism matches subscriptions by
        /// delegate target and method.
        /// </summary>
        private void Unsubscribe()
        {
            viewModel.eventAggregator
            .GetEvent<ResetVirtualKeyEvent>()
            .Unsubscribe(this.ResetVirtualKeyEventListener);

            viewModel.eventAggregator
                .GetEvent<ChangeVirtualKeyboardInteractiveEvent>()
                .Unsubscribe(this.ChangeVirtualKeyboardInteractiveEventListener);

            viewModel.eventAggregator
            .GetEvent<NotificateCurrentKeymapPageStateEvent>()
            .Unsubscribe(this.NotificateCurrentKeymapPageStateEventListener);
        }

        /// <summary>
        /// Runs on every key, including the one about to show as clicked. It hides the clicked
        /// mask, brings back the modified background if the last Update found a change, and redraws
        /// the label in White with id -1, which keeps the previous usage id. The shortcut icon
        /// returns to its black-background variant in every case.
        /// </summary>
        private void ResetVirtualKeyEventListener()
        {
            if (IsEnter)
            {
                this.EnterMaskForClicked.Visibility = System.Windows.Visibility.Hidden;
                if (isModified)
                {
                    this.EnterBackgroundForModified.Visibility = System.Windows.Visibility.Visible;
                    var layout = viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber);
                    UpdateLabel(-1, KeyboardColorType.White, layout);
                }
            }
            else
            {
                this.MaskForClicked.Visibility = System.Windows.Visibility.Hidden;
                if (isModified)
                {
                    this.BackgroundForModified.Visibility = System.Windows.Visibility.Visible;
                    var layout = viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber);
                    UpdateLabel(-1, KeyboardColorType.White, layout);
                }
            }

            this.ShortCutImage.Source = new BitmapImage(new Uri(ConstDefinition.UrlForShortCutIcon_BlackBackground));
        }




        private void ChangeVirtualKeyboardInteractiveEventListener(ChangeVirtualKeyboardInteractiveEventEntity entity)
        {
            this.isInteractive = entity.IsInteractive;
        }


        /// <summary>
        /// Hover masks respond only in the Normal state. While an assign key is clicked, the hover
        /// outline gets a 3.0 stroke. The Normal state removes the stroke,
        /// and any other state keeps the current thickness.
        /// </summary>
        private void NotificateCurrentKeymapPageStateEventListener(NotificateCurrentKeymapPageStateEventEntity entity)
        {
            if (entity.keymapPageState == KeymapPageState.Normal)
            {
                this.canMouseOver = true;
            }
            else
            {
                this.canMouseOver = false;
            }


            switch (entity.keymapPageState)
            {
                case KeymapPageState.Normal:
                    this.MaskForOver.StrokeThickness = this.EnterMaskForOver.StrokeThickness = 0.0;
                    break;
                case KeymapPageState.ClickedAssignKey:
                    this.MaskForOver.StrokeThickness = this.EnterMaskForOver.StrokeThickness = 3.0;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clearing the press flag on enter means a press that began on another element and was
        /// released here does not count as a click.
        /// </summary>
        private void MouseEnterCommand(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.UpdateByMouseEnter();

            this.isLeftMouseDown = false;
        }

        /// <summary>
        /// Clearing the flag on leave means a press that leaves and comes back before release does
        /// not count as a click.
        /// </summary>
        private void MouseLeaveCommand(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.UpdateByMouseLeave();

            this.isLeftMouseDown = false;
        }

        /// <summary>
        /// A click counts only if the press began on this key and the pointer neither entered nor
        /// left before the release; the flag is cleared at the end whatever happens.
        /// </summary>
        private void PreviewMouseLeftButtonUpCommand(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!this.isInteractive)
            {
                return;
            }

            if (this.isLeftMouseDown)
            {
                viewModel.logger.Debug("Clicked!");
                // Publishing the reset first clears every key, this one included, before this key
                // applies its clicked visuals below; otherwise the key clicked before would stay
                // marked.
                this.viewModel.eventAggregator.GetEvent<ResetVirtualKeyEvent>().Publish();

                var color = viewModel.keyboardLibrary.GetKeyboardColor(viewModel.keyboardData.TypeNumber);
                var layout = viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber);

                // A Black keyboard gets the white-background icon, and any other colour gets the
                // black-background one.
                if (color == KeyboardColorType.Black)
                {
                    this.ShortCutImage.Source = new BitmapImage(new Uri(ConstDefinition.UrlForShortCutIcon_WhiteBackground));
                }
                else
                {
                    this.ShortCutImage.Source = new BitmapImage(new Uri(ConstDefinition.UrlForShortCutIcon_BlackBackground));
                }

                if (IsEnter)
                {
                    this.EnterBackgroundForModified.Visibility = System.Windows.Visibility.Hidden;
                    this.EnterMaskForClicked.Visibility = System.Windows.Visibility.Visible;

                }
                else
                {
                    this.BackgroundForModified.Visibility = System.Windows.Visibility.Hidden;
                    this.MaskForClicked.Visibility = System.Windows.Visibility.Visible;
                }

                // Id -1 keeps the last usage id, so only the colour can change the path; on a
                // Black keyboard the path differs from the White one drawn while modified, and the
                // image is reloaded.
                UpdateLabel(-1, color, layout);

                // currentFnMode is the mode from the last Update, so the click reports the layer
                // the key currently shows.
                this.viewModel.eventAggregator.GetEvent<ClickVirtualKeyEvent>().Publish(
                    new ClickVirtualKeyEventEntity(this.KeyNumber, this.currentFnMode)
                );

            }

            this.isLeftMouseDown = false;
        }

        private void PreviewMouseLeftButtonDownCommand(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!this.isInteractive)
            {
                return;
            }

            this.isLeftMouseDown = true;
        }

        private void DragLeaveHandler(object sender, System.Windows.DragEventArgs e)
        {
            UpdateByMouseLeave();

            this.isLeftMouseDown = false;
        }

        private void DragEnterHandler(object sender, System.Windows.DragEventArgs e)
        {
            UpdateByMouseEnter();

            this.isLeftMouseDown = false;
        }

        /// <summary>
        /// Marks the drop as handled with no effect, then reports it as a click on this key; no
        /// reset is published and no visuals change.
        /// </summary>
        private void PreviewDropHandler(object sender, System.Windows.DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            viewModel.eventAggregator.GetEvent<ClickVirtualKeyEvent>().Publish(
                new ClickVirtualKeyEventEntity(this.KeyNumber, this.currentFnMode)
                );
        }

        /// <summary>
        /// In WithFn mode no hover mask is shown when the library flags the key as special, or when
        /// its Normal-layer usage id is 0x01 or 0x02. All these inputs are the values cached by the
        /// last Update.
        /// </summary>
        private void UpdateByMouseEnter()
        {
            if (!this.isInteractive)
            {
                return;
            }

            if (this.currentFnMode == FnMode.WithFn)
            {
                if (viewModel.keyboardLibrary.IsSpecialKey(this.currentNormalUsageId,
                    this.currentKeyNumber, this.currentTypeNumber, this.currentDipSwitch))
                {
                    return;
                }
                if (this.currentNormalUsageId == 0x02 || this.currentNormalUsageId == 0x01)
                {
                    return;
                }
            }

            if (this.IsEnter)
            {
                this.EnterMaskForOver.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.MaskForOver.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Unlike enter, leave hides the mask even for keys whose hover was suppressed, because
        /// hiding a hidden mask changes nothing.
        /// </summary>
        private void UpdateByMouseLeave()
        {
            if (!this.isInteractive)
            {
                return;
            }

            if (this.IsEnter)
            {
                this.EnterMaskForOver.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.MaskForOver.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// A usage id of 0 or more replaces previousUsageId, and a negative one redraws the stored
        /// id with the new colour and layout. For example, with previousUsageId 4, a call with -1
        /// and White builds the path for id 4 in White and reloads only if that path differs from
        /// the last one loaded.
        /// </summary>
        private void UpdateLabel(int usageId, KeyboardColorType keyboardColorType, KeyboardLayoutType keyboardLayoutType)
        {
            if (0 <= usageId)
            {
                this.previousUsageId = usageId;
            }

            string currentPath = ToolUtility.GetKeyImagePath(this.previousUsageId, keyboardColorType, keyboardLayoutType, this.Width, IsShortCut);

            if (this.previousPath != currentPath)
            {
                this.KeyTextImage.Source = this.viewModel.resourceManager.GetKeyImage(this.previousUsageId, keyboardColorType, keyboardLayoutType, this.Width, IsShortCut);
                // A fixed height is applied each time a new image is loaded.
                this.KeyTextImage.Height = 36;
                this.previousPath = currentPath;
            }
        }

        /// <summary>
        /// Set by a press and cleared by release, enter, leave and drag enter or leave; a click
        /// happens only while it is true.
        /// </summary>
        private bool isLeftMouseDown = false;
        /// <summary>
        /// Set by Update when the key differs from the default keymap; the reset listener reads it
        /// to restore the modified background.
        /// </summary>
        private bool isModified = false;
        /// <summary>
        /// Reads the default keymap for the keyboard's type, DIP switches and firmware, and
        /// compares this key's entry with the given keymap in the chosen layer. KeyNumber must be a
        /// valid index into both the default and current arrays of that layer.
        /// </summary>
        public void Update(KeyboardData keyboardData, KeymapData keymapData, FnMode fnMode)
        {


            int originalCode = -1;
            int currentCode = -1;

            int shortCode = -1;



            var defaultKeymapData = viewModel.keyboardLibrary.GetDefaultKeymapData(keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion, false);


            if (fnMode == FnMode.Normal)
            {
                originalCode = defaultKeymapData.Normal[this.KeyNumber];
                currentCode = keymapData.Normal[this.KeyNumber];
            }
            else
            {
                originalCode = defaultKeymapData.WithFn[this.KeyNumber];
                currentCode = keymapData.WithFn[this.KeyNumber];
            }


            var keyboardColorType = viewModel.keyboardLibrary.GetKeyboardColor(keyboardData.TypeNumber);
            var keyboardLayoutType = viewModel.keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber);

            // A modified key draws its label in White whatever the keyboard colour, while an
            // unmodified key uses the keyboard's own colour.
            if (originalCode != currentCode)
            {
                this.isModified = true;
                // Both backgrounds are set explicitly so that only the one matching IsEnter is
                // shown, even if IsEnter changed since the last Update.
                if (this.IsEnter)
                {
                    this.BackgroundForModified.Visibility = System.Windows.Visibility.Hidden;
                    this.EnterBackgroundForModified.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.BackgroundForModified.Visibility = System.Windows.Visibility.Visible;
                    this.EnterBackgroundForModified.Visibility = System.Windows.Visibility.Hidden;
                }


                // Codes of 256 and above are shortcuts, labelled by their low byte: 260 gives
                // shortCode 260 % 256 = 4, and the label is looked up for id 4 with IsShortCut
                // true.
                if (256 <= currentCode)
                {
                    IsShortCut = true;
                    shortCode = currentCode % 256;
                    UpdateLabel(shortCode, KeyboardColorType.White, keyboardLayoutType);
                }
                else
                {
                    shortCode = currentCode;
                    IsShortCut = false;
                    UpdateLabel(currentCode, KeyboardColorType.White, keyboardLayoutType);
                }


                // The badge and tooltip appear only while the application firmware is running. The
                // tooltip text joins ShortCutTooltipResult of the full code with the table entry
                // for the low byte, and a low byte missing from the table leaves no tooltip.
                if (256 <= currentCode && keyboardData.RunningFirmware == RunningFirmwareState.AppFirmware)
                {
                    this.ShortCutCircleImage.Visibility = System.Windows.Visibility.Visible;

                    var resultMessage = ToolUtility.ShortCutTooltipResult(currentCode);
                    // The tooltip style dictionary is loaded from the pack URI again on each call
                    // that shows a shortcut.
                    var resources = new ResourceDictionary { Source = new Uri("pack://application:,,,/Styles/ToolTipStyle.xaml", UriKind.RelativeOrAbsolute) };
                    Style style = resources["ToolTipStyle"] as Style;
                    // The layout comes from the view model's keyboard data, not the keyboardData
                    // argument; English picks the English table and any other layout the Japanese
                    // one.
                    if (viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber) == KeyboardLayoutType.English)
                    {
                        if (ConstDefinition.EnglishShortCutKeyTip.ContainsKey(shortCode))
                        {
                            this.ToolTip = new System.Windows.Controls.ToolTip { Style = style, Content = resultMessage + ConstDefinition.EnglishShortCutKeyTip[shortCode] };
                        }
                        else
                        {
                            this.ToolTip = null;
                        }
                    }
                    else
                    {
                        if (ConstDefinition.JapaneseShortCutKeyTip.ContainsKey(shortCode))
                        {
                            this.ToolTip = new System.Windows.Controls.ToolTip { Style = style, Content = resultMessage + ConstDefinition.JapaneseShortCutKeyTip[shortCode] };
                        }
                        else
                        {
                            this.ToolTip = null;
                        }
                    }
                }
                else
                {
                    this.ShortCutCircleImage.Visibility = System.Windows.Visibility.Hidden;
                    this.ToolTip = null;
                }
            }
            else
            {
                // Clearing isModified stops the reset listener from restoring a modified
                // background for this key.
                this.isModified = false;
                this.BackgroundForModified.Visibility = System.Windows.Visibility.Hidden;
                this.EnterBackgroundForModified.Visibility = System.Windows.Visibility.Hidden;
                // The same shortcut split as the modified branch, but the label uses the
                // keyboard's own colour.
                if (256 <= currentCode)
                {
                    IsShortCut = true;
                    shortCode = currentCode % 256;
                    UpdateLabel(shortCode, keyboardColorType, keyboardLayoutType);
                }
                else
                {
                    shortCode = currentCode;
                    IsShortCut = false;
                    UpdateLabel(currentCode, keyboardColorType, keyboardLayoutType);
                }

                // Badge and tooltip follow the same firmware and table rules as in the modified
                // branch.
                if (256 <= currentCode && keyboardData.RunningFirmware == RunningFirmwareState.AppFirmware)
                {
                    this.ShortCutCircleImage.Visibility = System.Windows.Visibility.Visible;

                    var resultMessage = ToolUtility.ShortCutTooltipResult(currentCode);
                    var resources = new ResourceDictionary { Source = new Uri("pack://application:,,,/Styles/ToolTipStyle.xaml", UriKind.RelativeOrAbsolute) };
                    Style style = resources["ToolTipStyle"] as Style;
                    if (viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber) == KeyboardLayoutType.English)
                    {
                        if (ConstDefinition.EnglishShortCutKeyTip.ContainsKey(shortCode))
                        {
                            this.ToolTip = new System.Windows.Controls.ToolTip { Style = style, Content = resultMessage + ConstDefinition.EnglishShortCutKeyTip[shortCode] };
                        }
                        else
                        {
                            this.ToolTip = null;
                        }
                    }
                    else
                    {
                        if (ConstDefinition.JapaneseShortCutKeyTip.ContainsKey(shortCode))
                        {
                            this.ToolTip = new System.Windows.Controls.ToolTip { Style = style, Content = resultMessage + ConstDefinition.JapaneseShortCutKeyTip[shortCode] };
                        }
                        else
                        {
                            this.ToolTip = null;
                        }
                    }
                }
                else
                {
                    this.ShortCutCircleImage.Visibility = System.Windows.Visibility.Hidden;
                    this.ToolTip = null;
                }
            }

            // Both hover masks are hidden after every Update, even if the pointer is still over
            // the key.
            this.MaskForOver.Visibility = this.EnterMaskForOver.Visibility = System.Windows.Visibility.Hidden;

            this.currentFnMode = fnMode;
            // The Normal-layer id is cached even in WithFn mode, and the Fn-mode hover check tests
            // that id.
            this.currentNormalUsageId = keymapData.Normal[KeyNumber];
            this.currentKeyNumber = KeyNumber;
            this.currentTypeNumber = keyboardData.TypeNumber;
            // The DIP switch array is cloned, so later writes to keyboardData.DipSwitch do not
            // change the cached copy used for hover checks.
            this.currentDipSwitch = (bool[])keyboardData.DipSwitch.Clone();
        }

        /// <summary>
        /// The Fn mode from the last Update, sent with click events and read by the hover check; it
        /// starts at the enum's default value.
        /// </summary>
        private FnMode currentFnMode;
        private int currentNormalUsageId;
        private int currentKeyNumber;
    }
}
