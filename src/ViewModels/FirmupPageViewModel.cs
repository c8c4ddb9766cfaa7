/*
 * Backs a firmware update page: the user picks a firmware file, the page shows the installed
 * version beside the file's version, and a confirmed write hands both to KeyboardDriver.Firmup. A
 * file loaded by LoadFirmdata or passed as the FirmDataPath navigation parameter is kept in
 * currentFirmData. UpdatePage then works out every visibility flag and whether writing is allowed.
 * After a successful write, Reloaded reads the keyboard again and copies the result into the
 * injected KeyboardData, which is changed in place rather than replaced. Event subscriptions are
 * added in OnNavigatedTo and removed in OnNavigatedFrom.
 */
using DravoTo.Events;
using DravoTo.Events.Click;
using DravoTo.Events.EditMenu;
using DravoTo.Models;
using DravoTo.Models.Definitions;
using DravoTo.Properties;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;


namespace DravoTo.ViewModels
{
  /// <summary>
  /// With KeepAlive false, Prism removes the view from the region when the user navigates away.
  /// Together with IsNavigationTarget returning false, each visit builds a new view model, so the
  /// constructor's UpdatePage starts from a clean state.
  /// </summary>
  [RegionMemberLifetime(KeepAlive = false)]
  class FirmupPageViewModel : BindableBase, INavigationAware
  {
    private readonly ILogger logger;
    private readonly IRegionManager regionManager;
    private readonly IEventAggregator eventAggregator;
    /// <summary>
    /// Shared keyboard state that this class writes into: Reloaded copies fresh data over it, and
    /// WriteToSYROVO sets FirmVersion and RunningFirmware on it.
    /// </summary>
    private readonly KeyboardData keyboardData;
    private readonly KeyboardDriver keyboardDriver;
    private readonly IMessageWindowGenerator messageWindowGenerator;
    private readonly FileManager fileManager;
    private readonly KeyboardLibrary keyboardLibrary;
    private readonly AppConfigData appConfigData;
    private readonly UpdateChecker updateChecker;
    private readonly PropertyData propertyData;
    private string firmDataPath = "";
    /// <summary>
    /// Null means no firmware file is chosen; UpdatePage branches on this, and it is cleared after
    /// a successful write.
    /// </summary>
    private FirmData currentFirmData;
    private Visibility nextVersionVisibility = Visibility.Hidden;
    /// <summary>
    /// Typed as object but read back with "as string", so a value that is not a string reaches
    /// CompareFirmVersion as null.
    /// </summary>
    private object prevVersion = "";
    private object nextVersion = "";

    /// <summary>
    /// A public field rather than a property. It is written by UpdateVirtualFnTabEventListener and
    /// read by ChangeFnkeySelectionCommand to decide whether a virtual Fn click is needed.
    /// </summary>
    public FnMode CurrentKeyboardFnmode;
    private int selectedFnKeyNo;
    private bool writeButtonIsEnabled;
    /// <summary>
    /// Starts true, and UpdatePage only ever sets it to false, so once disabled it stays disabled
    /// for this instance.
    /// </summary>
    private bool isGoToBackPageEnabled = true;
    private Visibility versionCautionLabelVisibility = Visibility.Hidden;
    private Visibility prevVersionVisibility = Visibility.Collapsed;
    private Visibility prevVersionBootVisibility = Visibility.Hidden;

    public FirmupPageViewModel(
      ILogger logger,
      IRegionManager regionManager,
      IEventAggregator eventAggregator,
      KeyboardData keyboardData,
      KeyboardDriver keyboardDriver,
      IMessageWindowGenerator messageWindowGenerator,
      FileManager fileManager,
      KeyboardLibrary keyboardLibrary,
      AppConfigData appConfigData,
      PropertyData propertyData,
      UpdateChecker updateChecker
                               )
    {
      this.logger = logger;
      this.regionManager = regionManager;
      this.eventAggregator = eventAggregator;
      this.keyboardData = keyboardData;
      this.keyboardDriver = keyboardDriver;
      this.messageWindowGenerator = messageWindowGenerator;
      this.fileManager = fileManager;
      this.keyboardLibrary = keyboardLibrary;
      this.appConfigData = appConfigData;
      this.propertyData = propertyData;
      this.updateChecker = updateChecker;

      this.SetCommands();

      this.UpdatePage();
    }

