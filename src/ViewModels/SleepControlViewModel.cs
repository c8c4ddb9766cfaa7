/*
 * Inherits change notification from BindableBase but declares no bindable properties. It only
 * keeps the event aggregator, keyboard data and keyboard library passed to its constructor in
 * public fields.
 */
using DravoTo.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System.Windows;

namespace DravoTo.ViewModels
{
    internal class SleepControlViewModel : BindableBase
    {
        public IEventAggregator eventAggregator;
        public KeyboardData keyboardData;
        public KeyboardLibrary keyboardLibrary;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SleepControlViewModel(IEventAggregator eventAggregator, KeyboardData keyboardData, KeyboardLibrary keyboardLibrary)
        {
            this.eventAggregator = eventAggregator;
            this.keyboardData = keyboardData;
            this.keyboardLibrary = keyboardLibrary;
        }
    }
}
