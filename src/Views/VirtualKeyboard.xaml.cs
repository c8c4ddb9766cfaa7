/*
 * Draws an on-screen keyboard that mirrors a keyboard's keymap. The first
 * UpdateVirtualKeyboardEvent derives layout, colour and series from the keyboard's type number. It
 * then shows the matching background image and builds the key controls into five wrap panels;
 * later updates only refresh the key contents. Each refresh walks the built rows and calls Update
 * on every key with the current keyboard data, keymap and Fn mode. ClickVirtualFnKeyEvent flips
 * that mode and refreshes again, and the Japanese Enter key sits outside the rows and is refreshed
 * on its own.
 */
using DravoTo.Events;
using DravoTo.Events.Click;
using DravoTo.Models;
using DravoTo.ViewModels;
using Prism.Events;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DravoTo.Views
{
    /// <summary>
    /// VirtualKeyboard.xaml の相互作用ロジック
    /// </summary>
    public partial class VirtualKeyboard : UserControl
    {
        /// <summary>
        /// Taken from the DataContext; it supplies the event aggregator, keyboard library, resource
        /// manager and the keyboardData that is read during the build.
        /// </summary>
        VirtualKeyboardViewModel viewModel;

        /// <summary>
        /// The StackPanel inside the visible layout. Each of its children is cast to WrapPanel when
        /// keys are refreshed, so it must hold only the row panels.
        /// </summary>
        StackPanel rootGrid;

        /// <summary>
        /// Layout, colour and series are re-derived on every update, but only the values seen at
        /// the first update decide which layout and image are built.
        /// </summary>
        KeyboardLayoutType currentKeyboardLayoutType;

        KeyboardColorType currentKeyboardColorType;

        KeyboardSeries currentKeyboardSeries;

        /// <summary>
        /// Replaced by each update and passed, together with the keyboard data, to every key's
        /// Update call.
        /// </summary>
        KeymapData currentKeymapData;

        KeyboardData currentKeyboardData;

        /// <summary>
        /// Starts at the enum's default value and changes only through
        /// ClickVirtualFnKeyEventListener; a new keymap does not reset it.
        /// </summary>
        FnMode currentFnMode;

        /// <summary>
        /// The English Fn key control, kept during the build so that InitializeKeyboard can
        /// collapse it once the rows exist.
        /// </summary>
        VirtualKey EnglishFnKey;

        /// <summary>
        /// The Japanese Fn key controls built into the rows; InitializeKeyboard hides one of them
        /// depending on DipSwitch[1].
        /// </summary>
        VirtualKey JapaneseFnKeyLeft;

        VirtualKey JapaneseFnKeyRight;

        /// <summary>
        /// Guards the one-time construction of the key controls. It is set before the layout check,
        /// so an update whose layout is neither English nor Japanese also uses up the single build.
        /// </summary>
        bool isInitialized;

        public VirtualKeyboard()
        {
            InitializeComponent();

            // Subscriptions need the view model, so they are set up only when the markup supplied
            // a DataContext.
            if (this.DataContext != null)
            {
                viewModel = this.DataContext as VirtualKeyboardViewModel;
                Subscribe();
            }
        }

        ~VirtualKeyboard()
        {
            // Subscribe ran only when the constructor found the view model.
            if (viewModel != null) Unsubscribe();
        }

        /// <summary>
        /// 描画を初期化する
        /// </summary>
        void InitializeKeyboard()
        {
            // Keys are added to the rows rather than replaced, so building a second time would
            // duplicate every key.
            if (isInitialized) return;
            isInitialized = true;

            if (currentKeyboardLayoutType == KeyboardLayoutType.English)
            {
                PrepareVirtualKeyForEnglish();
                // Collapsed removes the English Fn key from its row's layout entirely, so the
                // neighbouring keys close the gap.
                EnglishFnKey.Visibility = Visibility.Collapsed;
            }
            else if (currentKeyboardLayoutType == KeyboardLayoutType.Japanese)
            {
                PrepareVirtualKeyForJapanese();
                // With DipSwitch[1] on, the FnKeyLeft element is collapsed and the right Fn key
                // built in the rows is hidden; with it off, the mirror case applies. Hidden keeps
                // the key's space in its row while Collapsed does not. This check reads the view
                // model's keyboardData, not the data carried by the event.
                if (viewModel.keyboardData.DipSwitch[1])
                {
                    FnKeyLeft.Visibility = Visibility.Collapsed;
                    JapaneseFnKeyRight.Visibility = Visibility.Hidden;
                }
                else
                {
                    FnKeyRight.Visibility = Visibility.Collapsed;
                    JapaneseFnKeyLeft.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// イベント登録
        /// </summary>
        void Subscribe()
        {
            // Both listeners run on the UI thread because they create or update controls.
            viewModel.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Subscribe(UpdateVirtualKeyboardEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Subscribe(ClickVirtualFnKeyEventListener, ThreadOption.UIThread);
        }

        /// <summary>
        /// イベント削除
        /// </summary>
        void Unsubscribe()
        {
            viewModel.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Unsubscribe(UpdateVirtualKeyboardEventListener);
            viewModel.eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Unsubscribe(ClickVirtualFnKeyEventListener);
        }

        /// <summary>
        /// FnModeの影響を受ける場所にクリックするとFnModeが反転する
        /// </summary>
        void ClickVirtualFnKeyEventListener()
        {
            // Every built key is redrawn with the flipped mode.
            currentFnMode = ToolUtility.ReverseFnMode(currentFnMode);
            UpdateKeyboard();
        }

        /// <summary>
        /// キーボードの判別機能に色分けはない。だから、色分けのリソース用いて描画していく
        /// </summary>
        void UpdateVirtualKeyboardEventListener(UpdateVirtualKeyboardEventEntity entity)
        {
            // 変数を更新
            currentKeyboardLayoutType = viewModel.keyboardLibrary.GetKeyboardLayoutType(entity.keyboardData.TypeNumber);
            // Colour and series come from the same type number as the layout; together they pick
            // one of six background images on the first build.
            currentKeyboardColorType = viewModel.keyboardLibrary.GetKeyboardColor(entity.keyboardData.TypeNumber);
            currentKeyboardSeries = viewModel.keyboardLibrary.GetKeyboardSeries(entity.keyboardData.TypeNumber);
            currentKeymapData = entity.keymapData;
            currentKeyboardData = entity.keyboardData;

            // Must follow the field updates above, because the build reads layout, colour and
            // series; it does nothing after the first call.
            InitializeKeyboard();

            UpdateKeyboard();
        }

        void UpdateKeyboard()
        {
            if (currentKeyboardLayoutType == KeyboardLayoutType.Japanese)
            {
                // The Japanese Enter key is a separate element that the build loop skips, so it
                // belongs to no row and has to be updated here.
                Enter.Update(currentKeyboardData, currentKeymapData, currentFnMode);
            }

            // rootGrid stays unset until a known layout is built, and then there is nothing to draw.
            if (rootGrid == null) return;
            // OfType below skips any children of a row that are not VirtualKey controls.
            foreach (WrapPanel wrapPanel in rootGrid.Children)
            {
                IEnumerable<VirtualKey> virtualKeys = wrapPanel.Children.OfType<VirtualKey>();

                foreach (VirtualKey virtualKey in virtualKeys)
                {
                    virtualKey.Update(currentKeyboardData, currentKeymapData, currentFnMode);
                }
            }
        }

        /// <summary>
        /// キーボードの英語レイアウトを描画する
        /// </summary>
        void PrepareVirtualKeyForEnglish()
        {
            // Exactly one of the three keyboard containers is visible after these lines.
            English.Visibility = Visibility.Visible;
            Japanese.Visibility = Visibility.Hidden;
            BlankKeyboard.Visibility = Visibility.Hidden;

            // Picks one of six images: the colour chooses White, Black or Snow, the two series
            // named in the condition use the Classic image, and every other series uses the Hybrid
            // one. For example, Black with any other series shows EnglishHybridBlack.
            if (currentKeyboardColorType == KeyboardColorType.White)
            {
                if (currentKeyboardSeries == KeyboardSeries.SYROVO_Hybrid || currentKeyboardSeries == KeyboardSeries.SYROVO_Classic_TypeS)
                {
                    EnglishHybridWhite.Visibility = Visibility.Hidden;
                    EnglishHybridBlack.Visibility = Visibility.Hidden;
                    EnglishHybridSnow.Visibility = Visibility.Hidden;
                    EnglishClassicWhite.Visibility = Visibility.Visible;
                    EnglishClassicBlack.Visibility = Visibility.Hidden;
                    EnglishClassicSnow.Visibility = Visibility.Hidden;
                }
                else
                {
                    EnglishHybridWhite.Visibility = Visibility.Visible;
                    EnglishHybridBlack.Visibility = Visibility.Hidden;
                    EnglishHybridSnow.Visibility = Visibility.Hidden;
                    EnglishClassicWhite.Visibility = Visibility.Hidden;
                    EnglishClassicBlack.Visibility = Visibility.Hidden;
                    EnglishClassicSnow.Visibility = Visibility.Hidden;
                }
            }
            else if (currentKeyboardColorType == KeyboardColorType.Black)
            {
                if (currentKeyboardSeries == KeyboardSeries.SYROVO_Hybrid || currentKeyboardSeries == KeyboardSeries.SYROVO_Classic_TypeS)
                {
                    EnglishHybridWhite.Visibility = Visibility.Hidden;
                    EnglishHybridBlack.Visibility = Visibility.Hidden;
                    EnglishHybridSnow.Visibility = Visibility.Hidden;
                    EnglishClassicWhite.Visibility = Visibility.Hidden;
                    EnglishClassicBlack.Visibility = Visibility.Visible;
                    EnglishClassicSnow.Visibility = Visibility.Hidden;
                }
                else
                {
                    EnglishHybridWhite.Visibility = Visibility.Hidden;
                    EnglishHybridBlack.Visibility = Visibility.Visible;
                    EnglishHybridSnow.Visibility = Visibility.Hidden;
                    EnglishClassicWhite.Visibility = Visibility.Hidden;
                    EnglishClassicBlack.Visibility = Visibility.Hidden;
                    EnglishClassicSnow.Visibility = Visibility.Hidden;
                }
            }
            else if (currentKeyboardColorType == KeyboardColorType.Snow)
            {
                if (currentKeyboardSeries == KeyboardSeries.SYROVO_Hybrid || currentKeyboardSeries == KeyboardSeries.SYROVO_Classic_TypeS)
                {
                    EnglishHybridWhite.Visibility = Visibility.Hidden;
                    EnglishHybridBlack.Visibility = Visibility.Hidden;
                    EnglishHybridSnow.Visibility = Visibility.Hidden;
                    EnglishClassicWhite.Visibility = Visibility.Hidden;
                    EnglishClassicBlack.Visibility = Visibility.Hidden;
                    EnglishClassicSnow.Visibility = Visibility.Visible;
                }
                else
                {
                    EnglishHybridWhite.Visibility = Visibility.Hidden;
                    EnglishHybridBlack.Visibility = Visibility.Hidden;
                    EnglishHybridSnow.Visibility = Visibility.Visible;
                    EnglishClassicWhite.Visibility = Visibility.Hidden;
                    EnglishClassicBlack.Visibility = Visibility.Hidden;
                    EnglishClassicSnow.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                // An unrecognised colour falls back to the Hybrid black image.
                EnglishHybridWhite.Visibility = Visibility.Hidden;
                EnglishHybridBlack.Visibility = Visibility.Visible;
                EnglishHybridSnow.Visibility = Visibility.Hidden;
                EnglishClassicWhite.Visibility = Visibility.Hidden;
                EnglishClassicBlack.Visibility = Visibility.Hidden;
                EnglishClassicSnow.Visibility = Visibility.Hidden;
            }

            // 変数の初期化
            rootGrid = English.Children.OfType<StackPanel>().First();

            // 特殊なキーの幅調整
            Dictionary<int, int> changeWidthKeys = new Dictionary<int, int>()
            {
                {45,53}, // Tab
                {32,54}, // CapsLock
                {31,61}, // LeftShift
                {19,82}, // RightShift
                {18,79}, // Enter
                {7,63}, // LeftCtrl and RightCtrl
                {4,49}, // LeftAlt and RightAlt
                {3,215}, // Space
                {2,49}, // LeftOS and RightOS
            };

            // Only the Right side of these keys' margins is overridden; the other sides keep the
            // key's existing margin.
            Dictionary<int, int> changeRightMarginKeys = new Dictionary<int, int>()
            {
                {28,1}, // BackSpace
            };

            List<int> changeAlignmentCenters = new List<int>()
            {
                3, // Space
            };

            // These keys get a right-aligned text panel. The check runs after the centre list, so
            // a number present in both lists would end up right-aligned.
            List<int> changeAlignmentRight = new List<int>()
            {
                2, // LeftOS RightOS
                7, // LeftCtrl and RightCtrl
                19, // RightShift
                32, // CapsLock
            };

            // The counts sum to 60, matching the starting keyNumber, so the numbers 60 down to 1
            // are each used once: row 1 takes 60 to 46, row 2 45 to 32, row 3 31 to 19, row 4 18
            // to 6 and row 5 5 to 1.
            int[] countPerLine = new int[] { 15, 14, 13, 13, 5 };
            WrapPanel[] wrapPanels = new WrapPanel[] { WrapEnglish1, WrapEnglish2, WrapEnglish3, WrapEnglish4, WrapEnglish5 };

            // 後ろから作っていく
            int keyNumber = 60;
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < countPerLine[i]; j++)
                {
                    // The key control for this number comes from the resource manager, which is
                    // also given the target row's children.
                    VirtualKey virtualKey = viewModel.resourceManager.GetVirtualKey(keyNumber, wrapPanels[i].Children);

                    // Every key starts as a 35 by 35 square; listed keys get a new width but keep
                    // height 35, so Space (3) becomes 215 wide.
                    virtualKey.Width = virtualKey.Height = 35;

                    if (changeWidthKeys.ContainsKey(keyNumber))
                    {
                        virtualKey.Width = changeWidthKeys[keyNumber];
                    }

                    // Thickness is a value type, so margin edits act on this copy and take effect
                    // only when it is assigned back below.
                    Thickness margin = virtualKey.Margin;

                    if (changeRightMarginKeys.ContainsKey(keyNumber))
                    {
                        margin.Right = changeRightMarginKeys[keyNumber];
                    }

                    if (changeAlignmentCenters.Contains(keyNumber))
                    {
                        virtualKey.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                    }

                    if (changeAlignmentRight.Contains(keyNumber))
                    {
                        virtualKey.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Right;
                    }

                    // Only the left Alt key gets a left margin of 60, which opens a gap to its
                    // left in its row.
                    if (keyNumber == ConstDefinition.KeyNumber_EnglishLayout_LeftAlt)
                    {
                        margin.Left = 60;
                    }

                    virtualKey.Margin = margin;

                    // FnModeに影響を受けるキーは記録する
                    if (keyNumber == ConstDefinition.KeyNumber_EnglishLayout_Fn)
                    {
                        EnglishFnKey = virtualKey;
                    }

                    virtualKey.KeyNumber = keyNumber;
                    wrapPanels[i].Children.Add(virtualKey);
                    keyNumber--;
                }
            }
        }

        /// <summary>
        /// キーボードの日本語レイアウトを描画する
        /// </summary>
        void PrepareVirtualKeyForJapanese()
        {
            // As in the English setup, only this layout's container is made visible.
            English.Visibility = Visibility.Hidden;
            Japanese.Visibility = Visibility.Visible;
            BlankKeyboard.Visibility = Visibility.Hidden;

            // Same six-way image choice as the English layout, applied to the Japanese images; an
            // unrecognised colour again falls back to the Hybrid black image.
            if (currentKeyboardColorType == KeyboardColorType.White)
            {
                if (currentKeyboardSeries == KeyboardSeries.SYROVO_Hybrid || currentKeyboardSeries == KeyboardSeries.SYROVO_Classic_TypeS)
                {
                    JapaneseHybridWhite.Visibility = Visibility.Hidden;
                    JapaneseHybridBlack.Visibility = Visibility.Hidden;
                    JapaneseHybridSnow.Visibility = Visibility.Hidden;
                    JapaneseClassicWhite.Visibility = Visibility.Visible;
                    JapaneseClassicBlack.Visibility = Visibility.Hidden;
                    JapaneseClassicSnow.Visibility = Visibility.Hidden;
                }
                else
                {
                    JapaneseHybridWhite.Visibility = Visibility.Visible;
                    JapaneseHybridBlack.Visibility = Visibility.Hidden;
                    JapaneseHybridSnow.Visibility = Visibility.Hidden;
                    JapaneseClassicWhite.Visibility = Visibility.Hidden;
                    JapaneseClassicBlack.Visibility = Visibility.Hidden;
                    JapaneseClassicSnow.Visibility = Visibility.Hidden;
                }
            }
            else if (currentKeyboardColorType == KeyboardColorType.Black)
            {
                if (currentKeyboardSeries == KeyboardSeries.SYROVO_Hybrid || currentKeyboardSeries == KeyboardSeries.SYROVO_Classic_TypeS)
                {
                    JapaneseHybridWhite.Visibility = Visibility.Hidden;
                    JapaneseHybridBlack.Visibility = Visibility.Hidden;
                    JapaneseHybridSnow.Visibility = Visibility.Hidden;
                    JapaneseClassicWhite.Visibility = Visibility.Hidden;
                    JapaneseClassicBlack.Visibility = Visibility.Visible;
                    JapaneseClassicSnow.Visibility = Visibility.Hidden;
                }
                else
                {
                    JapaneseHybridWhite.Visibility = Visibility.Hidden;
                    JapaneseHybridBlack.Visibility = Visibility.Visible;
                    JapaneseHybridSnow.Visibility = Visibility.Hidden;
                    JapaneseClassicWhite.Visibility = Visibility.Hidden;
                    JapaneseClassicBlack.Visibility = Visibility.Hidden;
                    JapaneseClassicSnow.Visibility = Visibility.Hidden;
                }
            }
            else if (currentKeyboardColorType == KeyboardColorType.Snow)
            {
                if (currentKeyboardSeries == KeyboardSeries.SYROVO_Hybrid || currentKeyboardSeries == KeyboardSeries.SYROVO_Classic_TypeS)
                {
                    JapaneseHybridWhite.Visibility = Visibility.Hidden;
                    JapaneseHybridBlack.Visibility = Visibility.Hidden;
                    JapaneseHybridSnow.Visibility = Visibility.Hidden;
                    JapaneseClassicWhite.Visibility = Visibility.Hidden;
                    JapaneseClassicBlack.Visibility = Visibility.Hidden;
                    JapaneseClassicSnow.Visibility = Visibility.Visible;
                }
                else
                {
                    JapaneseHybridWhite.Visibility = Visibility.Hidden;
                    JapaneseHybridBlack.Visibility = Visibility.Hidden;
                    JapaneseHybridSnow.Visibility = Visibility.Visible;
                    JapaneseClassicWhite.Visibility = Visibility.Hidden;
                    JapaneseClassicBlack.Visibility = Visibility.Hidden;
                    JapaneseClassicSnow.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                JapaneseHybridWhite.Visibility = Visibility.Hidden;
                JapaneseHybridBlack.Visibility = Visibility.Visible;
                JapaneseHybridSnow.Visibility = Visibility.Hidden;
                JapaneseClassicWhite.Visibility = Visibility.Hidden;
                JapaneseClassicBlack.Visibility = Visibility.Hidden;
                JapaneseClassicSnow.Visibility = Visibility.Hidden;
            }

            // 変数の初期化
            rootGrid = Japanese.Children.OfType<StackPanel>().First();

            // 特殊なキーの幅調整
            Dictionary<int, int> changeWidthKeys = new Dictionary<int, int>()
            {
                {54,51}, // Tab
                {40,59}, // CapsLock,LeftShift,RightShift
                {27,71}, // LeftCtrl and RightCtrl
                {8,91}, // Space
            };

            // BackSpace (13) and key 4 get a right margin of 9.
            Dictionary<int, int> changeRightMarginKeys = new Dictionary<int, int>()
            {
                {13,9}, // BackSpace
                {4,9}, // LeftFn and RightFn 
            };

            List<int> changeAlignmentCenters = new List<int>()
            {
                8, // Space 
            };

            // The counts sum to 69, matching the starting keyNumber: row 1 takes 69 to 55, row 2
            // 54 to 42, row 3 41 to 28, row 4 27 to 14 and row 5 13 to 1. The Enter key's number
            // still uses a slot in its row even though no key is added for it.
            int[] countPerLine = new int[] { 15, 13, 14, 14, 13 };
            WrapPanel[] wrapPanels = new WrapPanel[] { WrapJapanese1, WrapJapanese2, WrapJapanese3, WrapJapanese4, WrapJapanese5 };

            // 後ろから作っていく
            int keyNumber = 69;
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < countPerLine[i]; j++)
                {
                    // For Enter, this control is only read for its circle-image margin and is
                    // never added to a row.
                    VirtualKey virtualKey = viewModel.resourceManager.GetVirtualKey(keyNumber, wrapPanels[i].Children);

                    // 日本語レイアウトだとEnterは別処理が必要
                    if (keyNumber == ConstDefinition.KeyNumber_JapaneseLayout_Enter)
                    {
                        // Decrementing before continue keeps the numbering in step, because
                        // continue skips the decrement at the end of the loop body while j still
                        // advances.
                        keyNumber--;
                        // The margin copied from the fetched control is adjusted and assigned to
                        // the separate Enter element, which is the Enter control that
                        // UpdateKeyboard refreshes for this layout.
                        Thickness circleImageMargin = virtualKey.ShortCutCircleImage.Margin;
                        circleImageMargin.Left = 9;
                        circleImageMargin.Bottom = 2;
                        Enter.ShortCutCircleImage.Margin = circleImageMargin;
                        Enter.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Right;
                        continue;
                    }

                    // Same 35 by 35 default as the English layout; Space (8) is widened to 91 and
                    // key 40 to 59.
                    virtualKey.Width = virtualKey.Height = 35;

                    if (changeWidthKeys.ContainsKey(keyNumber))
                    {
                        virtualKey.Width = changeWidthKeys[keyNumber];
                    }

                    if (changeAlignmentCenters.Contains(keyNumber))
                    {
                        virtualKey.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                    }

                    // The margin is edited as a copy and written back below, because Thickness is
                    // a value type.
                    Thickness margin = virtualKey.Margin;

                    if (changeRightMarginKeys.ContainsKey(keyNumber))
                    {
                        margin.Right = changeRightMarginKeys[keyNumber];
                    }

                    virtualKey.Margin = margin;

                    // FnModeに影響を受けるキーは記録する
                    if (keyNumber == ConstDefinition.KeyNumber_JapaneseLayout_LeftFn)
                    {
                        // Both Fn keys are kept for InitializeKeyboard, which runs after this
                        // method returns and hides one of them.
                        JapaneseFnKeyLeft = virtualKey;
                    }

                    if (keyNumber == ConstDefinition.KeyNumber_JapaneseLayout_RightFn)
                    {
                        JapaneseFnKeyRight = virtualKey;
                    }

                    virtualKey.KeyNumber = keyNumber;
                    wrapPanels[i].Children.Add(virtualKey);
                    keyNumber--;
                }
            }
        }
    }
}
