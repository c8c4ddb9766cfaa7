/*
 * Holds state that views bind to, and SetProperty raises PropertyChanged only when a new value
 * differs from the stored one.
 */
using System.Windows;
using Prism.Mvvm;
using DravoTo.ViewModels;

namespace DravoTo.Models
{
    /// <summary>
    /// バインディングプロパティの格納クラス
    /// </summary>
    public class PropertyData : BindableBase
    {
        private int totalResult;
        public int TotalResult
        {
            get { return this.totalResult; }
            set { SetProperty(ref this.totalResult, value); }
        }

        /// <summary>
        /// Starts Hidden until a value is set.
        /// </summary>
        private Visibility isNeedToUpdate = Visibility.Hidden;
        public Visibility IsNeedToUpdate
        {
            get { return isNeedToUpdate; }
            set { SetProperty(ref isNeedToUpdate, value); }
        }
    }
}
