// Stand-in for Prism's container glue (Prism.Ioc, Prism.Unity), which no package registry serves.
// It builds on the real Unity container package.
using Prism.Events;
using Prism.Regions;
using System;
using System.Reflection;
using System.Windows;
using Unity;

namespace Prism.Ioc
{
	/// <summary>
	/// Resolves registered types.
	/// </summary>
	public interface IContainerProvider
	{
		object Resolve(Type type);
	}

	/// <summary>
	/// Registers the application's types.
	/// </summary>
	public interface IContainerRegistry
	{
		void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

		void RegisterSingleton<T>();

		void RegisterInstance<T>(T instance);

		/// <summary>
		/// Makes the view reachable by RequestNavigate under its type name.
		/// </summary>
		void RegisterForNavigation<TView>();
	}

	public static class ContainerProviderExtensions
	{
		public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
	}

	/// <summary>
	/// Both container roles on one Unity container.
	/// </summary>
	internal class UnityContainerExtension : IContainerProvider, IContainerRegistry
	{
		internal readonly IUnityContainer Instance = new UnityContainer();

		public object Resolve(Type type) => this.Instance.Resolve(type);

		public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom => this.Instance.RegisterSingleton<TFrom, TTo>();

		public void RegisterSingleton<T>() => this.Instance.RegisterSingleton<T>();

		public void RegisterInstance<T>(T instance) => this.Instance.RegisterInstance(instance);

		public void RegisterForNavigation<TView>() => this.Instance.RegisterType(typeof(object), typeof(TView), typeof(TView).Name);
	}

	/// <summary>
	/// The application's container, for the parts that XAML creates (view model locator, regions).
	/// </summary>
	internal static class ContainerLocator
	{
		internal static UnityContainerExtension Container { get; set; }
	}
}

namespace Prism.Unity
{
	using Prism.Ioc;

	/// <summary>
	/// Raises Startup, then creates the container, lets the application register its types,
	/// and creates and shows the shell (unless Startup shut the application down).
	/// </summary>
	public abstract class PrismApplication : Application
	{
		public IContainerProvider Container { get; private set; }

		protected abstract Window CreateShell();

		protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);
			// Application.Shutdown only posts the shutdown; this flag is how WPF itself knows it has begun.
			var shuttingDown = typeof(Application).GetProperty("IsShuttingDown", BindingFlags.NonPublic | BindingFlags.Static);
			if (shuttingDown != null && (bool)shuttingDown.GetValue(null))
			{
				return;
			}

			var container = new UnityContainerExtension();
			ContainerLocator.Container = container;
			this.Container = container;
			container.Instance.RegisterInstance<IContainerProvider>(container);
			container.Instance.RegisterSingleton<IRegionManager, RegionManager>();
			this.RegisterTypes(container);

			var shell = this.CreateShell();
			this.MainWindow = shell;
			shell.Show();
		}
	}
}