    private void UpdatePage()
    {
      // If RunningFirmware is neither state, both visibilities keep their previous values
      // (initially Collapsed and Hidden).
      if (this.keyboardData.RunningFirmware == RunningFirmwareState.AppFirmware)
      {
        this.PrevVersionVisibility = Visibility.Visible;
        this.PrevVersionBootVisibility = Visibility.Hidden;
      }
      else if (this.keyboardData.RunningFirmware == RunningFirmwareState.BootFirmware)
      {
        this.PrevVersionVisibility = Visibility.Collapsed;
        this.PrevVersionBootVisibility = Visibility.Visible;
      }

      // With no file chosen, only the installed version is shown and writing is disabled.
      if (this.currentFirmData == null)
      {
        this.NextVersionVisibility = Visibility.Hidden;
        this.PrevVersion = this.keyboardData.FirmVersion;
        this.FirmDataPath = "";
        this.WriteButtonIsEnabled = false;
        this.VersionCautionLabelVisibility = Visibility.Hidden;
      }
      else
      {
        this.NextVersionVisibility = Visibility.Visible;
        this.PrevVersion = this.keyboardData.FirmVersion;
        this.NextVersion = this.currentFirmData.FirmVersion;
        this.FirmDataPath = this.currentFirmData.FilePath;
        this.VersionCautionLabelVisibility = Visibility.Hidden;
        this.WriteButtonIsEnabled = true;


        // The caution label appears only while application firmware is running. It shows when
        // CompareFirmVersion of installed against file version returns zero or more. In boot
        // firmware no comparison is made, so any file can be written. If the app config turns on
        // version checking, the same case also disables the write button.
        if ((this.keyboardData.RunningFirmware == RunningFirmwareState.AppFirmware) &&
            (ToolUtility.CompareFirmVersion(this.PrevVersion as string, this.NextVersion as string) >= 0))
        {
          this.VersionCautionLabelVisibility = Visibility.Visible;
          if (appConfigData.isCheckingFirmVersion)
          {
            this.WriteButtonIsEnabled = false;
          }
        }
      }

        // For keyboard types whose keymap cannot be changed, the way back to the start page is
        // closed.
        if (!this.keyboardLibrary.IsKeymapChangeableFor(this.keyboardData.TypeNumber))
        {
            this.IsGoToBackPageEnabled = false;
        }
    }

        /// <summary>
        /// Refreshes the virtual keyboard from the shared KeyboardData and keeps it non-interactive
        /// on this page. It also asks the library for the default keymap for the current type, DIP
        /// switch and firmware version, then republishes the sleep setting.
        /// </summary>
        private void UpdateKeyboard()
    {
      this.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(this.keyboardData, this.keyboardData.Keymap, this.propertyData));
      this.eventAggregator.GetEvent<ChangeVirtualKeyboardInteractiveEvent>().Publish(new ChangeVirtualKeyboardInteractiveEventEntity(false));
      this.keyboardLibrary.GetDefaultKeymapData(this.keyboardData.TypeNumber, this.keyboardData.DipSwitch, this.keyboardData.FirmVersion, true);
      this.eventAggregator.GetEvent<UpdateSleepControlEvent>().Publish(new UpdateSleepControlEventEntity(this.keyboardData.SleepSetting, "SleepControl"));
    }

    public int SelectedFnKeyNo
    {
      get { return this.selectedFnKeyNo; }
      set { this.SetProperty(ref this.selectedFnKeyNo, value); }
    }

    public string FirmDataPath
    {
      get { return this.firmDataPath; }
      set { this.SetProperty(ref this.firmDataPath, value); }
    }

    public Visibility NextVersionVisibility
    {
      get { return this.nextVersionVisibility; }
      set { this.SetProperty(ref this.nextVersionVisibility, value); }
    }

    public Object PrevVersion
    {
      get { return this.prevVersion; }
      set { this.SetProperty(ref this.prevVersion, value); }
    }

    public Object NextVersion
    {
      get { return this.nextVersion; }
      set { this.SetProperty(ref this.nextVersion, value); }
    }

    public bool WriteButtonIsEnabled
    {
      get { return this.writeButtonIsEnabled; }
      set { this.SetProperty(ref this.writeButtonIsEnabled, value); }
    }

