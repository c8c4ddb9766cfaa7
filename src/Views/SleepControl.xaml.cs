using DravoTo.Events;
using DravoTo.Models;
using DravoTo.ViewModels;
using Prism.Events;
using System.Windows.Controls;

namespace DravoTo.Views
{
    /// <summary>
    /// SleepControl.xaml の相互作用ロジック
    /// </summary>
    public partial class SleepControl : UserControl
    {
        SleepControlViewModel viewModel;

        public SleepControl()
        {
            InitializeComponent();

            if (this.DataContext != null)
            {
                viewModel = this.DataContext as SleepControlViewModel;
                Subscribe();
            }
        }

        ~SleepControl()
        {
            if (viewModel != null)
            {
                Unsubscribe();
            }
        }

        /// <summary>
        /// イベント登録
        /// </summary>
        void Subscribe()
        {
            viewModel.eventAggregator.GetEvent<UpdateSleepControlEvent>().Subscribe(UpdateSleepControlEventListener, ThreadOption.UIThread);
        }

        /// <summary>
        /// イベント削除
        /// </summary>
        void Unsubscribe()
        {
            viewModel.eventAggregator.GetEvent<UpdateSleepControlEvent>().Unsubscribe(UpdateSleepControlEventListener);
        }

        /// <summary>
        /// 自分宛てのスリープ設定を表示する
        /// </summary>
        void UpdateSleepControlEventListener(UpdateSleepControlEventEntity entity)
        {
            if (entity.TargetName != this.Name)
            {
                return;
            }

            // A keyboard without a sleep setting keeps NoPowerSaving (0). The other values count
            // ten-minute steps from 1, so value 3 is the third entry of the list (30 minutes).
            if (entity.SleepSetting == SleepSetting.NoPowerSaving)
            {
                SleepSettingText.Text = Properties.Resources.SleepControl_NoPowerSaving;
            }
            else
            {
                SleepSettingText.Text = viewModel.keyboardData.SleepSettingList[(int)entity.SleepSetting - 1];
            }
        }
    }
}
