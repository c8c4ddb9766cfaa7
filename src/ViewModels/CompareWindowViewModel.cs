/*
 * Gives the compare window one command. That command writes a debug log line and then asks the
 * message window generator to show help. The constructor stores the event aggregator, keyboard
 * library, message window generator, logger and screen manager before it builds the command.
 */
using DravoTo.Models;
using Prism.Commands;
using Prism.Events;
using System.Windows;

namespace DravoTo.ViewModels
{
    internal class CompareWindowViewModel
    {
        public IEventAggregator eventAggregator;
        public KeyboardLibrary keyboardLibrary;
        MessageWindowGenerator messageWindowGenerator;
        ILogger logger;
        public ScreenManager screenManager;

        public CompareWindowViewModel(IEventAggregator eventAggregator, KeyboardLibrary keyboardLibrary
            , MessageWindowGenerator messageWindowGenerator, ILogger logger, ScreenManager screenManager)
        {
            this.eventAggregator = eventAggregator;
            this.keyboardLibrary = keyboardLibrary;
            this.messageWindowGenerator = messageWindowGenerator;
            this.logger = logger;
            this.screenManager = screenManager;

            // The class raises no change notice when the command property is set, so the command
            // must be built here, before any binding reads the property.
            this.SetCommands();
        }

        private void SetCommands()
        {
            this.ClickF1DelegateCommand = new DelegateCommand(this.ClickF1Command);
        }

        /// <summary>
        ///ヘルプ表示
        /// </summary>
        public DelegateCommand ClickF1DelegateCommand { get; private set; }
        void ClickF1Command()
        {
            this.logger.Debug("Click F1");
            this.messageWindowGenerator.ShowHelp();
        }
    }
}
