using DravoTo.Events;
using DravoTo.Events.EditMenu;
using DravoTo.Models;
using DravoTo.Properties;
using DravoTo.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace DravoTo.ViewModels
{
    /// <summary>
    /// Reads the keyboard when the start page is loaded, shows it and its special states, and
    /// offers the keymap and firmware pages. A new instance is created on each navigation.
    /// </summary>
    [RegionMemberLifetime(KeepAlive = false)]
    public class StartPageViewModel : BindableBase, INavigationAware
    {
        private readonly ILogger logger;
        private readonly IRegionManager regionManager;
        private readonly IEventAggregator eventAggregator;
        private readonly KeyboardData keyboardData;
        private readonly KeyboardDriver keyboardDriver;
        private readonly IMessageWindowGenerator messageWindowGenerator;
        private readonly FileManager fileManager;
        private readonly KeyboardLibrary keyboardLibrary;
        private readonly PropertyData propertyData;
        private readonly UpdateChecker updateChecker;

        /// <summary>
        /// 処理中のページの不透明度が変わったことを知らせる
        /// </summary>
        public event Action<double> OnOpacityChanged;

        public StartPageViewModel(ILogger logger, IRegionManager regionManager, IEventAggregator eventAggregator, KeyboardData keyboardData, KeyboardDriver keyboardDriver, IMessageWindowGenerator messageWindowGenerator, FileManager fileManager, KeyboardLibrary keyboardLibrary, PropertyData propertyData, UpdateChecker updateChecker)
        {
            this.logger = logger;
            this.regionManager = regionManager;
            this.eventAggregator = eventAggregator;
            this.keyboardData = keyboardData;
            this.keyboardDriver = keyboardDriver;
            this.messageWindowGenerator = messageWindowGenerator;
            this.fileManager = fileManager;
            this.keyboardLibrary = keyboardLibrary;
            this.propertyData = propertyData;
            this.updateChecker = updateChecker;

            this.SetCommands();
        }

        /// <summary>
        /// Stays false until a keyboard whose keymap can be changed has been read.
        /// </summary>
        private bool isKeymapButtonEnabled;
        public bool IsKeymapButtonEnabled
        {
            get { return this.isKeymapButtonEnabled; }
            set { this.SetProperty(ref this.isKeymapButtonEnabled, value); }
        }

        private Visibility rightFnChangedWarningVisibility = Visibility.Hidden;
        public Visibility RightFnChangedWarningVisibility
        {
            get { return this.rightFnChangedWarningVisibility; }
            set { this.SetProperty(ref this.rightFnChangedWarningVisibility, value); }
        }

        private void SetCommands()
        {
            this.GoToKeymapPageDelegateCommand = new DelegateCommand(this.GoToKeymapPageCommand);
            this.GoToFirmupPageDelegateCommand = new DelegateCommand(this.GoToFirmupPageCommand);
        }
        public DelegateCommand GoToKeymapPageDelegateCommand { get; private set; }
        public DelegateCommand GoToFirmupPageDelegateCommand { get; private set; }

        void GoToKeymapPageCommand()
        {
            this.logger.Debug("Go to Keymap Page");
            this.regionManager.RequestNavigate("MainRegion", nameof(KeymapPage));
        }

        void GoToFirmupPageCommand()
        {
            this.logger.Debug("Go to Firmup Page");
            this.regionManager.RequestNavigate("MainRegion", nameof(FirmupPage));
        }

        /// <summary>
        /// 主にデバイス関係処理
        /// </summary>
        public void Loaded()
        {
            // Subscribed on every load and removed in OnNavigatedFrom, so only the page on screen
            // answers the close button.
            this.eventAggregator.GetEvent<ClickCloseButtonEvent>().Subscribe(this.ClickCloseButtonEventListener, ThreadOption.UIThread);
            this.LoadKeyboard();
        }

        /// <summary>
        /// キーボードを読み込んで表示する
        /// </summary>
        private async void LoadKeyboard()
        {
            this.eventAggregator.GetEvent<StartProcessingEvent>().Publish(new StartProcessingEventEntity(Resources.StartPage_LoadingKeyboardLabel, ""));

            // The driver call runs off the UI thread so the processing page keeps spinning while
            // the keyboard is queried.
            KeyboardData result = null;
            await Task.Run(() => { result = this.keyboardDriver.GetAllKeyboardInformation(); });
            if (result == null)
            {
                this.logger.Error("Can't load any keyboard.");
                // The processing page stays up behind the message: the centre button tries again,
                // the right button or closing the message ends the program.
                if (this.messageWindowGenerator.ShowMessage9001() == MessageWindowResult.Center)
                {
                    this.LoadKeyboard();
                }
                else
                {
                    this.eventAggregator.GetEvent<CloseMainWindowEvent>().Publish();
                }
                return;
            }

            // The shared instance is updated in place, because the other pages hold the same
            // reference.
            result.CopyTo(this.keyboardData);

            this.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(this.keyboardData, this.keyboardData.Keymap, this.propertyData));
            this.eventAggregator.GetEvent<UpdateDipSwitchEvent>().Publish(new UpdateDipSwitchEventEntity(this.keyboardData.DipSwitch, "KeymapDipSwitch"));
            this.eventAggregator.GetEvent<UpdateSleepControlEvent>().Publish(new UpdateSleepControlEventEntity(this.keyboardData.SleepSetting, "SleepControl"));
            this.eventAggregator.GetEvent<ChangeVirtualKeyboardInteractiveEvent>().Publish(new ChangeVirtualKeyboardInteractiveEventEntity(false));

            // From now on the processing page only dims the start page instead of covering it.
            this.OnOpacityChanged?.Invoke(0.8);
            this.eventAggregator.GetEvent<StopProcessingEvent>().Publish();
            this.CheckUpdate();

            // ブートファームが動いている場合はファームアップページへ
            if (this.keyboardData.RunningFirmware == RunningFirmwareState.BootFirmware)
            {
                this.messageWindowGenerator.ShowMessage9002();
                // The built-in firmware file is handed to the firmware page, which loads it at once.
                var parameters = new NavigationParameters { { "FirmDataPath", this.fileManager.GetBuiltinFirmwarePath() } };
                this.regionManager.RequestNavigate("MainRegion", nameof(FirmupPage), parameters);
                return;
            }

            // 古いファームが動いている
            if (ToolUtility.CompareFirmVersion(this.keyboardData.FirmVersion, this.keyboardLibrary.GetOldFirmVersion(this.keyboardData.TypeNumber)) < 0)
            {
                this.messageWindowGenerator.ShowMessage9003();
            }

            // The type is checked before the DIP switches, so a keyboard failing both shows only
            // the type message.
            bool isKeymapChangeable = true;
            if (!this.keyboardLibrary.IsKeymapChangeableFor(this.keyboardData.TypeNumber))
            {
                this.messageWindowGenerator.ShowMessage1009();
                isKeymapChangeable = false;
            }
            else if (this.keyboardLibrary.GetKeyboardMode(this.keyboardData.TypeNumber, this.keyboardData.DipSwitch) == KeyboardMode.Secret_Mode)
            {
                // The driver reads no keymap in this mode.
                this.messageWindowGenerator.ShowMessage9019();
                isKeymapChangeable = false;
            }
            this.IsKeymapButtonEnabled = isKeymapChangeable;

            // Same rule as the keymap page: on the Japanese layout with DIP switch 2 on, key 4 of
            // the normal layer is expected to hold usage id 1.
            if (isKeymapChangeable
                && this.keyboardLibrary.GetKeyboardLayoutType(this.keyboardData.TypeNumber) == KeyboardLayoutType.Japanese
                && this.keyboardData.DipSwitch[1] == true
                && this.keyboardData.Keymap.Normal[ConstDefinition.KeyNumber_JapaneseLayout_RightFn] != 1)
            {
                this.RightFnChangedWarningVisibility = Visibility.Visible;
            }
            else
            {
                this.RightFnChangedWarningVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The firmware page's update check, for the help menu's update mark. It is not awaited and
        /// runs off the UI thread, so the page does not wait for the server.
        /// </summary>
        private async void CheckUpdate()
        {
            this.propertyData.IsNeedToUpdate = await Task.Run(() => this.updateChecker.CheckUpdateResult());
            this.eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Publish(new ChangeHelpMenuButtonEnabledEventEntity());
        }

        private void ClickCloseButtonEventListener()
        {
            this.eventAggregator.GetEvent<CloseMainWindowEvent>().Publish();
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            this.eventAggregator.GetEvent<ClickCloseButtonEvent>().Unsubscribe(this.ClickCloseButtonEventListener);
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }
    }
}
