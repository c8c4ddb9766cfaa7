/*
 * View model for a help menu that exposes commands bound to its items: showing help and version
 * windows, checking for updates, and forwarding config-file actions. The update check publishes
 * processing start and stop events around an update request, retries through a proxy login window
 * when needed, and then shows a result window with download links for anything outdated. The
 * enabled state of two buttons and the visibility of an upgrade indicator change only when a
 * subscribed event arrives. The upgrade flag is shared with other code through
 * propertyData.IsNeedToUpdate, which this class both reads and clears.
 */
using DravoTo.Events;
using DravoTo.Events.EditMenu;
using DravoTo.Models;
using DravoTo.Properties;
using DravoTo.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System.Windows;
using Unity;

namespace DravoTo.ViewModels
{
	public class HelpMenuViewModel : BindableBase
	{
		private ILogger logger;

		private IUnityContainer unityContainer;

		private IEventAggregator eventAggregator;

		private UpdateChecker updateChecker;

		private LiteralResourcesLoader literalResources;

		private IMessageWindowGenerator messageWindowGenerator;

		private PropertyData propertyData;

		private KeyboardData keyboardData;

		public DelegateCommand ShowHelpCommand { get; private set; }

		public DelegateCommand ShowVersionCommand { get; private set; }

		public DelegateCommand CheckUpdateCommand { get; private set; }

		public DelegateCommand OpenConfigFileCommand { get; private set; }

		public DelegateCommand SaveConfigFileCommand { get; private set; }

		public DelegateCommand RollbackCommand { get; private set; }

		public DelegateCommand ReturnToInitialCommand { get; private set; }

		private bool isRollbackButtonEnabled;

		public bool IsRollbackButtonEnabled
		{
			get
			{
				return isRollbackButtonEnabled;
			}
			set
			{
				SetProperty(ref isRollbackButtonEnabled, value);
			}
		}

		private bool isReturnToInitialLabelButtonEnabled;

		public bool IsReturnToInitialLabelButtonEnabled
		{
			get
			{
				return isReturnToInitialLabelButtonEnabled;
			}
			set
			{
				SetProperty(ref isReturnToInitialLabelButtonEnabled, value);
			}
		}

		/// <summary>
		/// Starts Hidden and is a Visibility so the view can bind to it directly; it changes only
		/// in the event listener and in CheckUpdate.
		/// </summary>
		private Visibility isNeedToUpgrade = Visibility.Hidden;

		public Visibility IsNeedToUpgrade
		{
			get
			{
				return isNeedToUpgrade;
			}
			set
			{
				SetProperty(ref isNeedToUpgrade, value);
			}
		}

		/// <summary>
		/// Commands are created before subscribing, so every command property is set before the
		/// event listener can run.
		/// </summary>
		public HelpMenuViewModel(ILogger logger, IUnityContainer unityContainer, IEventAggregator eventAggregator, UpdateChecker updateChecker, LiteralResourcesLoader literalResources, IMessageWindowGenerator messageWindowGenerator, KeyboardData keyboardData, PropertyData propertyData)
		{
			this.literalResources = literalResources;
			this.logger = logger;
			this.logger.Debug("Initialized");
			this.unityContainer = unityContainer;
			this.eventAggregator = eventAggregator;
			this.updateChecker = updateChecker;
			this.messageWindowGenerator = messageWindowGenerator;
			this.keyboardData = keyboardData;
			this.propertyData = propertyData;

			SetCommands();
			Subscribe();
		}

		/// <summary>
		/// Removes the listener registered in Subscribe when the object is finalized.
		/// </summary>
		~HelpMenuViewModel()
		{
			Unsubscribe();
		}

		/// <summary>
		/// Commandを設定します
		/// </summary>
		private void SetCommands()
		{
			ShowHelpCommand = new DelegateCommand(ShowHelp);
			ShowVersionCommand = new DelegateCommand(ShowVersion);
			CheckUpdateCommand = new DelegateCommand(CheckUpdate);
			OpenConfigFileCommand = new DelegateCommand(OpenConfigFile);
			SaveConfigFileCommand = new DelegateCommand(SaveConfigFile);
			RollbackCommand = new DelegateCommand(Rollback);
			ReturnToInitialCommand = new DelegateCommand(ReturnToInitial);
		}

		/// <summary>
		/// ヘルプ表示ウィンドウを表示する
		/// </summary>
		private void ShowHelp()
		{
			logger.Debug("show help");
			messageWindowGenerator.ShowHelp();
		}

		/// <summary>
		/// バージョン表示ウィンドウを表示する
		/// </summary>
		private void ShowVersion()
		{
			logger.Debug("show version");
			var win = unityContainer.Resolve<VersionWindow>();
			win.ShowDialog();
		}