    public bool IsGoToBackPageEnabled
    {
      get { return this.isGoToBackPageEnabled; }
      set
      {
        this.SetProperty(ref this.isGoToBackPageEnabled, value);
      }
    }

        public Visibility VersionCautionLabelVisibility
    {
      get { return this.versionCautionLabelVisibility; }
      set { this.SetProperty(ref this.versionCautionLabelVisibility, value); }
    }

    public Visibility PrevVersionVisibility
    {
      get { return this.prevVersionVisibility; }
      set { this.SetProperty(ref this.prevVersionVisibility, value); }
    }

    public Visibility PrevVersionBootVisibility
    {
      get { return this.prevVersionBootVisibility; }
      set { this.SetProperty(ref this.prevVersionBootVisibility, value); }
    }

    private void SetCommands()
    {
      // Each DelegateCommand is built without a canExecute delegate, so the commands themselves
      // never report being unavailable.
      this.GoToBackPageCommand = new DelegateCommand(this.GoToBackPage);
      this.LoadFirmdataCommand = new DelegateCommand(this.LoadFirmdata);
      this.WriteToSYROVOCommand = new DelegateCommand(this.WriteToSYROVO);
      this.ChangeFnkeySelectionDelegateCommand = new DelegateCommand(this.ChangeFnkeySelectionCommand);
    }

    public DelegateCommand GoToBackPageCommand
    {
      private set; get;
    }
    public DelegateCommand LoadFirmdataCommand
    {
      private set; get;
    }
    public DelegateCommand WriteToSYROVOCommand
    {
      private set; get;
    }
    public DelegateCommand ChangeFnkeySelectionDelegateCommand
    {
      private set; get;
    }

    private void GoToBackPage()
    {
      this.logger.Debug("Go to Start Page");
      // Navigates the MainRegion; because of KeepAlive false this instance is then dropped, and
      // OnNavigatedFrom unsubscribes its handlers.
      this.regionManager.RequestNavigate("MainRegion", "StartPage");
    }

    /// <summary>
    /// The driver query runs on a worker thread so the UI stays responsive while the keyboard is
    /// read. A null result means no keyboard answered. Otherwise the given firmware version
    /// replaces the reported one before everything is copied into the shared KeyboardData.
    /// </summary>
    public async Task<bool> Reloaded(string firmVersion)
    {
      KeyboardData result = null;
        await Task.Run(() => { return result = this.keyboardDriver.GetAllKeyboardInformation();});
      if (result == null)
      {
        this.logger.Error("Can't load any keyboard.");
        return false;
      }

      result.FirmVersion = firmVersion;
      result.CopyTo(this.keyboardData);
      return true;
    }

    private void ShowFirmUpPage()
    {
      // Brings a minimized application window back to normal after the long write; SingleOrDefault
      // yields null when none is minimized, and nothing changes.
      var window = Application.Current.Windows.OfType<Window>()
              .SingleOrDefault(w => w.WindowState == WindowState.Minimized);
      if (window != null)
        window.WindowState = WindowState.Normal;
    }

    private void LoadFirmdata()
    {
      string filePath = this.messageWindowGenerator.ShowOpenFileDialog(Resources.FirmupPage_FileDialog_Filter);
      // An empty path means the dialog was cancelled, and the file already chosen, if any, is
      // kept.
      if (filePath == "")
      {
        return;
      }

      // The path is made absolute before its length is checked, so a short relative path is still
      // measured at its full length.
      filePath = Path.GetFullPath(filePath);
      if (!filePath.IsValidLength(ConstDefinition.MaxLength_FilePath))
      {
        this.logger.Error(String.Format("Filesize is too long. The length is {0}", filePath.LengthInTextElements()));
        this.messageWindowGenerator.ShowMessage9018();
        return;
      }

      // Each failure logs the path, shows a message and returns before UpdatePage, so
      // currentFirmData and the page keep their previous state. Format and keyboard-mismatch
      // errors share message 9014; I/O errors get 9004.
      try
      {
        this.currentFirmData = this.fileManager.LoadFirmware(filePath);
      }
      catch (FormatException ex)
      {
          this.logger.Error(String.Format("Filepath : {0} , Length : {1}", filePath, filePath.LengthInTextElements()));
          this.logger.ErrorByException(ex);
          this.messageWindowGenerator.ShowMessage9014();
        return;
      }
      catch (MismatchKeyboardException ex)
      {
        this.logger.Error(String.Format("Filepath : {0} , Length : {1}", filePath, filePath.LengthInTextElements()));
        this.logger.ErrorByException(ex);
        this.messageWindowGenerator.ShowMessage9014();
        return;
      }
      catch (IOException ex)
      {
        this.logger.Error(String.Format("Filepath : {0} , Length : {1}", filePath, filePath.LengthInTextElements()));
        this.logger.ErrorByException(ex);
        this.messageWindowGenerator.ShowMessage9004();
        return;
      }

      this.UpdatePage();
    }

