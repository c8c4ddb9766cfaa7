/*
 * Keeps the injected logger, data, event, container and utility services for one view model. It
 * also owns a fresh KeymapData and a current Fn mode, which it toggles through
 * ToolUtility.ReverseFnMode.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System.Windows;
using DravoTo.Views;
using static DravoTo.Models.KeyboardData;
using DravoTo.Models;
using Unity;

namespace DravoTo.ViewModels
{
    internal class VirtualKeyboardViewModel : BindableBase 
    {
        public ILogger logger;
        public KeyboardData keyboardData;
        KeymapData currentKeymapData;
        public IUnityContainer unityContainer;
        public ResourceManager resourceManager;
        public KeyboardLibrary keyboardLibrary;
        /// <summary>
        /// Starts at FnMode's default value, since nothing assigns it in the constructor.
        /// </summary>
        FnMode currentFnMode;
        public ToolUtility toolUtility;
        public IEventAggregator eventAggregator;
        /// <summary>
        /// This property is get-only and created with the instance, so a binding to propertyData
        /// always sees the same object and picks up changes through that object's own properties.
        /// </summary>
        public PropertyData propertyData { 
            get; 
        } = new PropertyData();

        public VirtualKeyboardViewModel(ILogger logger,
			KeyboardData keyboardData, 
			IEventAggregator eventAggregator, 
			IUnityContainer unityContainer,
			ResourceManager resourceManager,
			ToolUtility toolUtility,
			KeyboardLibrary keyboardLibrary)
        {
			this.logger = logger;
			this.keyboardData = keyboardData;
			// This value is not injected, so each view model starts with its own new KeymapData.
			this.currentKeymapData = new KeymapData();
            this.eventAggregator = eventAggregator;
            this.unityContainer = unityContainer;
            this.resourceManager = resourceManager;
            this.keyboardLibrary = keyboardLibrary;
            this.toolUtility = toolUtility;
        }

        /// <summary>
        /// キーマップFnをＣＭＤからＦｎ１へ切り替えるイベントハンドラ
        /// </summary>
        private void ChangeFnEventListener()
        {
            // Each call replaces the mode with whatever ReverseFnMode returns for the current one.
            this.currentFnMode = ToolUtility.ReverseFnMode(currentFnMode);
        }
    }
}
