/*
 * Drives the keymap editing page. The user picks a key on the virtual keyboard and a key on the
 * assign palette, in either order, and the chosen usage id, combined with any selected modifier
 * bits, is written into an in-memory copy of the keyboard's keymap. The page moves between the
 * Normal, ClickedVirtualKey and ClickedAssignKey states, and most changes are published through
 * the Prism event aggregator to the virtual keyboard, the assign palette and the menu views. Each
 * edit first pushes a snapshot onto an undo stack, and UpdateAfterKeymapChange then recomputes the
 * menu and write buttons by comparing the edit with keyboardData and with the library's default
 * keymap. OnNavigatedTo subscribes to events, works out the firmware-dependent features and calls
 * ResetKeymapPage, and OnNavigatedFrom unsubscribes. Config loading, rollback and
 * return-to-initial reuse RequestKeymap, while writing goes through KeyboardDriver and then resets
 * the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DravoTo.Models;
using DravoTo.Models.Definitions;
using DravoTo.Views;
using DravoTo.Events.Update;
using DravoTo.Events.KeymapPage;
using DravoTo.Events.Click;
using DravoTo.Events.EditMenu;
using DravoTo.Events;

using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Unity;
using System.Windows;

namespace DravoTo.ViewModels
{
    /// <summary>
    /// KeepAlive = false makes Prism remove the view from its region when the user navigates away.
    /// Together with IsNavigationTarget returning false, each visit gets a fresh instance, so all
    /// per-visit setup has to happen in OnNavigatedTo.
    /// </summary>
    [RegionMemberLifetime(KeepAlive = false)]
    public class KeymapPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// These are services passed in by the container. keyboardData is the reference that edits
        /// are compared against and that rollback restores from; rollback treats it as the
        /// keyboard's current contents.
        /// </summary>
        public ILogger logger;
        IRegionManager regionManager;
        IUnityContainer container;
        public ToolUtility toolUtility;
        public KeyboardData keyboardData;
        public IEventAggregator eventAggregator;
        public ResourceManager resourceManager;
        IMessageWindowGenerator messageWindowGenerator;
        FileManager fileManager;
        KeyboardDriver keyboardDriver;
        public KeyboardLibrary keyboardLibrary;
        public PropertyData propertyData;
        IIOManager ioManager;

        /// <summary>
        /// Only stores the dependencies and builds the commands. No events are subscribed here;
        /// that waits for OnNavigatedTo, so a constructed but not yet navigated instance reacts to
        /// nothing.
        /// </summary>
        public KeymapPageViewModel(ILogger logger, IRegionManager regionManager, KeyboardData keyboardData, IEventAggregator eventAggregator, IUnityContainer container, IMessageWindowGenerator messageWindowGenerator, KeyboardDriver keyboardDriver, ToolUtility toolUtility, ResourceManager resourceManager, FileManager fileManager, KeyboardLibrary keyboardLibrary, IIOManager ioManager, PropertyData propertyData)
        {
            this.logger = logger;
            this.regionManager = regionManager;
            this.container = container;
            this.toolUtility = toolUtility;
            this.keyboardData = keyboardData;
            this.eventAggregator = eventAggregator;
            this.resourceManager = resourceManager;
            this.messageWindowGenerator = messageWindowGenerator;
            this.fileManager = fileManager;
            this.keyboardDriver = keyboardDriver;
            this.keyboardLibrary = keyboardLibrary;
            this.ioManager = ioManager;
            this.propertyData = propertyData;
            // The commands must exist before the view binds to the DelegateCommand properties,
            // because those properties have private setters and are never reassigned.
            SetCommands();
        }

        /// <summary>
        /// Starts as SYROVO_Hybrid. It is overwritten by CheckIsNeedToWriteSleepSetting,
        /// CheckIsShortcutEnable and the return-to-initial handler, and ResetKeymapPage reads it to
        /// decide whether the sleep selector shows the device value.
        /// </summary>
        public KeyboardSeries currentKeyboardSeries = KeyboardSeries.SYROVO_Hybrid;
        bool isUndoButtonEnabled;
        /// <summary>
        /// The history methods are the only code here that set this flag. It is true while the undo
        /// stack holds at least one snapshot.
        /// </summary>
        public bool IsUndoButtonEnabled
        {
            get { return isUndoButtonEnabled; }
            set { SetProperty(ref isUndoButtonEnabled, value); }
        }
        bool writeButtonIsEnabled;
        /// <summary>
        /// Set only by UpdateWriteButton. It is true when the edited keymap or sleep setting
        /// differs from keyboardData.
        /// </summary>
        public bool WriteButtonIsEnabled
        {
            get { return writeButtonIsEnabled; }
            set { SetProperty(ref writeButtonIsEnabled, value); }
        }
        Visibility pleaseClickAssignKeyGridVisibility = Visibility.Hidden;
        /// <summary>
        /// The two prompt grids are set only by UpdatePleaseClickGrid. At most one of them is
        /// visible at a time.
        /// </summary>
        public Visibility PleaseClickAssignKeyGridVisibility
        {
            get { return pleaseClickAssignKeyGridVisibility; }
            set { SetProperty(ref pleaseClickAssignKeyGridVisibility, value); }
        }
        Visibility pleaseClickVirtualKeyGridVisibility = Visibility.Hidden;
        public Visibility PleaseClickVirtualKeyGridVisibility
        {
            get { return pleaseClickVirtualKeyGridVisibility; }
            set { SetProperty(ref pleaseClickVirtualKeyGridVisibility, value); }
        }

        int selectedFnKeyNo;
        /// <summary>
        /// Tab index of the virtual keyboard's fn selector: 0 for FnMode.Normal and 1 for WithFn.
        /// UpdateVirtualFnTabEventListener keeps it in step with fnModeForVirtualKey.
        /// </summary>
        public int SelectedFnKeyNo
        {
            get { return selectedFnKeyNo; }
            set { SetProperty(ref selectedFnKeyNo, value); }
        }
        int selectedTemplateNo;
        /// <summary>
        /// Template number 2 is the one for which RequestKeymap rejects an assignment with no
        /// modifier and for which shortcut tips are shown in NormalKeyContent.
        /// </summary>
        public int SelectedTemplateNo
        {
            get { return selectedTemplateNo; }
            set { SetProperty(ref selectedTemplateNo, value); }
        }
        /// <summary>
        /// Six labels. The list index equals the SleepSetting enum value minus one, so index 0
        /// pairs with value 1 and index 5 with value 6.
        /// </summary>
        List<string> sleepSetting = new List<string>
        {
            Properties.Resources.SleepControl_10minutes,
            Properties.Resources.SleepControl_20minutes,
            Properties.Resources.SleepControl_30minutes,
            Properties.Resources.SleepControl_40minutes,
            Properties.Resources.SleepControl_50minutes,
            Properties.Resources.SleepControl_60minutes,
        };
        public List<string> SleepSetting
        {
            get { return sleepSetting; }
            set { SetProperty(ref sleepSetting, value); }
        }
        int selectedSleepTimeNo;
        /// <summary>
        /// Index into SleepSetting. ChangeSleepSettingCommand adds one to it to get the enum value,
        /// and ResetKeymapPage, RequestKeymap and Undo subtract one to set it back.
        /// </summary>
        public int SelectedSleepTimeNo
        {
            get { return selectedSleepTimeNo; }
            set { SetProperty(ref selectedSleepTimeNo, value); }
        }

        bool shiftIsSelected;
        /// <summary>
        /// Turning a modifier group on selects its left key by default. Turning it off clears both
        /// the left and the right flag, so no side flag survives once its group is off. Ctrl, GUI
        /// and Alt below follow the same pattern.
        /// </summary>
        public bool ShiftIsSelected
        {
            get { return shiftIsSelected; }
            set { if (value) { IsLeftShiftSelected = true; } else { IsLeftShiftSelected = false; IsRightShiftSelected = false; } SetProperty(ref shiftIsSelected, value); }
        }
        bool ctrlIsSelected;
        public bool CtrlIsSelected
        {
            get { return ctrlIsSelected; }
            set { if (value) { IsLeftCtrlSelected = true; } else { IsLeftCtrlSelected = false; IsRightCtrlSelected = false; } SetProperty(ref ctrlIsSelected, value); }
        }
        bool guiIsSelected;
        public bool GUIIsSelected
        {
            get { return guiIsSelected; }
            set { if (value) { IsLeftGUISelected = true; } else { IsLeftGUISelected = false; IsRightGUISelected = false; } SetProperty(ref guiIsSelected, value); }
        }
        bool altIsSelected;
        public bool AltIsSelected
        {
            get { return altIsSelected; }
            set { if (value) { IsLeftAltSelected = true; } else { IsLeftAltSelected = false; IsRightAltSelected = false; } SetProperty(ref altIsSelected, value); }
        }
        bool isLeftShiftSelected;
        /// <summary>
        /// The eight left and right flags are the only inputs to the modifier bits that
        /// RequestKeymap computes into TotalResult.
        /// </summary>
        public bool IsLeftShiftSelected
        {
            get { return isLeftShiftSelected; }
            set { SetProperty(ref isLeftShiftSelected, value); }
        }
        bool isLeftCtrlSelected;
        public bool IsLeftCtrlSelected
        {
            get { return isLeftCtrlSelected; }
            set { SetProperty(ref isLeftCtrlSelected, value); }
        }

        bool isLeftGUISelected;
        public bool IsLeftGUISelected
        {
            get { return isLeftGUISelected; }
            set { SetProperty(ref isLeftGUISelected, value); }
        }
        bool isLeftAltSelected;
        public bool IsLeftAltSelected
        {
            get { return isLeftAltSelected; }
            set { SetProperty(ref isLeftAltSelected, value); }
        }
        bool isRightShiftSelected;
        public bool IsRightShiftSelected
        {
            get { return isRightShiftSelected; }
            // Selecting the right key clears the left one, so the user picks one side per modifier
            // this way. Setting a left flag true does not clear the right one.
            set { if (value) { IsLeftShiftSelected = false; } SetProperty(ref isRightShiftSelected, value); }
        }
        bool isRightCtrlSelected;
        public bool IsRightCtrlSelected
        {
            get { return isRightCtrlSelected; }
            set { if (value) { IsLeftCtrlSelected = false; } SetProperty(ref isRightCtrlSelected, value); }
        }
        bool isRightGUISelected;
        public bool IsRightGUISelected
        {
            get { return isRightGUISelected; }
            set { if (value) { IsLeftGUISelected = false; } SetProperty(ref isRightGUISelected, value); }
        }
        bool isRightAltSelected;
        public bool IsRightAltSelected
        {
            get { return isRightAltSelected; }
            set { if (value) { IsLeftAltSelected = false; } SetProperty(ref isRightAltSelected, value); }
        }
        string normalKeyContent = "";
        /// <summary>
        /// Holds the shortcut tip for the clicked assign key when template 2 is active; otherwise
        /// it is empty. ChangeToNormalState and ResetShortCutState clear it.
        /// </summary>
        public string NormalKeyContent
        {
            get { return normalKeyContent; }
            set { SetProperty(ref normalKeyContent, value); }
        }
        int totalResult;
        /// <summary>
        /// The last modifier bitmask computed by RequestKeymap, copied into
        /// propertyData.TotalResult. ResetShortCutState sets both back to 0.
        /// </summary>
        public int TotalResult
        {
            get { return totalResult; }
            set { SetProperty(ref totalResult, value); }
        }
        int selectedAssignFnKeyNo;
        /// <summary>
        /// Tab index of the assign palette's fn selector: 0 for Normal and 1 for WithFn. It is
        /// synchronised by UpdateAssignFnTabEventListener.
        /// </summary>
        public int SelectedAssignFnKeyNo
        {
            get { return selectedAssignFnKeyNo; }
            set { SetProperty(ref selectedAssignFnKeyNo, value); }
        }
        Visibility rightFnChangedWarningVisibility = Visibility.Hidden;
        /// <summary>
        /// Set only by SetRightFnVisibility.
        /// </summary>
        public Visibility RightFnChangedWarningVisibility
        {
            get { return rightFnChangedWarningVisibility; }
            set { SetProperty(ref rightFnChangedWarningVisibility, value); }
        }

        bool isShortCutEnable;
        /// <summary>
        /// Computed by CheckIsShortcutEnable on each navigation and passed to
        /// KeyboardDriver.WriteAllKeymaps.
        /// </summary>
        public bool IsShortCutEnable
        {
            get { return isShortCutEnable; }
            set { SetProperty(ref isShortCutEnable, value); }
        }

        Visibility shortCutVisibility;
        /// <summary>
        /// Collapsed rather than Hidden when shortcuts are unavailable, so the shortcut controls
        /// take no layout space.
        /// </summary>
        public Visibility ShortCutVisibility
        {
            get { return shortCutVisibility; }
            set { SetProperty(ref shortCutVisibility, value); }
        }

        bool isSelectionChanged = true;
        /// <summary>
        /// Returned as the can-execute result of UpdateSleepControlDelegateCommand. Code that sets
        /// SelectedSleepTimeNo itself clears this flag around the assignment, so a selection change
        /// caused by code is not treated as a user edit that pushes history.
        /// </summary>
        public bool IsSelectionChanged
        {
            get { return isSelectionChanged; }
            set { SetProperty(ref isSelectionChanged, value); }
        }

        /// <summary>
        /// Only the ChangeTo... methods assign this field. It selects the branch taken by the
        /// virtual-key and assign-key listeners.
        /// </summary>
        public KeymapPageState currentKeymapPageState;

        /// <summary>
        /// Set by CheckIsNeedToWriteSleepSetting and passed to WriteAllKeymaps.
        /// </summary>
        bool IsNeedToWriteSleepSetting;

        /// <summary>
        /// Remembered from a virtual-key click so that a later assign-key click knows which key and
        /// layer to write.
        /// </summary>
        FnMode fnModeForVirtualKey;
        int keyNumberForVirtualKey;
        /// <summary>
        /// Remembered from an assign-key click so that a later virtual-key click knows which usage
        /// id to write.
        /// </summary>
        int usageIdForAssignKey;
        /// <summary>
        /// The layer (Normal or WithFn) that the assign palette shows. It is sent with every
        /// UpdateAssignKeyEvent.
        /// </summary>
        FnMode currentAssignKeyboardFnMode;

        /// <summary>
        /// The library default sleep setting for this keyboard, fetched in OnNavigatedTo.
        /// UpdateAfterKeymapChange and return-to-initial compare against it or apply it.
        /// </summary>
        SleepSetting DefaultSleepSetting;

        /// <summary>
        /// Cancels any pending selection. It clears the assign palette highlight by publishing a
        /// ClickAssignKeyEvent with a fresh entity, resets the virtual keyboard, broadcasts the new
        /// state and refreshes the palette.
        /// </summary>
        public void ChangeToNormalState()
        {
            NormalKeyContent = "";
            currentKeymapPageState = KeymapPageState.Normal;
            UpdatePleaseClickGrid(currentKeymapPageState);
            // This class's own ClickAssignKeyEventListener also receives this event while
            // subscribed. The state is already Normal at this point, and that listener ignores
            // entities with a negative UsageId.
            eventAggregator.GetEvent<ClickAssignKeyEvent>().Publish(new ClickAssignKeyEventEntity());
            eventAggregator.GetEvent<ResetVirtualKeyEvent>().Publish();
            eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Publish(new NotificateCurrentKeymapPageStateEventEntity(KeymapPageState.Normal));
            // Guards the publish. currentKeymapData can be replaced by Undo with a popped
            // snapshot.
            if (currentKeymapData != null)
            {
                eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentKeymapData.keymap, currentAssignKeyboardFnMode));
            }
        }

        /// <summary>
        /// Records which key and layer were clicked and prompts the user to pick an assign key
        /// next. Clicking another virtual key while in this state simply replaces the stored key.
        /// </summary>
        public void ChangeToClickedVirtualKeyState(int clickedKeyNumber, FnMode clickedFnMode)
        {
            currentKeymapPageState = KeymapPageState.ClickedVirtualKey;
            keyNumberForVirtualKey = clickedKeyNumber;
            fnModeForVirtualKey = clickedFnMode;
            UpdatePleaseClickGrid(currentKeymapPageState);
            eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Publish(new NotificateCurrentKeymapPageStateEventEntity(KeymapPageState.ClickedVirtualKey));
            if (currentKeymapData != null)
            {
                eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentKeymapData.keymap, currentAssignKeyboardFnMode));
            }
        }

        /// <summary>
        /// Records the usage id and prompts the user to click a virtual key next.
        /// </summary>
        public void ChangeToClickedAssignKeyState(int clickedUsageId)
        {
            currentKeymapPageState = KeymapPageState.ClickedAssignKey;
            usageIdForAssignKey = clickedUsageId;
            UpdatePleaseClickGrid(currentKeymapPageState);
            eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Publish(new NotificateCurrentKeymapPageStateEventEntity(KeymapPageState.ClickedAssignKey));
            if (currentKeymapData != null)
            {
                eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentKeymapData.keymap, currentAssignKeyboardFnMode));
            }
        }

        /// <summary>
        /// Shows the prompt for the side the user still has to click. ClickedAssignKey reveals the
        /// virtual-key prompt, ClickedVirtualKey reveals the assign-key prompt, and Normal hides
        /// both.
        /// </summary>
        void UpdatePleaseClickGrid(KeymapPageState keymapPageState)
        {
            switch (keymapPageState)
            {
                case KeymapPageState.Normal:
                    PleaseClickVirtualKeyGridVisibility = Visibility.Hidden;
                    PleaseClickAssignKeyGridVisibility = Visibility.Hidden;
                    break;
                case KeymapPageState.ClickedAssignKey:
                    PleaseClickVirtualKeyGridVisibility = Visibility.Visible;
                    PleaseClickAssignKeyGridVisibility = Visibility.Hidden;
                    break;
                case KeymapPageState.ClickedVirtualKey:
                    PleaseClickVirtualKeyGridVisibility = Visibility.Hidden;
                    PleaseClickAssignKeyGridVisibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writing is offered only when the edit differs from keyboardData, checking both the
        /// keymap and the sleep setting. Identical data gives a disabled button.
        /// </summary>
        void UpdateWriteButton()
        {
            if (ToolUtility.IsSameKeymap(keyboardData.Keymap, currentKeymapData.keymap) && currentKeymapData.SleepSetting == keyboardData.SleepSetting)
            {
                WriteButtonIsEnabled = false;
            }
            else
            {
                WriteButtonIsEnabled = true;
            }
        }

        /// <summary>
        /// Re-syncs the whole page to keyboardData. It is called on navigation and after a
        /// successful write, and it copies the device keymap into both the working copy and the
        /// backup that is saved before writing.
        /// </summary>
        void ResetKeymapPage()
        {
            // Reflect keymap and SleepSetting to keyboardData and yet unwritten Keymap.
            keyboardData.Keymap.CopyTo(currentKeymapData.keymap);
            currentKeymapData.SleepSetting = keyboardData.SleepSetting;

            // Reflect keymap and SleepSetting to Default Keymap and SleepSetting before writing
            keyboardData.Keymap.CopyTo(DefaultKeymapDataBeforeWrite.keymap);
            DefaultKeymapDataBeforeWrite.SleepSetting = keyboardData.SleepSetting;

            // These are the same conditions that CheckIsNeedToWriteSleepSetting applies.
            // currentKeyboardSeries must already be set by that method or by
            // CheckIsShortcutEnable, which OnNavigatedTo calls first.
            var oldFirmVersion = keyboardLibrary.GetOldFirmVersion(keyboardData.TypeNumber);
            // if old version of firmware, SYROVO-Hybrid(_Typw_S) does not have a function of sleep control settings.
            if (currentKeyboardSeries == KeyboardSeries.SYROVO_Hybrid || currentKeyboardSeries == KeyboardSeries.SYROVO_Hybrid_TypeS)
            {
                if (keyboardData.DipSwitch[5] == false
                    && 0 <= ToolUtility.CompareFirmVersion(keyboardData.FirmVersion, oldFirmVersion)
                    && keyboardData.RunningFirmware == RunningFirmwareState.AppFirmware)
                {
                    // The device value is shown only when the firmware supports sleep control. For
                    // example, SleepSetting value 3 gives index 2, the third list entry.
                    SelectedSleepTimeNo = (int)keyboardData.SleepSetting - 1;
                }
                else
                {
                    SelectedSleepTimeNo = 0; // 10minutes
                }
            }
            else
            {
                SelectedSleepTimeNo = 0; // 10minutes
            }

            // The page now matches the device, so there is nothing to undo. This also makes
            // IsChanged false, so leaving the page does not prompt.
            ClearHistory();
            eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, currentKeymapData.keymap, propertyData));
            eventAggregator.GetEvent<ChangeVirtualKeyboardInteractiveEvent>().Publish(new ChangeVirtualKeyboardInteractiveEventEntity(true));

            // ChangeToNormalState runs before UpdateAfterKeymapChange so that the button states
            // are computed with no pending selection and the history already empty.
            ChangeToNormalState();
            UpdateAfterKeymapChange();
            SetRightFnVisibility();
        }

        /// <summary>
        /// The warning shows only for a Japanese layout with DipSwitch[1] on, when the Normal entry
        /// at the right-Fn key number is anything other than usage id 1.
        /// </summary>
        void SetRightFnVisibility()
        {
            if (keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber) == KeyboardLayoutType.Japanese && keyboardData.DipSwitch[1] == true && currentKeymapData.keymap.Normal[ConstDefinition.KeyNumber_JapaneseLayout_RightFn] != 1)
            {
                RightFnChangedWarningVisibility = Visibility.Visible;
            }
            else
            {
                RightFnChangedWarningVisibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Called after every change to currentKeymapData. Rollback is enabled when the edit
        /// differs from keyboardData, and return-to-initial is enabled when it differs from the
        /// library default. Both flags stay false when there is no difference.
        /// </summary>
        void UpdateAfterKeymapChange()
        {
            var entity = new ChangeHelpMenuButtonEnabledEventEntity();

            if (ToolUtility.IsSameKeymap(currentKeymapData.keymap, keyboardData.Keymap) == false
                || currentKeymapData.SleepSetting != keyboardData.SleepSetting
                )
            {
                entity.IsRollbackButtonEnabled = true;
            }
            // The default keymap is rebuilt from the library on each call, using the current type
            // number, DIP switches and firmware version.
            if (ToolUtility.IsSameKeymap(currentKeymapData.keymap, keyboardLibrary.GetDefaultKeymapData(keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion, false)) == false
                || currentKeymapData.SleepSetting != DefaultSleepSetting
                )
            {
                entity.IsReturnToInitialLabelButtonEnabled = true;
            }

            eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Publish(entity);
            eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, currentKeymapData.keymap, propertyData));
            eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentKeymapData.keymap, currentAssignKeyboardFnMode));
            UpdateWriteButton();
        }

        /// <summary>
        /// Used when something other than a virtual-key click should cancel a half-finished
        /// assign-key selection, such as a template or fn-tab change.
        /// </summary>
        public void ChangeToNormalStateIfClickedAssignKeyState()
        {
            if (currentKeymapPageState == KeymapPageState.ClickedAssignKey)
            {
                ChangeToNormalState();
            }
        }

        /// <summary>
        /// Publishes only when the selected tab disagrees with currentAssignKeyboardFnMode. For
        /// example, mode Normal with tab 1 publishes and its listener flips the mode, while mode
        /// Normal with tab 0 does nothing, so a tab change caused by code does not flip the mode
        /// twice.
        /// </summary>
        public void ChangeAssignFnkeySelectionCommand()
        {
            if (currentAssignKeyboardFnMode == FnMode.Normal && SelectedAssignFnKeyNo == 1
                || currentAssignKeyboardFnMode == FnMode.WithFn && SelectedAssignFnKeyNo == 0)
            {
                eventAggregator.GetEvent<ClickAssignFnKeyEvent>().Publish();
            }
        }

        /// <summary>
        /// A user change of the sleep selector is an undoable edit. For example, index 3 stores
        /// (SleepSetting)4.
        /// </summary>
        public void ChangeSleepSettingCommand()
        {
            PushCurrentKeymapToHistory();
            currentKeymapData.SleepSetting = (SleepSetting)(SelectedSleepTimeNo + 1);
            UpdateAfterKeymapChange();
        }

        /// <summary>
        /// Read by the command when a UI element asks whether the command can run, so that sleep
        /// selections set by code are not taken as edits.
        /// </summary>
        private bool CanExecuteUpdateSleepControlDelegateCommand()
        {
            return IsSelectionChanged;
        }

        /// <summary>
        /// Clearing the group flags first also clears their side flags through the setters. The
        /// explicit assignments afterwards make every flag false whatever order the setters ran in.
        /// </summary>
        public void ResetShortCutState()
        {
            CtrlIsSelected = false;
            ShiftIsSelected = false;
            AltIsSelected = false;
            GUIIsSelected = false;
            TotalResult = 0;
            propertyData.TotalResult = 0;
            IsLeftShiftSelected = false;
            IsLeftCtrlSelected = false;
            IsLeftGUISelected = false;
            IsLeftAltSelected = false;
            IsRightShiftSelected = false;
            IsRightCtrlSelected = false;
            IsRightGUISelected = false;
            IsRightAltSelected = false;
            NormalKeyContent = "";
        }

        /// <summary>
        /// Reacts only when the keyboard has an English layout, so a change on the other layout's
        /// template selector has no effect.
        /// </summary>
        public void ChangeEnglishTemplateSelectionCommand()
        {
            if (keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber) == KeyboardLayoutType.English)
            {
                ChangeToNormalStateIfClickedAssignKeyState();
                ResetShortCutState();
            }
        }

        /// <summary>
        /// Mirror of the English handler for the Japanese layout.
        /// </summary>
        public void ChangeJapaneseTemplateSelectionCommand()
        {
            if (keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber) == KeyboardLayoutType.Japanese)
            {
                ChangeToNormalStateIfClickedAssignKeyState();
                ResetShortCutState();
            }
        }

        /// <summary>
        /// Returns true only when the file was written. An empty dialog result, an over-long path,
        /// a path directly on the system drive, or a write exception each return false after
        /// logging or showing a message.
        /// </summary>
        bool SaveToConfigFile(WriteToKeyboardData keymapData)
        {
            // dialog open                    
            string path = messageWindowGenerator.ShowSaveFileDialog(Properties.Resources.KeymapPage_FileDialog_Filter, ToolUtility.GetDefaultConfigFilename());
            if (path == "") { return false; }
            path = System.IO.Path.GetFullPath(path);
            // Length is checked on the full path from GetFullPath, not on the dialog string.
            if (path.IsValidLength(ConstDefinition.MaxLength_FilePath) == false)
            {
                logger.Error(string.Format("Filesize is too long. The length is {0}", path.LengthInTextElements()));
                messageWindowGenerator.ShowMessage9018();
                return false;
            }
            // Refuses to save into the root of the system drive.
            if (ToolUtility.IsPathDirectlyOnSystemDrive(path))
            {
                // ex) c:\ is not allowed
                logger.Error("Filepath is directly on the system drive. filepath is " + path);
                messageWindowGenerator.ShowMessage9017();
                return false;
            }

            // write file
            try
            {
                // Only CannotWriteException and CannotWriteByDiskFullException are caught here,
                // each with its own message. Any other exception from WriteKeymap leaves this
                // method.
                fileManager.WriteKeymap(keymapData, path);
            }
            catch (CannotWriteException e)
            {
                logger.Error(string.Format("Filepath : {0} , Length : {1}", path, path.LengthInTextElements()));
                logger.ErrorByException(e);
                messageWindowGenerator.ShowMessage9007();
                return false;
            }
            catch (CannotWriteByDiskFullException e)
            {
                logger.Error(string.Format("Filepath : {0} , Length : {1}", path, path.LengthInTextElements()));
                logger.ErrorByException(e);
                messageWindowGenerator.ShowMessage9008();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when a file was read and applied through RequestKeymap. That makes a
        /// successful load a single undoable step.
        /// </summary>
        bool LoadConfigFile()
        {
            // dialog open
            string path = messageWindowGenerator.ShowOpenFileDialog(Properties.Resources.KeymapPage_FileDialog_Filter);
            if (path == "") { return false; }
            // An IOException from GetFullPath is rethrown wrapped rather than shown in a dialog,
            // so it leaves this method and its caller.
            try
            {
                path = System.IO.Path.GetFullPath(path);
            }
            catch (System.IO.IOException e)
            {
                throw new System.IO.IOException("Can't get fullpath of file", e);
            }
            if (path.IsValidLength(ConstDefinition.MaxLength_FilePath) == false)
            {
                logger.Error(string.Format("Filesize is too long. The length is {0}", path.LengthInTextElements()));
                messageWindowGenerator.ShowMessage9018();
                return false;
            }


            // read keymap from file
            ConfigData configData;
            try
            {
                // LoadKeymap checks the file against keyboardData. The catch order matters: the
                // specific exceptions come before the general Exception, which catches everything
                // else and shows ShowMessage9004.
                configData = fileManager.LoadKeymap(path, keyboardData);
            }
            catch (MismatchKeyboardException e)
            {
                // A layout mismatch gets a message naming the file's layout. Any other mismatch
                // opens a modal CompareWindow showing the connected keyboard next to the file's
                // data.
                if (e.IsMismatchKeyboardLayout)
                {
                    // japanese keymap for english syrovo or otherwise english keymap for japanese syrovo
                    messageWindowGenerator.ShowMessage9005(e.configData.KeyboardLayout);
                }
                else
                {
                    // keymap for another keyboard
                    var compareWindow = container.Resolve<CompareWindow>();
                    // CompareWindow is resolved from the container each time, so each mismatch
                    // gets a new window.
                    compareWindow.SetDatas(keyboardData, e.configData);
                    compareWindow.ShowDialog();
                }
                logger.Error(string.Format("Filepath : {0} , Length : {1}", path, path.LengthInTextElements()));
                return false;
            }
            catch (NewerVersionException)
            {
                // keymap created by newer version
                logger.Error(string.Format("Filepath : {0} , Length : {1}", path, path.LengthInTextElements()));
                messageWindowGenerator.ShowMessage9006();
                return false;
            }
            catch (OldFirmVersionException)
            {
                logger.Error(string.Format("Filepath : {0} , Length : {1}", path, path.LengthInTextElements()));
                messageWindowGenerator.ShowMessage9022();
                return false;
            }
            catch (Exception e)
            {
                logger.Error(string.Format("Filepath : {0} , Length : {1}", path, path.LengthInTextElements()));
                logger.ErrorByException(e);
                messageWindowGenerator.ShowMessage9004();
                return false;
            }

            // ok
            RequestKeymap(configData.Keymap, configData.SleepSetting);
            return true;
        }

        /// <summary>
        /// True whenever the undo stack is non-empty, even if the user has edited the keymap back
        /// to its starting values.
        /// </summary>
        bool IsChanged
        {
            get
            {
                if (0 < history.Count) { return true; }
                return false;
            }
        }

        /// <summary>
        /// Snapshots taken before each edit. ClearHistory empties it on every page reset.
        /// </summary>
        Stack<WriteToKeyboardData> history = new Stack<WriteToKeyboardData>();

        /// <summary>
        /// The working, unwritten copy that the user edits. Undo replaces this reference with a
        /// popped snapshot.
        /// </summary>
        WriteToKeyboardData currentKeymapData = new WriteToKeyboardData(new KeymapData(), Models.SleepSetting.ThirtyMinutes);

        /// <summary>
        /// Refilled from keyboardData by each ResetKeymapPage. WriteToSYROVOCommand offers to save
        /// it to a file before writing.
        /// </summary>
        WriteToKeyboardData DefaultKeymapDataBeforeWrite = new WriteToKeyboardData(new KeymapData(), Models.SleepSetting.ThirtyMinutes);

        /// <summary>
        /// set currentKeymapData to history
        /// </summary>        
        void PushCurrentKeymapToHistory()
        {
            history.Push(new WriteToKeyboardData(currentKeymapData.keymap, currentKeymapData.SleepSetting));
            if (0 < history.Count)
            {
                IsUndoButtonEnabled = true;
            }
        }
        /// <summary>
        /// return history without changing currentKeymapData.
        /// if don't have a history, return currentKeymapData
        /// </summary>        
        WriteToKeyboardData PopKeymapFromHistory()
        {
            // On an empty stack the current data is returned unchanged, which makes a pop here
            // harmless.
            if (history.Count == 0) { return currentKeymapData; }

            WriteToKeyboardData data = history.Pop();
            // The undo button is disabled once the last snapshot has been taken off.
            if (history.Count == 0)
            {
                IsUndoButtonEnabled = false;
            }
            return data;
        }
        /// <summary>
        /// Also disables the undo button, so a cleared stack never leaves it enabled.
        /// </summary>
        void ClearHistory()
        {
            history.Clear();
            IsUndoButtonEnabled = false;
        }

        /// <summary>
        /// set keymap based on clicked keymap
        /// </summary>
        /// <param name="keyNumber">virtual key number</param>
        /// <param name="fnMode">virtual key mode</param>
        /// <param name="usageId">usage id of the assigned key</param>
        public void RequestKeymap(int keyNumber, FnMode fnMode, int usageId)
        {
            // Modifier bits: left Ctrl 1, Shift 2, Alt 4, GUI 8, and the right keys 16, 32, 64 and
            // 128. For example, left Ctrl plus right Shift gives 1 + 32 = 33.
            TotalResult = Convert.ToInt32(IsLeftCtrlSelected)
                        + Convert.ToInt32(IsLeftShiftSelected) * 2
                        + Convert.ToInt32(IsLeftAltSelected) * 4
                        + Convert.ToInt32(IsLeftGUISelected) * 8
                        + Convert.ToInt32(IsRightCtrlSelected) * 16
                        + Convert.ToInt32(IsRightShiftSelected) * 32
                        + Convert.ToInt32(IsRightAltSelected) * 64
                        + Convert.ToInt32(IsRightGUISelected) * 128;
            propertyData.TotalResult = TotalResult;
            // With template 2 an assignment needs at least one modifier. Without one the user is
            // warned and the keymap is left untouched; only the views are refreshed.
            if (SelectedTemplateNo == 2 && TotalResult == 0)
            {
                messageWindowGenerator.ShowMessage9021();
                UpdateAfterKeymapChange();
                return;
            }


            // The snapshot is taken before any write. The branches that reject the input pop it
            // again, so a rejected click leaves no undo step.
            PushCurrentKeymapToHistory();
            if (fnMode == FnMode.Normal)
            {
                if (TotalResult != 0 && usageId < 256)
                {
                    // The modifier bits go above the low byte, which is why usageId must be below
                    // 256. For example, a mask of 33 with usage id 4 gives 33 * 256 + 4 = 8452.
                    currentKeymapData.keymap.Normal[keyNumber] = TotalResult * 256 + usageId;
                }
                else if (TotalResult == 0)
                {
                    // Putting fn1 or fn2 on the Normal layer clears the WithFn entry of that key
                    // to 0.
                    if (usageId == 1)
                    { //「fn1」のとき
                        currentKeymapData.keymap.WithFn[keyNumber] = 0;
                    }
                    else if (usageId == 2)
                    { //「fn2」のとき
                        currentKeymapData.keymap.WithFn[keyNumber] = 0;
                    }
                    currentKeymapData.keymap.Normal[keyNumber] = usageId;
                }
                else
                {
                    // A modifier combined with a usage id of 256 or more cannot be encoded, so the
                    // pushed snapshot is dropped and nothing is stored.
                    PopKeymapFromHistory();
                    UpdateAfterKeymapChange();
                }
            }
            else
            {
                if (TotalResult != 0 && usageId < 256)
                {
                    // Same encoding as the Normal layer, but with no fn1 or fn2 special case.
                    currentKeymapData.keymap.WithFn[keyNumber] = TotalResult * 256 + usageId;
                }
                else if (TotalResult == 0)
                {
                    currentKeymapData.keymap.WithFn[keyNumber] = usageId;
                }
                else
                {
                    PopKeymapFromHistory();
                    UpdateAfterKeymapChange();
                }
            }
            logger.Debug(string.Format("{0} -> {1}", keyNumber, usageId));


            if (fnMode == FnMode.Normal)
            {
                // Some usage ids on some keys require a fixed WithFn value. A result of 0 or more
                // is forced into the WithFn layer, and the notice is shown only when that changes
                // the stored value.
                var withFnKeyId = keyboardLibrary.GetWithFnKeyForSpecialKey(usageId, keyNumber, keyboardData.TypeNumber, keyboardData.DipSwitch);
                if (0 <= withFnKeyId)
                {
                    if (currentKeymapData.keymap.WithFn[keyNumber] != withFnKeyId)
                    {
                        //変更がないときはダイアログを表示しない
                        currentKeymapData.keymap.WithFn[keyNumber] = withFnKeyId;
                        messageWindowGenerator.ShowMessage1007();
                    }
                }
            }

            // Refreshes the buttons and views after the final state, including any forced WithFn
            // entry.
            UpdateAfterKeymapChange();
        }

        /// <summary>
        /// set keymap based on 'Keymap Data' and 'Sleep Setting'
        /// </summary>
        /// <param name="keymapData">keymap to apply</param>
        /// <param name="sleepSetting">sleep setting to apply</param>
        public void RequestKeymap(KeymapData keymapData, SleepSetting sleepSetting)
        {
            // Applies a whole keymap, from a file, rollback or defaults, as one undoable step.
            // CopyTo fills the existing working keymap rather than replacing it.
            PushCurrentKeymapToHistory();
            keymapData.CopyTo(currentKeymapData.keymap);

            // Clearing the flag keeps the sleep command's can-execute check false while the
            // selector is set by code.
            IsSelectionChanged = false;
            // NoPowerSaving leaves the current sleep setting as it is. Subtracting 1 from
            // NoPowerSaving would not give a valid list index.
            if (sleepSetting != Models.SleepSetting.NoPowerSaving)
            {
                currentKeymapData.SleepSetting = sleepSetting;
                SelectedSleepTimeNo = (int)currentKeymapData.SleepSetting - 1; // "-1" is needed because SelectedSleepTimeNo corresponds to list index
            }
            IsSelectionChanged = true;

            UpdateAfterKeymapChange();
            SetRightFnVisibility();
        }

        /// <summary>
        /// Restores the previous snapshot. It does nothing on an empty stack, which lets the Ctrl+Z
        /// handler call it freely.
        /// </summary>
        void Undo()
        {
            if (history.Count == 0) { return; }

            IsSelectionChanged = false;
            // Replaces the working object itself with the snapshot, rather than copying values
            // into it.
            currentKeymapData = PopKeymapFromHistory();
            // A NoPowerSaving snapshot leaves the selector where it is, since subtracting 1 from
            // it would not give a list index.
            if (currentKeymapData.SleepSetting != Models.SleepSetting.NoPowerSaving)
            {
                SelectedSleepTimeNo = (int)currentKeymapData.SleepSetting - 1; // "-1" is needed because SelectedSleepTimeNo corresponds to list index
            }
            IsSelectionChanged = true;

            UpdateAfterKeymapChange();
            SetRightFnVisibility();
        }

        /// <summary>
        /// Closing is allowed at once when nothing is undoable. Otherwise the dialog decides:
        /// RightOrClose keeps the page, and any other answer allows leaving, which discards the
        /// edits.
        /// </summary>
        bool CanCloseThisPage()
        {
            if (IsChanged == false) { return true; }
            // dialog open
            MessageWindowResult messageWindowResult = messageWindowGenerator.ShowMessage1003();
            if (messageWindowResult == MessageWindowResult.RightOrClose) { return false; }

            return true;
        }

        /// <summary>
        /// Only UpdateSleepControlDelegateCommand has a can-execute check. The other commands can
        /// always run.
        /// </summary>
        void SetCommands()
        {
            GoToBackPageDelegateCommand = new DelegateCommand(GoToBackPageCommand);
            UndoDelegateCommand = new DelegateCommand(UndoCommand);
            WriteToSYROVODelegateCommand = new DelegateCommand(WriteToSYROVOCommand);
            ChangeFnkeySelectionDelegateCommand = new DelegateCommand(ChangeFnkeySelectionCommand);
            ChangeAssignFnkeySelectionDelegateCommand = new DelegateCommand(ChangeAssignFnkeySelectionCommand);
            ChangeEnglishTemplateSelectionDelegateCommand = new DelegateCommand(ChangeEnglishTemplateSelectionCommand);
            ChangeJapaneseTemplateSelectionDelegateCommand = new DelegateCommand(ChangeJapaneseTemplateSelectionCommand);
            UpdateSleepControlDelegateCommand = new DelegateCommand(ChangeSleepSettingCommand, CanExecuteUpdateSleepControlDelegateCommand);
        }
        public DelegateCommand GoToBackPageDelegateCommand { get; private set; }
        public DelegateCommand UndoDelegateCommand { get; private set; }
        public DelegateCommand WriteToSYROVODelegateCommand { get; private set; }
        public DelegateCommand ChangeFnkeySelectionDelegateCommand { get; private set; }
        public DelegateCommand ChangeAssignFnkeySelectionDelegateCommand { get; private set; }
        public DelegateCommand ChangeEnglishTemplateSelectionDelegateCommand { get; private set; }
        public DelegateCommand ChangeJapaneseTemplateSelectionDelegateCommand { get; private set; }
        public DelegateCommand UpdateSleepControlDelegateCommand { get; private set; }

        /// <summary>
        /// The pending selection is cancelled before asking, so it is gone even if the user chooses
        /// to stay.
        /// </summary>
        void GoToBackPageCommand()
        {
            ChangeToNormalState();
            if (CanCloseThisPage() == false) { return; }
            // Navigating away triggers OnNavigatedFrom, which unsubscribes this instance.
            regionManager.RequestNavigate("MainRegion", nameof(StartPage));
        }

        /// <summary>
        /// Cancels any half-made selection first, so undo never applies a pending key choice
        /// afterwards.
        /// </summary>
        void UndoCommand()
        {
            ChangeToNormalState();
            Undo();
        }

        /// <summary>
        /// Publishes only when the virtual keyboard's tab disagrees with fnModeForVirtualKey. The
        /// event's listener here then cancels a pending virtual-key selection.
        /// </summary>
        public void ChangeFnkeySelectionCommand()
        {
            if ((fnModeForVirtualKey == FnMode.Normal && SelectedFnKeyNo == 1
                || fnModeForVirtualKey == FnMode.WithFn && SelectedFnKeyNo == 0))
            {
                eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Publish();
            }
        }

        /// <summary>
        /// Write sequence: cancel the selection, optionally warn about a missing fn key, confirm,
        /// optionally save a backup, show progress, write, then report and reset. Returning early
        /// at any dialog leaves the edit unwritten and the history intact.
        /// </summary>
        async void WriteToSYROVOCommand()
        {
            ChangeToNormalState();

            // Writing a keymap with no fn key in the Normal layer needs explicit consent.
            // RightOrClose aborts.
            if (CheckFnIsExistInNormal() == false)
            {
                // dialog open warning
                // If I don't have Fn, I can not change fn
                MessageWindowResult messageWindowResult = messageWindowGenerator.ShowMessage1010();
                if (messageWindowResult == MessageWindowResult.RightOrClose) { return; }
            }

            // dialog open
            var result = messageWindowGenerator.ShowMessage1001();
            // Left means save a backup first: the device keymap as of the last reset, not the
            // edit. Cancelling or failing that save aborts the write.
            if (result == MessageWindowResult.RightOrClose) { return; }
            else if (result == MessageWindowResult.Left)
            {
                if (SaveToConfigFile(DefaultKeymapDataBeforeWrite) == false)
                {
                    return;
                }
            }

            // The progress display is started before the await, and both exit paths below stop it.
            eventAggregator.GetEvent<StartProcessingEvent>().Publish(new StartProcessingEventEntity(Properties.Resources.KeymapPage_WritingSYROVO_DetailUpLabel, Properties.Resources.KeymapPage_WritingSYROVO_DetailBottomLabel));

            // IsNeedToWriteSleepSetting and IsShortCutEnable come from the checks made on
            // navigation, so the sleep and shortcut data are sent only when the firmware supports
            // them.
            var writeResult = await keyboardDriver.WriteAllKeymaps(currentKeymapData, keyboardData, IsNeedToWriteSleepSetting, IsShortCutEnable);

            // ModeMismatchError has its own message. Every other non-success result shares
            // ShowMessage9009, and the edit stays in place.
            if (writeResult != WriteToSYROVOResult.Success)
            {
                if (writeResult == WriteToSYROVOResult.ModeMismatchError)
                {
                    messageWindowGenerator.ShowMessage9020();
                }
                else
                {
                    messageWindowGenerator.ShowMessage9009();
                }
                eventAggregator.GetEvent<StopProcessingEvent>().Publish();
                return;
            }

            eventAggregator.GetEvent<StopProcessingEvent>().Publish();
            // dialog open
            messageWindowGenerator.ShowMessage1004();

            // After a successful write the page re-syncs from keyboardData and clears the undo
            // history.
            ResetKeymapPage();
        }

        /// <summary>
        /// Only Japanese layouts are checked: the result is true if any Normal entry is usage id 1
        /// or 2. Every other layout returns true without looking.
        /// </summary>
        bool CheckFnIsExistInNormal()
        {
            bool result = false;
            if (keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber) == KeyboardLayoutType.Japanese)
            {
                // There is a possibility of loseing fn by writing, so check a back up
                foreach (var usageId in currentKeymapData.keymap.Normal)
                {
                    if (usageId == 1 || usageId == 2)
                    {
                        result = true;
                        break;
                    }
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Sleep data is written only for the two Hybrid series, with DipSwitch[5] off, a firmware
        /// version comparing at least equal to the library's old version, and the application
        /// firmware running. In every other case the result is false.
        /// </summary>
        bool CheckIsNeedToWriteSleepSetting(KeyboardData keyboardData)
        {
            // Also refreshes currentKeyboardSeries for ResetKeymapPage and the other checks.
            currentKeyboardSeries = keyboardLibrary.GetKeyboardSeries(keyboardData.TypeNumber);

            var oldFirmVersion = keyboardLibrary.GetOldFirmVersion(keyboardData.TypeNumber);
            // if old version of firmware, SYROVO-Hybrid(_Typw_S) does not have a function of sleep control settings.
            if (currentKeyboardSeries == KeyboardSeries.SYROVO_Hybrid || currentKeyboardSeries == KeyboardSeries.SYROVO_Hybrid_TypeS)
            {
                if (keyboardData.DipSwitch[5] == false
                    && 0 <= ToolUtility.CompareFirmVersion(keyboardData.FirmVersion, oldFirmVersion)
                    && keyboardData.RunningFirmware == RunningFirmwareState.AppFirmware)
                {
                    IsNeedToWriteSleepSetting = true;
                }
                else
                {
                    IsNeedToWriteSleepSetting = false;
                }
            }
            else
            {
                IsNeedToWriteSleepSetting = false;
            }

            return IsNeedToWriteSleepSetting;
        }

        /// <summary>
        /// Shortcuts need a known series, a firmware version comparing at least equal to the
        /// library's old version, and the application firmware running. The visibility and the flag
        /// are always set together.
        /// </summary>
        public bool CheckIsShortcutEnable(KeyboardData keyboardData)
        {
            currentKeyboardSeries = keyboardLibrary.GetKeyboardSeries(keyboardData.TypeNumber);

            var oldFirmVersion = keyboardLibrary.GetOldFirmVersion(keyboardData.TypeNumber);

            if (currentKeyboardSeries != KeyboardSeries.Unknown 
                && 0 <= ToolUtility.CompareFirmVersion(keyboardData.FirmVersion, oldFirmVersion)
                && keyboardData.RunningFirmware == RunningFirmwareState.AppFirmware)
            {
                IsShortCutEnable = true;
                ShortCutVisibility = Visibility.Visible;
            }
            else
            {
                IsShortCutEnable = false;
                ShortCutVisibility = Visibility.Collapsed;
            }
            return IsShortCutEnable;
        }

        /// <summary>
        /// Hooks every page listener. It also publishes the current DIP switch and sleep values,
        /// each tagged with a target name, so the controls with those names show the device state.
        /// </summary>
        void Subscribe()
        {
            eventAggregator.GetEvent<ClickVirtualKeyEvent>().Subscribe(ClickVirtualKeyListener);
            eventAggregator.GetEvent<ClickAssignKeyEvent>().Subscribe(ClickAssignKeyEventListener);
            eventAggregator.GetEvent<ClickAssignFnKeyEvent>().Subscribe(ClickAssignFnKeyEventListener);
            eventAggregator.GetEvent<UpdateAssignFnTabEvent>().Subscribe(UpdateAssignFnTabEventListener);
            eventAggregator.GetEvent<ClickControlZEvent>().Subscribe(ClickControlZEventListener);
            eventAggregator.GetEvent<ClickCloseButtonEvent>().Subscribe(ClickCloseButtonEventListener);

            eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Subscribe(ClickVirtualFnKeyEventListener);
            eventAggregator.GetEvent<UpdateVirtualFnTabEvent>().Subscribe(UpdateVirtualFnTabEventListener);
            eventAggregator.GetEvent<ChangeKeymapPageStateEvent>().Subscribe(ChangeKeymapPageStateEventListener);
            // These publishes happen on each navigation and are not undone by Unsubscribe.
            eventAggregator.GetEvent<UpdateDipSwitchEvent>().Publish(new UpdateDipSwitchEventEntity(keyboardData.DipSwitch, "KeymapDipSwitch"));
            eventAggregator.GetEvent<UpdateSleepControlEvent>().Publish(new UpdateSleepControlEventEntity(keyboardData.SleepSetting, "SleepControl"));

            eventAggregator.GetEvent<ClickOpenConfigFileMenuEvent>().Subscribe(ClickOpenConfigFileMenuEventListener);
            eventAggregator.GetEvent<ClickSaveConfigFileMenuEvent>().Subscribe(ClickSaveConfigFileMenuEventListener);
            eventAggregator.GetEvent<ClickRollbackMenuEvent>().Subscribe(ClickRollbackMenuEventListener);
            eventAggregator.GetEvent<ClickReturnToInitialMenuEvent>().Subscribe(ClickReturnToInitialMenuEventListener);
        }
        /// <summary>
        /// Removes exactly the listeners that Subscribe adds, so a page navigated away from stops
        /// reacting to the shared events.
        /// </summary>
        void Unsubscribe()
        {
            eventAggregator.GetEvent<ClickVirtualKeyEvent>().Unsubscribe(ClickVirtualKeyListener);
            eventAggregator.GetEvent<ClickAssignKeyEvent>().Unsubscribe(ClickAssignKeyEventListener);
            eventAggregator.GetEvent<ClickAssignFnKeyEvent>().Unsubscribe(ClickAssignFnKeyEventListener);
            eventAggregator.GetEvent<UpdateAssignFnTabEvent>().Unsubscribe(UpdateAssignFnTabEventListener);
            eventAggregator.GetEvent<ClickControlZEvent>().Unsubscribe(ClickControlZEventListener);
            eventAggregator.GetEvent<ClickCloseButtonEvent>().Unsubscribe(ClickCloseButtonEventListener);

            eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Unsubscribe(ClickVirtualFnKeyEventListener);
            eventAggregator.GetEvent<UpdateVirtualFnTabEvent>().Unsubscribe(UpdateVirtualFnTabEventListener);
            eventAggregator.GetEvent<ChangeKeymapPageStateEvent>().Unsubscribe(ChangeKeymapPageStateEventListener);

            eventAggregator.GetEvent<ClickOpenConfigFileMenuEvent>().Unsubscribe(ClickOpenConfigFileMenuEventListener);
            eventAggregator.GetEvent<ClickSaveConfigFileMenuEvent>().Unsubscribe(ClickSaveConfigFileMenuEventListener);
            eventAggregator.GetEvent<ClickRollbackMenuEvent>().Unsubscribe(ClickRollbackMenuEventListener);
            eventAggregator.GetEvent<ClickReturnToInitialMenuEvent>().Unsubscribe(ClickReturnToInitialMenuEventListener);
        }
        /// <summary>
        /// A WithFn click is refused when the key's Normal entry is a special key, fn1 (1) or fn2
        /// (2). In that case the selection is cancelled and ShowMessage1008 is shown before the
        /// state machine runs.
        /// </summary>
        void ClickVirtualKeyListener(ClickVirtualKeyEventEntity entity)
        {
            var currentKeyUsageId = currentKeymapData.keymap.Normal[entity.KeyNumber];
            // The check reads the Normal layer at the clicked key, not the WithFn layer being
            // edited.
            if ((entity.fnMode == FnMode.WithFn) && (keyboardLibrary.IsSpecialKey(currentKeyUsageId, entity.KeyNumber, keyboardData.TypeNumber, keyboardData.DipSwitch)) == true)
            {
                ChangeToNormalState();
                // ダイアログ表示
                messageWindowGenerator.ShowMessage1008();
                return;
            }
            else if ((entity.fnMode == FnMode.WithFn) && (currentKeyUsageId == 2))
            {
                //withFnで「fn2」を入力しようとしたらエラーダイアログを表示、入力不可
                ChangeToNormalState();
                // ダイアログ表示
                messageWindowGenerator.ShowMessage1008();
                return;
            }
            else if ((entity.fnMode == FnMode.WithFn) && (currentKeyUsageId == 1))
            {
                //withFnで「fn1」を入力しようとしたらエラーダイアログを表示、入力不可
                ChangeToNormalState();
                // ダイアログ表示
                messageWindowGenerator.ShowMessage1008();
                return;
            }

            // Normal and ClickedVirtualKey both just select or reselect the key. ClickedAssignKey
            // completes the assignment with the usage id stored earlier.
            switch (currentKeymapPageState)
            {
                case KeymapPageState.Normal:
                case KeymapPageState.ClickedVirtualKey:
                    ChangeToClickedVirtualKeyState(entity.KeyNumber, entity.fnMode);
                    break;
                case KeymapPageState.ClickedAssignKey:
                    // After an assignment the modifiers are reset and the page goes back to
                    // Normal, ready for the next pair of clicks.
                    RequestKeymap(entity.KeyNumber, entity.fnMode, usageIdForAssignKey);
                    ResetShortCutState();
                    ChangeToNormalState();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A tab switch on the virtual keyboard invalidates a key already picked on the old layer.
        /// </summary>
        void ClickVirtualFnKeyEventListener()
        {
            if (currentKeymapPageState == KeymapPageState.ClickedVirtualKey)
            {
                ChangeToNormalState();
            }
        }

        /// <summary>
        /// Keeps the tab index and the stored layer in step. This prevents
        /// ChangeFnkeySelectionCommand from seeing a mismatch and firing again.
        /// </summary>
        void UpdateVirtualFnTabEventListener(FnMode fnMode)
        {
            fnModeForVirtualKey = fnMode;
            if (fnMode == FnMode.Normal)
            {
                SelectedFnKeyNo = 0;
            }
            else
            {
                SelectedFnKeyNo = 1;
            }
        }

        /// <summary>
        /// Mirror of ClickVirtualKeyListener for the palette. Negative usage ids are ignored, which
        /// covers the entity published by ChangeToNormalState if its UsageId is negative.
        /// </summary>
        void ClickAssignKeyEventListener(ClickAssignKeyEventEntity entity)
        {
            if (entity.UsageId < 0) { return; }

            switch (currentKeymapPageState)
            {
                case KeymapPageState.ClickedVirtualKey:
                    RequestKeymap(keyNumberForVirtualKey, fnModeForVirtualKey, entity.UsageId);
                    ResetShortCutState();
                    ChangeToNormalState();
                    break;
                case KeymapPageState.Normal:
                case KeymapPageState.ClickedAssignKey:
                    var layoutType = keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber);
                    // Shortcut tips come from the table for the keyboard's layout, and only when
                    // template 2 is active and the usage id has an entry. Otherwise the text is
                    // cleared.
                    if (layoutType == KeyboardLayoutType.English && ConstDefinition.EnglishShortCutKeyTip.ContainsKey(entity.UsageId) && SelectedTemplateNo == 2)
                    {
                        NormalKeyContent = ConstDefinition.EnglishShortCutKeyTip[entity.UsageId];
                    }
                    else if (layoutType == KeyboardLayoutType.Japanese && ConstDefinition.JapaneseShortCutKeyTip.ContainsKey(entity.UsageId) && SelectedTemplateNo == 2)
                    {
                        NormalKeyContent = ConstDefinition.JapaneseShortCutKeyTip[entity.UsageId];
                    }
                    else
                    {
                        NormalKeyContent = "";
                    }
                    ChangeToClickedAssignKeyState(entity.UsageId);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Flips the palette layer, tells the palette and its fn key about it, and drops any
        /// pending assign-key selection from the old layer.
        /// </summary>
        void ClickAssignFnKeyEventListener()
        {
            currentAssignKeyboardFnMode = ToolUtility.ReverseAssignFnMode(currentAssignKeyboardFnMode);
            eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentKeymapData.keymap, currentAssignKeyboardFnMode));
            eventAggregator.GetEvent<UpdateAssignFnKeyEvent>().Publish(currentAssignKeyboardFnMode);
            ChangeToNormalStateIfClickedAssignKeyState();
        }
        /// <summary>
        /// Keeps SelectedAssignFnKeyNo in step with the layer, so ChangeAssignFnkeySelectionCommand
        /// stays idle.
        /// </summary>
        void UpdateAssignFnTabEventListener(FnMode fnMode)
        {
            currentAssignKeyboardFnMode = fnMode;
            if (fnMode == FnMode.Normal)
            {
                SelectedAssignFnKeyNo = 0;
            }
            else
            {
                SelectedAssignFnKeyNo = 1;
            }
        }
        /// <summary>
        /// Only requests for Normal are acted on. Other states can be entered only through clicks.
        /// </summary>
        void ChangeKeymapPageStateEventListener(KeymapPageState state)
        {
            if(state == KeymapPageState.Normal)
            {
                ChangeToNormalState();
            }
        }

        /// <summary>
        /// Reuses the unsaved-changes prompt. The main window is closed only if the user allows it
        /// or there is nothing to undo.
        /// </summary>
        void ClickCloseButtonEventListener()
        {
            if (CanCloseThisPage() == true)
            {
                eventAggregator.GetEvent<CloseMainWindowEvent>().Publish();
            }
        }

        /// <summary>
        /// Ctrl+Z goes straight to Undo, without the ChangeToNormalState call that the undo button
        /// makes.
        /// </summary>
        void ClickControlZEventListener()
        {
            Undo();
        }

        /// <summary>
        /// The selection is cancelled before the dialog. After a successful load the views are
        /// refreshed again and a confirmation is shown; a failed load has already shown its own
        /// message.
        /// </summary>
        void ClickOpenConfigFileMenuEventListener()
        {
            ChangeToNormalState();
            if (LoadConfigFile() == true)
            {
                // RequestKeymap has already published these through UpdateAfterKeymapChange. The
                // success dialog follows them.
                eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, currentKeymapData.keymap, propertyData));
                eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentKeymapData.keymap, currentAssignKeyboardFnMode));
                // dialog open
                messageWindowGenerator.ShowMessage1005();
            }
        }
        /// <summary>
        /// Saves the working edit, not the device backup that the write flow saves.
        /// </summary>
        void ClickSaveConfigFileMenuEventListener()
        {
            ChangeToNormalState();
            if (SaveToConfigFile(currentKeymapData) == true)
            {
                // dialog open
                messageWindowGenerator.ShowMessage1006();
            }
        }
        /// <summary>
        /// Restores the keyboard's current keymap and sleep setting as one undoable step. The
        /// history is kept, so the rollback itself can be undone.
        /// </summary>
        void ClickRollbackMenuEventListener()
        {
            ChangeToNormalState();
            RequestKeymap(keyboardData.Keymap, keyboardData.SleepSetting);
        }

        /// <summary>
        /// Applies the library default keymap and DefaultSleepSetting as one undoable step. If the
        /// default sleep setting is NoPowerSaving, RequestKeymap leaves the current sleep setting
        /// as it is.
        /// </summary>
        void ClickReturnToInitialMenuEventListener()
        {
            ChangeToNormalState();
            // Refreshes currentKeyboardSeries from the type number before applying the defaults.
            currentKeyboardSeries = keyboardLibrary.GetKeyboardSeries(keyboardData.TypeNumber);
            RequestKeymap(keyboardLibrary.GetDefaultKeymapData(
                keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion, false),
                DefaultSleepSetting
                );
        }

        /// <summary>
        /// Returning false makes Prism create a new view model on each navigation instead of
        /// reusing this one.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        /// <summary>
        /// Unsubscribing here stops a discarded instance from handling events meant for its
        /// successor.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            logger.Info("Off");
            Unsubscribe();
        }

        /// <summary>
        /// The order matters: subscribe, then the two capability checks (which also set
        /// currentKeyboardSeries), then the default sleep setting, then the reset. ResetKeymapPage
        /// and UpdateAfterKeymapChange read all of these.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            logger.Info("On");
            Subscribe();
            // The return values are ignored. Only the fields these checks set are used.
            CheckIsNeedToWriteSleepSetting(keyboardData);
            CheckIsShortcutEnable(keyboardData);
            // Must run before ResetKeymapPage, because UpdateAfterKeymapChange compares the edit
            // against DefaultSleepSetting.
            DefaultSleepSetting = keyboardLibrary.GetDefaultSleepSetting(currentKeyboardSeries, keyboardData.DipSwitch[5], keyboardData.RunningFirmware, keyboardData.FirmVersion, keyboardData.TypeNumber);
            // Loads keyboardData into the working copy and the backup, clears the history and puts
            // the page in the Normal state.
            ResetKeymapPage();
        }
    }
}
