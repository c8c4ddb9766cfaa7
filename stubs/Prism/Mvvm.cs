// Stand-in for Prism's MVVM helpers (Prism.Mvvm), which no package registry serves:
// BindableBase and the ViewModelLocator.AutoWireViewModel attached property.
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Prism.Mvvm
{
	/// <summary>
	/// INotifyPropertyChanged base; SetProperty raises PropertyChanged only when the value changes.
	/// </summary>
	public abstract class BindableBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(storage, value))
			{
				return false;
			}
			storage = value;
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			return true;
		}
	}

	/// <summary>
	/// Sets a view's DataContext, while its XAML loads, to the view model named by convention
	/// (Namespace.Views.X -> Namespace.ViewModels.XViewModel), resolved from the container.
	/// </summary>
	public static class ViewModelLocator
	{
		public static readonly DependencyProperty AutoWireViewModelProperty =
			DependencyProperty.RegisterAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator),
				new PropertyMetadata(false, AutoWireViewModelChanged));

		public static bool GetAutoWireViewModel(DependencyObject obj) => (bool)obj.GetValue(AutoWireViewModelProperty);

		public static void SetAutoWireViewModel(DependencyObject obj, bool value) => obj.SetValue(AutoWireViewModelProperty, value);

		private static void AutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(bool)e.NewValue || !(d is FrameworkElement view) || DesignerProperties.GetIsInDesignMode(view))
			{
				return;
			}
			var viewType = view.GetType();
			var viewModelName = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
			var viewModelType = viewType.Assembly.GetType(viewModelName);
			if (viewModelType != null)
			{
				view.DataContext = ContainerLocator.Container.Resolve(viewModelType);
			}
		}
	}
}