    private async void WriteToSYROVO()
    {
      // RightOrClose from the confirmation window means the user declined, so nothing is written.
      if (this.messageWindowGenerator.ShowMessage1002() == MessageWindowResult.RightOrClose)
      {
        return;
      }

      // Starts the processing overlay. Every return path below publishes StopProcessingEvent, so
      // any new exit must do so too.
      this.eventAggregator.GetEvent<StartProcessingEvent>().Publish(new StartProcessingEventEntity(Resources.FirmupPage_WritingSYROVO_DetailUpLabel, Resources.FirmupPage_WritingSYROVO_DetailBottomLabel));

      var writeToSYROVOResult = await this.keyboardDriver.Firmup(this.currentFirmData, this.keyboardData);

      // On a failed write the keyboard is treated as left in boot firmware, and currentFirmData is
      // kept so the same file can be written again. A mode mismatch gets its own message; any
      // other failure shows 9009.
      if (writeToSYROVOResult != WriteToSYROVOResult.Success)
      {
        this.ShowFirmUpPage();
        if (writeToSYROVOResult == WriteToSYROVOResult.ModeMismatchError)
        {
          this.messageWindowGenerator.ShowMessage9020();
        }
        else
        {
          this.messageWindowGenerator.ShowMessage9009();
        }
        this.keyboardData.RunningFirmware = RunningFirmwareState.BootFirmware;
        this.UpdateKeyboard();
        this.eventAggregator.GetEvent<StopProcessingEvent>().Publish();
        return;
      }

      // The pre-update version has to be captured before Reloaded overwrites it, because the left
      // Fn check below compares against the old firmware.
      var oldVersion = this.keyboardData.FirmVersion;
      // If the keyboard cannot be read after a successful write, it is likewise marked as in boot
      // firmware and the generic failure message is shown.
      if (!(await this.Reloaded(this.currentFirmData.FirmVersion)))
      {
        this.keyboardData.RunningFirmware = RunningFirmwareState.BootFirmware;
        this.ShowFirmUpPage();
        this.messageWindowGenerator.ShowMessage9009();
        this.UpdateKeyboard();
        this.eventAggregator.GetEvent<StopProcessingEvent>().Publish();
        return;
      }

      this.ShowFirmUpPage();
      this.eventAggregator.GetEvent<StopProcessingEvent>().Publish();
      this.messageWindowGenerator.ShowMessage1004();
      // Marks the keyboard as running the new application firmware and clears the chosen file, so
      // the UpdatePage call below shows only the installed version and disables writing.
      this.keyboardData.FirmVersion = this.currentFirmData.FirmVersion;
      this.keyboardData.RunningFirmware = RunningFirmwareState.AppFirmware;
      this.currentFirmData = null;
          // The left Fn key code is changed only when the old firmware version needed the change
          // and the new version plus current keymap allow it. After the driver call, the virtual
          // keyboard is redrawn from the updated data.
          if (this.keyboardLibrary.IsNeedToChangeFirmForLeftFnKeyCode(
            keyboardData.TypeNumber,
            keyboardData.DipSwitch,
            oldVersion) &&
          this.keyboardLibrary.IsChangeableLeftFnKeyCode(
            keyboardData.TypeNumber,
            keyboardData.DipSwitch,
            keyboardData.FirmVersion,
            keyboardData.Keymap))
      {
        this.keyboardDriver.ChangeLeftFnKeyCode(this.keyboardData, this.keyboardData.TypeNumber, this.keyboardData.DipSwitch);
        this.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(this.keyboardData, this.keyboardData.Keymap, this.propertyData));
      }

