/*
 * Keeps seven objects passed to its constructor in public fields: an event aggregator, a logger,
 * keyboard data, a resource manager, a tool utility, a keyboard library and property data. It
 * defines no commands and no change notification of its own, so these fields are the only thing it
 * offers.
 */
using DravoTo.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System.Windows;

namespace DravoTo.ViewModels
{
	internal class AssignKeyViewModel
	{
		public IEventAggregator eventAggregator;
		public ILogger logger;
		public KeyboardData keyboardData;
		public ResourceManager resourceManager;
		public ToolUtility toolUtility;
		public KeyboardLibrary keyboardLibrary;
		public PropertyData propertyData;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AssignKeyViewModel(ILogger logger, IEventAggregator eventAggregator
			, KeyboardData keyboardData, ResourceManager resourceManager, ToolUtility toolUtility, KeyboardLibrary keyboardLibrary, PropertyData propertyData)
		{
			this.eventAggregator = eventAggregator;
			this.logger = logger;
			this.keyboardData = keyboardData;
			this.resourceManager = resourceManager;
			this.toolUtility = toolUtility;
			this.keyboardLibrary = keyboardLibrary;
			this.propertyData = propertyData;
		}

	}
}
