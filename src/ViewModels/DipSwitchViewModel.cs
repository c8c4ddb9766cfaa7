/*
 * Offers one bindable square image, which starts from the white square path in ConstDefinition. It
 * also keeps the event aggregator, keyboard library and keyboard data passed to its constructor.
 */
using DravoTo.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace DravoTo.ViewModels
{
	internal class DipSwitchViewModel : BindableBase
	{
		public IEventAggregator eventAggregator;
		public KeyboardLibrary keyboardLibrary;
		public KeyboardData keyboardData;

		private BitmapImage squareImage = new BitmapImage(new Uri(ConstDefinition.Dipswitch_Square_White));

		public BitmapImage SquareImage
		{
			get
			{
				return this.squareImage;
			}
			set
			{
				// SetProperty stores the value and raises PropertyChanged only when the new image
				// differs from the current one, so a bound image refreshes only when it is
				// actually replaced.
				this.SetProperty(ref squareImage, value);
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DipSwitchViewModel(IEventAggregator eventAggregator
			, KeyboardLibrary keyboardLibrary, KeyboardData keyboardData)
		{
			this.eventAggregator = eventAggregator;
			this.keyboardLibrary = keyboardLibrary;
			this.keyboardData = keyboardData;
		}
	}
}