		/// <summary>
		/// 更新チェックを行い、結果を表示する
		/// </summary>
		private async void CheckUpdate()
		{
			// Each of this method's return paths publishes StopProcessingEvent, so the processing
			// indicator started here is always paired with a stop.
			eventAggregator.GetEvent<StartProcessingEvent>().Publish(new StartProcessingEventEntity(Resources.UpdateCheck_Processing_DetailUpLabel, Resources.UpdateCheck_Processing_DetailDownLabel));
			UpdateCheckingResult result = await updateChecker.GetLatestVersion();

			if (result == UpdateCheckingResult.InternetError)
			{
				logger.Error("InternetError");
				messageWindowGenerator.ShowMessage9010();
				eventAggregator.GetEvent<StopProcessingEvent>().Publish();
				return;
			}

			if (result == UpdateCheckingResult.ProxyAuthenticationError)
			{
				// The first retry uses the checker's current proxy URL and empty credentials. Each
				// later pass pre-fills the window with what was last entered, so the user edits
				// rather than retypes.
				string exProxyUrl = updateChecker.GetProxyUrl();
				string exProxyUsername = "";
				string exProxyPassword = "";

				// Leaves only on cancel, on a network error, or on any result other than a proxy
				// authentication failure.
				while (result == UpdateCheckingResult.ProxyAuthenticationError)
				{
					ProxyAuthenticationWindow proxyAuthenticationWindow = unityContainer.Resolve<ProxyAuthenticationWindow>();
					proxyAuthenticationWindow.SetDefaultValues(exProxyUrl, exProxyUsername, exProxyPassword);
					proxyAuthenticationWindow.ShowDialog();
					if (proxyAuthenticationWindow.IsCanceled)
					{
						eventAggregator.GetEvent<StopProcessingEvent>().Publish();
						return;
					}

					exProxyUrl = proxyAuthenticationWindow.ProxyUrl;
					exProxyUsername = proxyAuthenticationWindow.Username;
					exProxyPassword = proxyAuthenticationWindow.Password;

					result = await updateChecker.GetLatestVersion(exProxyUrl, exProxyUsername, exProxyPassword);

					if (result == UpdateCheckingResult.InternetError)
					{
						logger.Error("InternetError");
						messageWindowGenerator.ShowMessage9010();
						eventAggregator.GetEvent<StopProcessingEvent>().Publish();
						return;
					}
					// Reports the failure and loops again, reopening the login window.
					if (result == UpdateCheckingResult.ProxyAuthenticationError)
					{
						logger.Error("ProxyAuthenticationError");
						messageWindowGenerator.ShowMessage9016();
					}
				}
			}
			// Reached with a result that is neither of the two errors; the version comparisons
			// below read LatestToolVersion and LatestFirmVersion from the checker, not the result
			// value.
			eventAggregator.GetEvent<StopProcessingEvent>().Publish();

			string keymapUpdateUrl = "";
			// A link is set only when the comparison is below zero, meaning the installed version
			// sorts lower than the latest. Otherwise it stays empty, so the window receives one
			// link per outdated component.
			if (ToolUtility.CompareVersion(ToolUtility.GetToolVersion(), updateChecker.LatestToolVersion) < 0)
			{
				keymapUpdateUrl = literalResources.KeymapUpdateUrl;
			}
			string firmUpdateUrl = "";
			if (ToolUtility.CompareFirmVersion(keyboardData.FirmVersion, updateChecker.LatestFirmVersion) < 0)
			{
				firmUpdateUrl = literalResources.FirmUpdateUrl;
			}

			// 結果表示用のウィンドウの準備・表示
			var win = unityContainer.Resolve<UpdateResultWindow>();
			win.SetUrls(keymapUpdateUrl, firmUpdateUrl);
			// Clears both the shared flag and the bound indicator before the dialog opens, whether
			// or not any link was set.
			propertyData.IsNeedToUpdate = IsNeedToUpgrade = Visibility.Hidden;
			win.ShowDialog();
		}

		/// <summary>
		/// config.xmlを開きます
		/// </summary>
		private void OpenConfigFile()
		{
			// These menu commands only publish events; subscribers to those events do the actual
			// work.
			eventAggregator.GetEvent<ClickOpenConfigFileMenuEvent>().Publish();
		}

		/// <summary>
		/// config.xmlに保存します
		/// </summary>
		private void SaveConfigFile()
		{
			eventAggregator.GetEvent<ClickSaveConfigFileMenuEvent>().Publish();
		}

		/// <summary>
		/// config.xmlを最新の状態に戻します
		/// </summary>
		private void Rollback()
		{
			eventAggregator.GetEvent<ClickRollbackMenuEvent>().Publish();
		}

		/// <summary>
		/// 初期状態に戻します
		/// </summary>
		private void ReturnToInitial()
		{
			eventAggregator.GetEvent<ClickReturnToInitialMenuEvent>().Publish();
		}

		/// <summary>
		/// イベントを購読する
		/// </summary>
		private void Subscribe()
		{
			eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Subscribe(ChangeHelpMenuButtonEnabledEventListener);
		}

		/// <summary>
		/// イベントを購読解除する
		/// </summary>
		private void Unsubscribe()
		{
			eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Unsubscribe(ChangeHelpMenuButtonEnabledEventListener);
		}

		/// <summary>
		/// ボタンの有効状態を変更する
		/// </summary>
		/// <param name="entity"></param>
		private void ChangeHelpMenuButtonEnabledEventListener(ChangeHelpMenuButtonEnabledEventEntity entity)
		{
			// IsNeedToUpgrade comes from propertyData, not from the entity, so this event is also
			// when a flag set elsewhere becomes visible.
			IsRollbackButtonEnabled = entity.IsRollbackButtonEnabled;
			IsReturnToInitialLabelButtonEnabled = entity.IsReturnToInitialLabelButtonEnabled;
			IsNeedToUpgrade = propertyData.IsNeedToUpdate;
		}
	}
}
