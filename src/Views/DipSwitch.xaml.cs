using DravoTo.Events;
using DravoTo.Models;
using DravoTo.ViewModels;
using Prism.Events;
using System.Windows;
using System.Windows.Controls;

namespace DravoTo.Views
{
    /// <summary>
    /// DipSwitch.xaml の相互作用ロジック
    /// </summary>
    public partial class DipSwitch : UserControl
    {
        DipSwitchViewModel viewModel;

        /// <summary>
        /// スイッチのつまみ、赤い印、赤い番号（スイッチ1から順）
        /// </summary>
        Image[] squares;
        Image[] redBars;
        Image[] redNumbers;

        public DipSwitch()
        {
            InitializeComponent();

            this.squares = new Image[] { Square1, Square2, Square3, Square4, Square5, Square6 };
            this.redBars = new Image[] { RedBar1, RedBar2, RedBar3, RedBar4, RedBar5, RedBar6 };
            this.redNumbers = new Image[] { RedNumber1, RedNumber2, RedNumber3, RedNumber4, RedNumber5, RedNumber6 };

            if (this.DataContext != null)
            {
                viewModel = this.DataContext as DipSwitchViewModel;
                Subscribe();
            }
        }

        ~DipSwitch()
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
            viewModel.eventAggregator.GetEvent<UpdateDipSwitchEvent>().Subscribe(UpdateDipSwitchEventListener, ThreadOption.UIThread);
        }

        /// <summary>
        /// イベント削除
        /// </summary>
        void Unsubscribe()
        {
            viewModel.eventAggregator.GetEvent<UpdateDipSwitchEvent>().Unsubscribe(UpdateDipSwitchEventListener);
        }

        /// <summary>
        /// 自分宛てのDIPスイッチの状態を表示する
        /// </summary>
        void UpdateDipSwitchEventListener(UpdateDipSwitchEventEntity entity)
        {
            // Several pages and windows hold a DipSwitch, so only the one whose x:Name matches
            // the target takes the update.
            if (entity.TargetName != this.Name)
            {
                return;
            }

            for (int i = 0; i < ConstDefinition.NumberOfDipsw; i++)
            {
                // ON puts the knob at the top of its slot, OFF at the bottom.
                squares[i].VerticalAlignment = entity.Status[i] ? VerticalAlignment.Top : VerticalAlignment.Bottom;
                redBars[i].Visibility = entity.ErrorStatus[i] ? Visibility.Visible : Visibility.Hidden;
                redNumbers[i].Visibility = entity.ErrorStatus[i] ? Visibility.Visible : Visibility.Hidden;
            }

            // The switches mean different things on the two layouts, so the tooltip follows the
            // layout of the connected keyboard.
            if (viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber) == KeyboardLayoutType.Japanese)
            {
                this.ToolTip = Properties.Resources.DipSwitch_JP_ToolTip_Label;
            }
            else
            {
                this.ToolTip = Properties.Resources.DipSwitch_US_ToolTip_Label;
            }
        }
    }
}
