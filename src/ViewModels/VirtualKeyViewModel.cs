/*
 * Supports the virtual key view with one undo command that forwards to the keymap page's undo
 * command. The constructor keeps every injected service and data object as a public field, while
 * the only behaviour defined here is that forwarding.
 */
using DravoTo.Models;
using DravoTo.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace DravoTo.ViewModels
{
    class VirtualKeyViewModel : BindableBase
    {
        public ILogger logger = null;
        public IEventAggregator eventAggregator = null;
        public IMessageWindowGenerator messageWindowGenerator = null;
        public ResourceManager resourceManager = null;
        public ToolUtility toolUtility = null;
        public KeyboardData keyboardData = null;
        public KeyboardLibrary keyboardLibrary = null;
        public PropertyData propertyData = null;
        /// <summary>
        /// Undo acts on whichever KeymapPageViewModel instance was passed to the constructor.
        /// </summary>
        public KeymapPageViewModel keymapPageViewModel = null;

        public VirtualKeyViewModel(ILogger logger, IEventAggregator eventAggregator, ResourceManager resourceManager, ToolUtility toolUtility, KeyboardData keyboardData, KeyboardLibrary keyboardLibrary, PropertyData propertyData, IMessageWindowGenerator messageWindowGenerator, KeymapPageViewModel keymapPageViewModel)
        {
            this.logger = logger;
            this.eventAggregator = eventAggregator;
            this.messageWindowGenerator = messageWindowGenerator;
            this.resourceManager = resourceManager;
            this.toolUtility = toolUtility;
            this.keyboardData = keyboardData;
            this.keyboardLibrary = keyboardLibrary;
            this.propertyData = propertyData;
            this.keymapPageViewModel = keymapPageViewModel;

            SetCommands();
        }

        private void SetCommands()
        {
            // Built without a can-execute predicate, so Prism treats this command as always
            // executable.
            UndoDelegateCommand = new DelegateCommand(UndoCommand);
        }
        public DelegateCommand UndoDelegateCommand { get; private set; }
        void UndoCommand()
        {
            // Executing the page's command runs the same undo path as the keymap page's own undo
            // command.
            keymapPageViewModel.UndoDelegateCommand.Execute();
        }
    }
}
