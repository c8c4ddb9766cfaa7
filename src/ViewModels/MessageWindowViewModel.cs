/*
 * Backs a message window with a single command: F1 logs the key press and opens help through the
 * message window generator. The constructor also keeps the event aggregator and screen manager it
 * receives, exposing them as public fields.
 */
using DravoTo.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System.Diagnostics;

namespace DravoTo.ViewModels
{
    class MessageWindowViewModel
    {
        ILogger logger = null;
        public EventAggregator eventAggregator = null;
        MessageWindowGenerator messageWindowGenerator = null;
        public ScreenManager screenManager = null;

        public MessageWindowViewModel(ILogger logger, EventAggregator eventAggregator, MessageWindowGenerator messageWindowGenerator, ScreenManager screenManager)
        {
            this.logger = logger;
            this.eventAggregator = eventAggregator;
            this.messageWindowGenerator = messageWindowGenerator;
            this.screenManager = screenManager;

            SetCommands();
        }

        private void SetCommands()
        {
            ClickF1DelegateCommand = new DelegateCommand(ClickF1Command);
        }
        public DelegateCommand ClickF1DelegateCommand { get; private set; }
        void ClickF1Command()
        {
            // This mirrors the main window's F1 command, so help opens from either window.
            logger.Debug("Click F1");
            messageWindowGenerator.ShowHelp();
        }
    }
}
