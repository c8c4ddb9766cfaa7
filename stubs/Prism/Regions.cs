// Stand-in for Prism's regions and navigation (Prism.Regions), which no package registry serves.
// A region is a ContentControl named with RegionManager.RegionName; it shows one view at a time.
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
	public interface IRegionManager
	{
		IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

		void RequestNavigate(string regionName, string source);

		void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters);
	}

	/// <summary>
	/// Implemented by a view or its view model to take part in navigation.
	/// </summary>
	public interface INavigationAware
	{
		bool IsNavigationTarget(NavigationContext navigationContext);

		void OnNavigatedTo(NavigationContext navigationContext);

		void OnNavigatedFrom(NavigationContext navigationContext);
	}

	/// <summary>
	/// KeepAlive false drops the view from its region when it is navigated away from.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class RegionMemberLifetimeAttribute : Attribute
	{
		public bool KeepAlive { get; set; } = true;
	}

	public class NavigationParameters : Dictionary<string, object>
	{
		/// <summary>
		/// The value of a key, or null when it was not given.
		/// </summary>
		public new object this[string key]
		{
			get { return this.TryGetValue(key, out var value) ? value : null; }
			set { base[key] = value; }
		}
	}

	public class NavigationContext
	{
		public NavigationContext(NavigationParameters parameters)
		{
			this.Parameters = parameters ?? new NavigationParameters();
		}

		public NavigationParameters Parameters { get; }
	}

	public class RegionManager : IRegionManager
	{
		public static readonly DependencyProperty RegionNameProperty =
			DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager),
				new PropertyMetadata(null, RegionNameChanged));

		public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);

		public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);

		private static void RegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Only a ContentControl becomes a region here and other hosts are ignored; Prism also
			// adapts ItemsControl and Selector hosts.
			if (d is ContentControl host && ContainerLocator.Container != null)
			{
				var manager = (RegionManager)ContainerLocator.Container.Resolve(typeof(IRegionManager));
				manager.AddRegion((string)e.NewValue, host);
			}
		}

		private class Region
		{
			public ContentControl Host;
			public readonly List<object> Views = new List<object>();
		}

		private readonly Dictionary<string, Region> regions = new Dictionary<string, Region>();
		private readonly Dictionary<string, List<Type>> registeredViews = new Dictionary<string, List<Type>>();

		private void AddRegion(string regionName, ContentControl host)
		{
			var region = new Region { Host = host };
			this.regions[regionName] = region;
			if (this.registeredViews.TryGetValue(regionName, out var types))
			{
				types.ForEach(t => this.AddView(region, ContainerLocator.Container.Resolve(t)));
			}
		}

		private void AddView(Region region, object view)
		{
			region.Views.Add(view);
			if (region.Host.Content == null)
			{
				region.Host.Content = view;
			}
		}

		public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
		{
			if (!this.registeredViews.TryGetValue(regionName, out var types))
			{
				this.registeredViews[regionName] = types = new List<Type>();
			}
			types.Add(viewType);
			if (this.regions.TryGetValue(regionName, out var region))
			{
				this.AddView(region, ContainerLocator.Container.Resolve(viewType));
			}
			return this;
		}

		public void RequestNavigate(string regionName, string source) => this.RequestNavigate(regionName, source, null);

		public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters)
		{
			var region = this.regions[regionName];
			var context = new NavigationContext(navigationParameters);
			var current = region.Host.Content;

			if (current != null)
			{
				NavigationAware(current)?.OnNavigatedFrom(context);
			}

			var target = region.Views.FirstOrDefault(v => v.GetType().Name == source
				&& (NavigationAware(v)?.IsNavigationTarget(context) ?? true));
			if (target == null)
			{
				target = ContainerLocator.Container.Instance.Resolve(typeof(object), source);
				region.Views.Add(target);
			}

			if (current != null && current != target && !KeepAlive(current))
			{
				region.Views.Remove(current);
			}
			region.Host.Content = target;
			NavigationAware(target)?.OnNavigatedTo(context);
		}

		private static INavigationAware NavigationAware(object view)
		{
			return view as INavigationAware ?? (view as FrameworkElement)?.DataContext as INavigationAware;
		}

		/// <summary>
		/// Only RegionMemberLifetimeAttribute on the view or its DataContext is read here; Prism
		/// also honours a view or view model that implements IRegionMemberLifetime.
		/// </summary>
		private static bool KeepAlive(object view)
		{
			var lifetime = view.GetType().GetCustomAttributes(typeof(RegionMemberLifetimeAttribute), true).FirstOrDefault()
				?? ((view as FrameworkElement)?.DataContext?.GetType().GetCustomAttributes(typeof(RegionMemberLifetimeAttribute), true).FirstOrDefault());
			return (lifetime as RegionMemberLifetimeAttribute)?.KeepAlive ?? true;
		}
	}
}
