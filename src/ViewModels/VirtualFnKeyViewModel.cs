/*
 * Keeps the logger, event aggregator, keyboard library and keyboard data from its constructor in
 * public fields. It derives from BindableBase but declares no properties of its own.
 */
using DravoTo.Models;
using Prism.Events;
using Prism.Mvvm;

namespace DravoTo.ViewModels
{
	internal class VirtualFnKeyViewModel : BindableBase
	{
		public IEventAggregator eventAggregator;
		public ILogger logger;
		public KeyboardLibrary keyboardLibrary;
		public KeyboardData keyboardData;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public VirtualFnKeyViewModel(ILogger logger, IEventAggregator eventAggregator
			, KeyboardLibrary keyboardLibrary, KeyboardData keyboardData)
		{
			this.logger = logger;
			this.eventAggregator = eventAggregator;
			this.keyboardLibrary = keyboardLibrary;
			this.keyboardData = keyboardData;
		}
	}
}