      this.UpdateKeyboard();
      this.UpdatePage();

      // After the write, the update check runs again and its result is stored on PropertyData
      // before the help menu is told to refresh its button state.
      this.propertyData.IsNeedToUpdate = await this.updateChecker.CheckUpdateResult();
      this.eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Publish(new ChangeHelpMenuButtonEnabledEventEntity());
    }

    private void Subscribe()
    {
      // The close-button handler is marshalled to the UI thread, while the Fn tab handler below
      // runs on the publisher's thread.
      this.eventAggregator.GetEvent<ClickCloseButtonEvent>().Subscribe(this.ClickCloseButtonEventListener, ThreadOption.UIThread);
      // Besides subscribing, this pushes the current DIP switch and sleep settings and a help menu
      // refresh to their listeners on each arrival.
      this.eventAggregator.GetEvent<UpdateDipSwitchEvent>().Publish(new UpdateDipSwitchEventEntity(this.keyboardData.DipSwitch, "KeymapDipSwitch"));
      this.eventAggregator.GetEvent<UpdateSleepControlEvent>().Publish(new UpdateSleepControlEventEntity(this.keyboardData.SleepSetting, "SleepControl"));
      this.eventAggregator.GetEvent<UpdateVirtualFnTabEvent>().Subscribe(this.UpdateVirtualFnTabEventListener);
      this.eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Publish(new ChangeHelpMenuButtonEnabledEventEntity());
    }

    private void Unsubscribe()
    {
      // Removes only the two handlers added in Subscribe; the events Subscribe publishes need no
      // undoing.
      this.eventAggregator.GetEvent<ClickCloseButtonEvent>().Unsubscribe(this.ClickCloseButtonEventListener);
      this.eventAggregator.GetEvent<UpdateVirtualFnTabEvent>().Unsubscribe(this.UpdateVirtualFnTabEventListener);
    }

    private void ClickCloseButtonEventListener()
    {
      this.eventAggregator.GetEvent<CloseMainWindowEvent>().Publish();
    }

    private void UpdateVirtualFnTabEventListener(FnMode fnMode)
    {
      this.CurrentKeyboardFnmode = fnMode;
      // Normal mode maps to selection 0; every other mode maps to 1.
      if (fnMode == FnMode.Normal)
      {
        this.SelectedFnKeyNo = 0;
      }
      else
      {
        this.SelectedFnKeyNo = 1;
      }
    }

    public void ChangeFnkeySelectionCommand()
    {
      // A click is published only when the selected tab disagrees with the current mode, for
      // example mode Normal with selection 1. If the mode is neither Normal nor WithFn, nothing is
      // published.
      if (((this.CurrentKeyboardFnmode == FnMode.Normal) && (this.SelectedFnKeyNo == 1))
        || ((this.CurrentKeyboardFnmode == FnMode.WithFn) && (this.SelectedFnKeyNo == 0)))
      {
        this.eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Publish();
      }
    }

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
      // Returning false makes Prism create a new instance rather than reuse this one for each
      // navigation here.
      return false;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
        this.Unsubscribe();
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        this.Subscribe();
      this.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(this.keyboardData, this.keyboardData.Keymap, this.propertyData));
      this.eventAggregator.GetEvent<ChangeVirtualKeyboardInteractiveEvent>().Publish(new ChangeVirtualKeyboardInteractiveEventEntity(false));
      // A missing parameter gives null; File.Exists returns false for null, so the page then shows
      // no file.
      var filePath = navigationContext.Parameters["FirmDataPath"] as string;
      if (File.Exists(filePath))
      {
        // UpdatePage overwrites this with the loaded file's path, or with an empty string if
        // loading failed.
        this.FirmDataPath = filePath;
        // As in LoadFirmdata, a bad file passed in by navigation is reported through a message
        // window, and UpdatePage then shows the installed version with no file chosen.
        try
        {
          this.currentFirmData = this.fileManager.LoadFirmware(filePath);
        }
        catch (Exception ex) when (ex is FormatException || ex is MismatchKeyboardException || ex is IOException)
        {
          this.logger.ErrorByException(ex);
          if (ex is IOException) this.messageWindowGenerator.ShowMessage9004(); else this.messageWindowGenerator.ShowMessage9014();
        }
        this.UpdatePage();
      }

    }

  }
}
