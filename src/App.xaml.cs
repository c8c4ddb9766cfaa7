/*
 * Sets up a Prism/Unity WPF application and manages its startup, theme, single-instance lock and
 * error routing. Shared services are registered as container singletons alongside the navigable
 * pages, and the main window is resolved as the shell. On startup it hooks the unhandled-exception
 * handlers, takes a named mutex to block a second instance, picks the UI culture from the system
 * locale and registers the light and dark accents. The theme follows the Windows AppsUseLightTheme
 * registry value, read at startup and again on each General preference change. On exit the mutex
 * is released if this instance holds it.
 */
using DravoTo.Models;
using DravoTo.Models.Definitions;
using DravoTo.Properties;
using DravoTo.ViewModels;
using DravoTo.Views;
using MahApps.Metro;
using Microsoft.Win32;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace DravoTo
{
	/// <summary>
	/// App.xaml の相互作用ロジック
	/// </summary>
	public partial class Application
	{
		/// <summary>
		/// 作成したシェルオブジェクトを返します.
		/// </summary>
		/// <returns></returns>
		protected override Window CreateShell() => this.Container.Resolve<MainWindow>();

		/// <summary>
		/// 型の登録
		/// </summary>
		/// <param name="containerRegistry"></param>
		protected override void RegisterTypes(IContainerRegistry containerRegistry) {
			// The event aggregator is made here, on the UI thread, and shared under both names.
			var eventAggregator = new EventAggregator();
			containerRegistry.RegisterInstance<IEventAggregator>(eventAggregator);
			containerRegistry.RegisterInstance(eventAggregator);

			containerRegistry.RegisterSingleton<ILogger, Logger>();
			containerRegistry.RegisterSingleton<IUSBDriver, USBDriver>();
			containerRegistry.RegisterSingleton<IIOManager, IOManager>();
			containerRegistry.RegisterSingleton<MessageWindowGenerator>();
			containerRegistry.RegisterSingleton<IMessageWindowGenerator, MessageWindowGenerator>();

			containerRegistry.RegisterSingleton<KeyboardData>();
			containerRegistry.RegisterSingleton<AppConfigData>();
			containerRegistry.RegisterSingleton<PropertyData>();
			containerRegistry.RegisterSingleton<KeyboardLibrary>();
			containerRegistry.RegisterSingleton<KeyboardDriver>();
			containerRegistry.RegisterSingleton<ToolUtility>();
			containerRegistry.RegisterSingleton<LiteralResourcesLoader>();
			containerRegistry.RegisterSingleton<ResourceManager>();
			containerRegistry.RegisterSingleton<FileManager>();
			containerRegistry.RegisterSingleton<UpdateChecker>();
			containerRegistry.RegisterSingleton<ScreenManager>();

			// 画面遷移先の登録
			containerRegistry.RegisterForNavigation<StartPage>();
			containerRegistry.RegisterForNavigation<KeymapPage>();
			containerRegistry.RegisterForNavigation<FirmupPage>();
		}

		/// <summary>
		/// 起動開始
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void StartupCommand(object sender, StartupEventArgs e) {
			// 未処理例外ハンドラを登録
			SetUpForUnhandledException();

			// 多重起動防止用のMutex取得
			GetMutex();

			// ロケール取得。取得できない場合は英語にする
			switch (ToolUtility.GetSystemLocale(false)) {
				case SystemLocaleEnum.Japan:
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfoByIetfLanguageTag("ja");
					break;
				case SystemLocaleEnum.China:
					// HHKBキーマップツールは簡体字で統一
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfoByIetfLanguageTag("zh-Hans");
					break;
				case SystemLocaleEnum.France:
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfoByIetfLanguageTag("fr");
					break;
				// Any locale value not matched above, including OtherCountries, falls through to
				// English.
				case SystemLocaleEnum.OtherCountries:
				default:
					Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfoByIetfLanguageTag("en");
					break;
			}

			// テーマ登録
			ThemeManager.AddAccent("LightColorStyle", new Uri("pack://application:,,,/Styles/LightColorStyle.xaml"));
			// Both accents must be registered before CheckSystemTheme runs, because ChangeTheme
			// looks them up by these exact names.
			ThemeManager.AddAccent("DarkColorStyle", new Uri("pack://application:,,,/Styles/DarkColorStyle.xaml"));
			// テーマ初期化
			CheckSystemTheme();
			// システム設定変更イベントハンドラー追加
			SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
		}

		/// <summary>
		/// システム設定変更イベントハンドラー
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e) {
			// Other preference categories are ignored, so the registry is reread only for General
			// changes.
			if (e.Category == UserPreferenceCategory.General) {
				// システムがライトテーマか判定する処理呼び出し
				CheckSystemTheme();
			}
		}

		/// <summary>
		/// テーマ
		/// </summary>
		public bool isLightTheme = true;
		/// <summary>
		/// テーマ
		/// </summary>
		public bool IsLightTheme {
			get {
				return isLightTheme;
			}
			set {
				isLightTheme = value;
			}
		}

		/// <summary>
		/// システムテーマ確認
		/// </summary>
		private void CheckSystemTheme() {
			// If the value name is missing, GetValue returns the default 1, giving light. If the
			// key itself is missing it returns null and the int cast throws, which the catch also
			// turns into light. A stored 0 gives dark.
			try {
				// システム設定取得
				IsLightTheme = (int)Registry.GetValue(
				  "HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize",
				  "AppsUseLightTheme", 1) == 1;
			}
			catch {
				// 取得できない場合はlightにしておく
				IsLightTheme = true;
			}

			// Invoke runs the theme change on the UI thread, because this method is also reached
			// from the UserPreferenceChanged handler.
			System.Windows.Application.Current.Dispatcher.Invoke(() => {
				ChangeTheme(IsLightTheme);
				// DynamicResourceを再適用
				var resources = System.Windows.Application.Current.Resources;
				// Setting Resources to null and back forces every DynamicResource reference to
				// resolve again against the newly applied theme.
				System.Windows.Application.Current.Resources = null;
				System.Windows.Application.Current.Resources = resources;
			});
		}

		/// <summary>
		/// テーマ変更処理
		/// </summary>
		/// <param name="isLight">
		/// True: ライトテーマ
		/// False: ダークテーマ
		/// </param>
		private void ChangeTheme(bool isLight) {
			// True pairs the LightColorStyle accent with BaseLight, and false pairs DarkColorStyle
			// with BaseDark.
			ThemeManager.ChangeAppStyle(
			  System.Windows.Application.Current,
				isLight
				? ThemeManager.GetAccent("LightColorStyle")
				: ThemeManager.GetAccent("DarkColorStyle"),
				isLight
				? ThemeManager.GetAppTheme("BaseLight")
				: ThemeManager.GetAppTheme("BaseDark"));
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void ExitCommand(object sender, ExitEventArgs e) {
			// 多重起動防止用のMutexをRelease
			FreeMutex();
		}

		/// <summary>
		/// 多重起動防止用Mutex
		/// </summary>
		private Mutex mutex = new Mutex(false, "DravoTo");

		/// <summary>
		/// 多重起動防止用のMutexを取得する
		/// </summary>
		private void GetMutex() {
			// A zero timeout tests the named mutex without blocking. False means another process
			// already owns it.
			if (mutex.WaitOne(0, false) == false) {
				// アプリケーションが起動済みの場合
				MessageBox.Show(DravoTo.Properties.Resources.MultipleStartUp_DetailLabel, DravoTo.Properties.Resources.MultipleStartUp_WindowTitle);
				// Closing and nulling the mutex makes FreeMutex skip ReleaseMutex on the exit path
				// that Shutdown triggers, since this instance never owned it.
				mutex.Close();
				mutex = null;
				this.Shutdown();
			}
		}
		/// <summary>
		/// 多重起動防止用のMutexをReleaseする
		/// </summary>
		private void FreeMutex() {
			// Null means this instance lost the single-instance check, so there is nothing to
			// release.
			if (mutex != null) {
				mutex.ReleaseMutex();
				mutex.Close();
			}
		}

		/// <summary>
		/// 未処理例外をApp.xaml.csで検知
		/// </summary>
		private void SetUpForUnhandledException() {
			this.DispatcherUnhandledException += Application_DispatcherUnhandledException;
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
		}
		/// <summary>
		/// AppDomain
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
			// Exceptions are forwarded only once a MainWindow exists. Earlier ones reach no
			// handler here.
			if (Application.Current.MainWindow is MainWindow mainWindow) {
				// If ExceptionObject is not an Exception, the as cast passes null to the view
				// model.
				mainWindow.viewModel.HandleUnhandledException(e.ExceptionObject as Exception);
			}
		}
		/// <summary>
		/// DispatcherUnhandledException
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) {
			if (Application.Current.MainWindow is MainWindow mainWindow) {
				mainWindow.viewModel.HandleUnhandledException(e.Exception);
			}
			// The exception is marked handled even when no MainWindow exists to receive it, so a
			// dispatcher exception does not end the application.
			e.Handled = true;
		}
	}
}
