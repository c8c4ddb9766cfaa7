/*
 * Builds the main window's view model, whose constructor runs setup in a fixed order: store the
 * services, create the commands, put StartPage in the main region, load the app settings, apply
 * the log level, then fill the key cache. Ctrl+Z is only relayed as an event for other view
 * models, while F1 opens help directly. HandleUnhandledException logs a failure, shows one of
 * three messages and then asks for the main window to close.
 */
using DravoTo.Events;
using DravoTo.Models;
using DravoTo.Models.Definitions;
using DravoTo.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using Unity;

namespace DravoTo.ViewModels
{
    public class MainWindowViewModel
    {
        public ILogger logger = null;
        public IEventAggregator eventAggregator = null;
        public IMessageWindowGenerator messageWindowGenerator = null;
        public ScreenManager screenManager = null;
        AppConfigData appConfigData = null;
        IUnityContainer container = null;

        public MainWindowViewModel(ILogger logger, IRegionManager regionManager, IEventAggregator eventAggregator, ResourceManager resourceManager, IMessageWindowGenerator messageWindowGenerator, IUnityContainer container, AppConfigData appConfigData, ScreenManager screenManager)
        {
            this.logger = logger;
            this.eventAggregator = eventAggregator;
            this.messageWindowGenerator = messageWindowGenerator;
            this.container = container;
            this.appConfigData = appConfigData;
            this.screenManager = screenManager;

            SetCommands();

            // 開始ページ登録
            regionManager.RegisterViewWithRegion("MainRegion", typeof(StartPage));

            // アプリの設定ファイルをロード
            FileManager fileManager = container.Resolve<FileManager>();
            // SetLogLevel below reads appConfigData.logLevel only after this load has run; moving
            // it earlier would apply whatever level the object held before loading.
            fileManager.LoadAppConfig();

            // ログレベルを設定
            logger.SetLogLevel(appConfigData.logLevel);

            // 定義ファイルからキーアイテムを生成
            resourceManager.PrepareKeyCache();
        }

        private void SetCommands()
        {
            ClickControlZDelegateCommand = new DelegateCommand(ClickControlZCommand);
            ClickF1DelegateCommand = new DelegateCommand(ClickF1Command);
        }
        public DelegateCommand ClickControlZDelegateCommand { get; private set; }
        public DelegateCommand ClickF1DelegateCommand { get; private set; }

        void ClickControlZCommand()
        {
            logger.Debug("Click Control + Z");
            // The event carries no payload, so any undo work is left to whichever views subscribe
            // to it.
            eventAggregator.GetEvent<ClickControlZEvent>().Publish();
        }
        void ClickF1Command()
        {
            logger.Debug("Click F1");
            messageWindowGenerator.ShowHelp();
        }
        public void HandleUnhandledException(Exception exception)
        {
            logger.ErrorByException(exception);

            // The is checks match derived types and run in order, so an
            // InsufficientMemoryException, which derives from OutOfMemoryException, also gets
            // message 9011; any type matching neither check gets 9012.
            if (exception is OutOfMemoryException)
            {
                messageWindowGenerator.ShowMessage9011();
            }
            else if (exception is EnvironmentBrokenException)
            {
                messageWindowGenerator.ShowMessage9015();
            }
            else
            {
                messageWindowGenerator.ShowMessage9012();
            }

            // Reached after whichever branch ran, so every handled exception ends with a close
            // request.
            eventAggregator.GetEvent<CloseMainWindowEvent>().Publish();
        }
    }
}
