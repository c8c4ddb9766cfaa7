/*
 * Builds the key-assignment keyboard of the keymap page in code and handles a few page-wide input
 * events. The constructor takes the view model from DataContext, subscribes to system preference
 * changes and calls InitializeAssignKeyboard once. That method picks the English or Japanese
 * layout from the keyboard's type number and fills that layout's WrapPanels with three sets of
 * keys: the physical keyboard, the sorted list and the shortcut list. Each set uses its own
 * key-number range: the keyboard counts down from 60 or 69, the sorted list counts up from 61 or
 * 70, and the shortcut list counts up from 300. The mouse handlers return the view model to its
 * normal state after a click outside keys and controls, and the key handler swallows input while
 * the processing overlay is up.
 */
using DravoTo.Events.KeymapPage;
using DravoTo.Models;
using DravoTo.ViewModels;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravoTo.Views
{
    /// <summary>
    /// KeymapPage.xaml の相互作用ロジック
    /// </summary>
    public partial class KeymapPage : UserControl
    {
        /// <summary>
        /// ViewModel.
        /// </summary>
        private KeymapPageViewModel viewModel;

        /// <summary>
        /// KeymapTab外を押されたかどうか.
        /// </summary>
        private bool isMouseDownOther = false;

        /// <summary>
        /// キーボードが初期化済みか.
        /// </summary>
        private bool isInitializedKeyboard = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        public KeymapPage()
        {
            // InitializeComponent must run first because every named element used below, such as
            // Processing, the prompt grids and the WrapPanels, is created by it.
            this.InitializeComponent();

            // 処理中を初期表示
            this.Processing.Visibility = Visibility.Visible;
            // The processing overlay is shown with its keyboard picture hidden.
            // Grid_PreviewKeyDown blocks keys based on the overlay's RootGrid visibility, not on
            // the Visibility set here.
            this.Processing.ProcessingKeyboard.Visibility = Visibility.Hidden;

            // 初回でも対応するためここでも非表示にする
            this.KeymapDipSwitch.ForDialogImage.Visibility = Visibility.Hidden;

            // 言語がフランス語なら横幅を広くする
            if (ToolUtility.GetSystemLocale() == SystemLocaleEnum.France)
            {
                // Only the French locale widens both prompt grids to 320; other locales keep the
                // width given in the markup.
                this.PleaseClickAssignKeyGrid.Width = 320;
                this.PleaseClickVirtualKeyGrid.Width = 320;
            }

            // The view model is only picked up if DataContext already holds a KeymapPageViewModel
            // when the constructor runs; otherwise neither the preference subscription nor the
            // keyboard build happens here.
            if (this.DataContext is KeymapPageViewModel)
            {
                this.viewModel = (KeymapPageViewModel) this.DataContext;

                // UserPreferenceChanged is a static event raised by the system, so this handler
                // receives changes for as long as it stays subscribed, whether or not the page is
                // shown.
                SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;

                // Runs the one-time keyboard build. It needs viewModel set on the line above,
                // because the builders read keyboardLibrary, keyboardData and resourceManager from
                // it.
                this.InitializeAssignKeyboard();
            }
        }

        /// <summary>
        /// Set system event setting.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Event parameter.</param>
        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            // Only the General category triggers a refresh; changes in every other preference
            // category are ignored.
            if (e.Category == UserPreferenceCategory.General)
            {
                // Republishes the current keymap with FnMode.Normal through the event aggregator,
                // so subscribers get the assignments again after the system setting changed.
                this.viewModel.eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(this.viewModel.keyboardData.Keymap, FnMode.Normal));
            }
        }

        /// <summary>
        /// KeyDown.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Event parameter.</param>
        private void PreviewMouseLeftButtonDownCommand(object sender, MouseButtonEventArgs e)
        {
#pragma warning disable SA1011  // Closing square brackets must be spaced correctly
#pragma warning disable SA1009  // Closing brackets must be spaced correctly
            // Clicks whose source is one of these controls count as clicks on something
            // interactive and leave the state alone. The test compares exact runtime types, so a
            // class derived from one of these, for example a subclass of ToggleButton, does not
            // match and counts as an outside click.
            Type[] types = new Type[]
            {
                typeof(AssignKey),
                typeof(VirtualKeyboard),
                typeof(System.Windows.Controls.Primitives.ToggleButton),
                typeof(RadioButton),
                typeof(Image),
                typeof(TextBlock),
                typeof(TabItem),
                typeof(AssignFnKey)
            };
#pragma warning restore SA1009  // Closing brackets must be spaced correctly
#pragma warning restore SA1011  // Closing square brackets must be spaced correctly

            foreach (var type in types)
            {
                if (e.Source.GetType() == type)
                {
                    return;
                }
            }

            this.viewModel.logger.Debug("Clicked Type is " + e.Source.GetType().FullName);
            // Only the flag is set here; the state change waits for the matching button-up in
            // PreviewMouseLeftButtonUpCommand. Example: a press on the page background followed by
            // a release over a key still runs ChangeToNormalState once.
            this.isMouseDownOther = true;
        }

        /// <summary>
        /// KeyUp.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Event parameter.</param>
        private void PreviewMouseLeftButtonUpCommand(object sender, MouseButtonEventArgs e)
        {
            if (this.isMouseDownOther)
            {
                // The flag is cleared before the call, so a later release without a fresh outside
                // press does nothing.
                this.isMouseDownOther = false;
                this.viewModel.ChangeToNormalState();
            }
        }

        /// <summary>
        /// Initializes assign key UI list for shortcut keyboard English.
        /// </summary>
        private void PrepareAssignKeyForShortCutKeyboardEnglish()
        {
            // Each inner array is one row of usage IDs, and row i goes into wrapPanels[i]. The
            // list may therefore hold at most seven rows; an eighth would throw
            // IndexOutOfRangeException on the panel array.
            int[][] usageIdLists = this.viewModel.keyboardLibrary.GetShortCutEnglishUsageIdList();
            WrapPanel[] wrapPanels = new WrapPanel[] { this.WrapEnglishShortCutKeyboard1, this.WrapEnglishShortCutKeyboard2, this.WrapEnglishShortCutKeyboard3, this.WrapEnglishShortCutKeyboard4 , this.WrapEnglishShortCutKeyboard5, this.WrapEnglishShortCutKeyboard6, this.WrapEnglishShortCutKeyboard7};
            int keyNumber = 0;
            // Shortcut keys are numbered from 300 upward, continuing across rows: if row 0 has 10
            // IDs, row 1 starts at 310. The Japanese shortcut builder uses the same offset, but
            // only one layout is built per page.
            int keyNumberOffset = 300;

            for (int i = 0; i < usageIdLists.Count(); i++)
            {
                for (int j = 0; j < usageIdLists[i].Count(); j++)
                {
                    // GetAssignKey receives the target panel's Children along with the number; the
                    // returned key is still added to that panel explicitly further down.
                    AssignKey assignKey = this.viewModel.resourceManager.GetAssignKey(keyNumber + keyNumberOffset, wrapPanels[i].Children);
                    assignKey.Width = assignKey.Height = 35;
                    var margin = assignKey.Margin;
                    margin.Right = 2;
                    assignKey.Margin = margin;
                    // Unlike keyboard keys, shortcut keys are marked IsShortCut and carry a
                    // UsageId. Their KeyNumber is not set; the number only goes to GetAssignKey.
                    assignKey.IsShortCut = true;
                    assignKey.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                    assignKey.UsageId = usageIdLists[i][j];
                    wrapPanels[i].Children.Add(assignKey);
                    keyNumber++;
                }
            }
        }

        /// <summary>
        /// Initializes assign key UI list for English.
        /// </summary>
        private void PrepareAssignKeyForKeyboardEnglish()
        {
            // 一部のサイズが異なるキーのセット
#pragma warning disable SA1011  // Closing square brackets must be spaced correctly
#pragma warning disable SA1009  // Closing brackets must be spaced correctly
            Dictionary<int, int> widthKeyDictionary = new Dictionary<int, int>
            {
                { 45, 53 },
                { 32, 54 },
                { 31, 63 },
                { 19, 81 },
                { 18, 80 },
                { 7, 63 },
                { 6, 35 },
                { 5, 36 },
                { 4, 51 },
                { 3, 214 },
                { 2, 51 },
            };
#pragma warning restore SA1009  // Closing brackets must be spaced correctly
#pragma warning restore SA1011  // Closing square brackets must be spaced correctly

            // 一部のキーで 中央合わせのキーのセット
            List<int> centerKeyList = new List<int>();
            // The center and right lists are applied one after the other, so a number in both
            // would end up right-aligned. None of the numbers listed here is in both.
            centerKeyList.Add(3);

            // 一部のキーで 右寄せのキーのセット
            List<int> rightKeyList = new List<int>();
            rightKeyList.Add(2);
            rightKeyList.Add(7);
            rightKeyList.Add(19);
            rightKeyList.Add(32);

            // 配置
            int[] countPerLine = new int[] { 15, 14, 13, 13, 5 };
            // One panel per row, matched by index to countPerLine. The loop walks these counts,
            // not the panels' existing children.
            WrapPanel[] wrapPanels = new WrapPanel[] { this.WrapEnglishKeyboard1, this.WrapEnglishKeyboard2, this.WrapEnglishKeyboard3, this.WrapEnglishKeyboard4 , this.WrapEnglishKeyboard5 };

            // 鍵盤
            int keyNumber = 43 + 17; // 英語の初期値

            // Key numbers count down from 60, because the row counts 15 + 14 + 13 + 13 + 5 add up
            // to 60. Row 0 holds 60..46, row 1 holds 45..32, row 2 holds 31..19, row 3 holds 18..7
            // and row 4 holds 5..1.
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < countPerLine[i]; j++)
                {
                    // この位置には後でFnキーを配置するので、キー番号だけ進める
                    if (keyNumber == ConstDefinition.KeyNumber_EnglishLayout_Fn)
                    {
                        // The skipped number still uses up one of the row's slots, because
                        // continue ends this j iteration. That row therefore gets one AssignKey
                        // fewer, and the Fn key appended after the loop fills the gap.
                        keyNumber--;
                        continue;
                    }
                    else
                    {
                        // キーを生成
                        AssignKey assignKey = this.viewModel.resourceManager.GetAssignKey(keyNumber, wrapPanels[i].Children);

                        // configを反映
                        assignKey.Width = assignKey.Height = 35;

                        // 一部のキーの幅を変更
                        if (widthKeyDictionary.ContainsKey(keyNumber))
                        {
                            // Widths are keyed by key number, so changing the start value or the
                            // row counts would move these widths onto other keys. For example,
                            // number 3 falls in row 4 and gets 214.
                            assignKey.Width = widthKeyDictionary[keyNumber];
                        }

                        // 一部のキーで 中央合わせのキーのセット
                        if (centerKeyList.Contains(keyNumber))
                        {
                            assignKey.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                        }

                        // 一部のキーで 右寄せのキーのセット
                        if (rightKeyList.Contains(keyNumber))
                        {
                            assignKey.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Right;
                        }

                        // 右の隙間を設定し、最下段の先頭キーは左に余白を空ける
                        var margin = assignKey.Margin;
                        margin.Right = 2;
                        if (keyNumber == ConstDefinition.KeyNumber_EnglishLayout_LeftAlt)
                        {
                            // The left margin pushes that key and everything after it in its
                            // WrapPanel to the right. WrapPanel has no column alignment, so the
                            // offset comes only from margins.
                            margin.Left = 60;
                        }

                        assignKey.Margin = margin;

                        // キーナンバーをセットして　UIを追加
                        assignKey.KeyNumber = keyNumber;
                        // Keys are appended in descending number order, so each row starts with
                        // its highest number, and row 0 begins with 60.
                        wrapPanels[i].Children.Add(assignKey);

                        // 次のキー番号に進める
                        keyNumber--;
                    }
                }
            }

            // FnKeyの表示
            int fnKeyRowIndex = countPerLine.Count() - 2;
            // countPerLine.Count() - 2 is index 3, the row that ended at the skipped number 6. This
            // call must come after the loop so the Fn key lands last in that row.
            AssignFnKey assignFnKey = this.viewModel.resourceManager.GetAssignFnKey(wrapPanels[fnKeyRowIndex].Children);
            // The Fn key gets a fixed 36 x 35 size and no KeyNumber; it comes from GetAssignFnKey
            // rather than GetAssignKey.
            assignFnKey.Width = 36;
            assignFnKey.Height = 35;
            var assignFnKeyMargin = assignFnKey.Margin;
            assignFnKeyMargin.Right = 2;
            assignFnKey.Margin = assignFnKeyMargin;
            wrapPanels[fnKeyRowIndex].Children.Add(assignFnKey);
        }

        /// <summary>
        /// Initializes assign key UI list for sorted English.
        /// </summary>
        private void PrepareAssignKeyForSortedEnglish()
        {
            int[][] usageIdLists;
            // Keyboards for which CheckIsShortcutEnable returns true get the current sorted list;
            // the rest get the old-type list. The number of sorted keys, and so how far the range
            // from 61 reaches, depends on this check.
            if (this.viewModel.CheckIsShortcutEnable(this.viewModel.keyboardData))
            {
                usageIdLists = this.viewModel.keyboardLibrary.GetSortedEnglishUsageIdList();
            }
            else
            {
                usageIdLists = this.viewModel.keyboardLibrary.GetOldTypeSortedEnglishUsageIdList();
            }

            WrapPanel[] wrapPanels = new WrapPanel[] { this.WrapEnglishSorted1, this.WrapEnglishSorted2, this.WrapEnglishSorted3, this.WrapEnglishSorted4, this.WrapEnglishSorted5, this.WrapEnglishSorted6, this.WrapEnglishSorted7 };
            int keyNumber = 0;
            // Sorted keys are numbered from 61, one above the highest keyboard number 60, counting
            // up across rows. A first row of 12 IDs makes the second row start at 73.
            int keyNumberOffset = 61;

            for (int i = 0; i < usageIdLists.Count(); i++)
            {
                for (int j = 0; j < usageIdLists[i].Count(); j++)
                {
                    AssignKey assignKey = this.viewModel.resourceManager.GetAssignKey(keyNumber + keyNumberOffset, wrapPanels[i].Children);
                    assignKey.Width = assignKey.Height = 35;
                    var margin = assignKey.Margin;
                    // Sorted keys use a 1-pixel right gap, against 2 pixels for English keyboard
                    // and shortcut keys.
                    margin.Right = 1;
                    assignKey.Margin = margin;
                    assignKey.UsageId = usageIdLists[i][j];
                    wrapPanels[i].Children.Add(assignKey);
                    keyNumber++;
                }
            }
        }

        /// <summary>
        /// Initializes assign key UI list for English.
        /// </summary>
        private void PrepareAssignKeyForEnglish()
        {
            // キーボード
            this.PrepareAssignKeyForKeyboardEnglish();

            // ソート済み
            this.PrepareAssignKeyForSortedEnglish();

            // ショートカットキー
            this.PrepareAssignKeyForShortCutKeyboardEnglish();
        }

        /// <summary>
        /// Initializes assign key UI list for shortcut keyboard Japanese.
        /// </summary>
        private void PrepareAssignKeyForShortCutKeyboardJapanese()
        {
            int[][] usageIdLists = this.viewModel.keyboardLibrary.GetShortCutJapaneseUsageIdList();
            WrapPanel[] wrapPanels = new WrapPanel[] { this.WrapJapaneseShortCutKeyboard1, this.WrapJapaneseShortCutKeyboard2, this.WrapJapaneseShortCutKeyboard3, this.WrapJapaneseShortCutKeyboard4, this.WrapJapaneseShortCutKeyboard5, this.WrapJapaneseShortCutKeyboard6, this.WrapJapaneseShortCutKeyboard7 };
            int keyNumber = 0;
            int keyNumberOffset = 300;

            for (int i = 0; i < usageIdLists.Count(); i++)
            {
                for (int j = 0; j < usageIdLists[i].Count(); j++)
                {
                    AssignKey assignKey = this.viewModel.resourceManager.GetAssignKey(keyNumber + keyNumberOffset, wrapPanels[i].Children);
                    assignKey.Width = assignKey.Height = 35;
                    var margin = assignKey.Margin;
                    margin.Right = 2;
                    assignKey.Margin = margin;
                    assignKey.IsShortCut = true;
                    assignKey.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                    assignKey.UsageId = usageIdLists[i][j];
                    wrapPanels[i].Children.Add(assignKey);
                    keyNumber++;
                }
            }
        }

        /// <summary>
        /// Initializes assign key UI list for Japanese.
        /// </summary>
        private void PrepareAssignKeyForKeyboardJapanese()
        {
            // 一部のサイズが異なるキーのセット
            #pragma warning disable SA1011  // Closing square brackets must be spaced correctly
            #pragma warning disable SA1009  // Closing brackets must be spaced correctly
            Dictionary<int, int> widthKeyDictionary = new Dictionary<int, int>
            {
                { 69, 36 },
                { 54, 55 },
                { 45, 34 },
                { 40, 63 },
                { 27, 74 },
                { 20, 34 },
                { 16, 34 },
                { 8, 93 },
                { 6, 34 },
                { 3, 34 },
            };
#pragma warning restore SA1009  // Closing brackets must be spaced correctly
#pragma warning restore SA1011  // Closing square brackets must be spaced correctly

            // 一部のキーで 中央合わせのキーのセット
            List<int> centerKeyList = new List<int>();
            // Key 8 is both widened to 93 by the width dictionary and centered here.
            centerKeyList.Add(8);

            // 一部のキーで 右の隙間を変えるキーのセット
            #pragma warning disable SA1011  // Closing square brackets must be spaced correctly
            #pragma warning disable SA1009  // Closing brackets must be spaced correctly
            Dictionary<int, int> rightKeyDictionary = new Dictionary<int, int>
            {
                { 13, 9 },
                { 4, 10 },
            };
#pragma warning restore SA1009  // Closing brackets must be spaced correctly
#pragma warning restore SA1011  // Closing square brackets must be spaced correctly

            // 配置
            int[] countPerLine = new int[] { 15, 13, 14, 14, 13 };
            // The Japanese layout has different row counts than the English one, so the same key
            // number sits in a different row and panel in each layout.
            WrapPanel[] wrapPanels = new WrapPanel[] { this.WrapJapaneseKeyboard1, this.WrapJapaneseKeyboard2, this.WrapJapaneseKeyboard3, this.WrapJapaneseKeyboard4, this.WrapJapaneseKeyboard5 };

            // 鍵盤
            int keyNumber = 15 + 54; // 日本語の初期値

            // Key numbers count down from 69, because the row counts 15 + 13 + 14 + 14 + 13 add up
            // to 69.
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < countPerLine[i]; j++)
                {
                    // この番号はレイアウトに配置済みのEnterキーを使う
                    if (keyNumber == ConstDefinition.KeyNumber_JapaneseLayout_Enter)
                    {
                        // The Enter key is not generated here; the Enter element from the markup
                        // only gets right alignment. Its number uses up a slot in the current row
                        // without adding a child to the panel, like the English Fn skip.
                        this.Enter.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Right;
                        keyNumber--;
                        continue;
                    }

                    // DIPスイッチの設定に応じてFnキーを配置する
                    if (!this.viewModel.keyboardData.DipSwitch[1] && keyNumber == ConstDefinition.KeyNumber_JapaneseLayout_LeftFn)
                    {
                        // キーを生成
                        AssignFnKey assignFnKey = this.viewModel.resourceManager.GetAssignFnKey(wrapPanels[i].Children);

                        // configを反映
                        assignFnKey.Width = 35;
                        // DipSwitch[1] decides where the Fn key goes: false puts it at the left Fn
                        // number, true at the right Fn number. The number not chosen falls through
                        // to the else branch and becomes an ordinary AssignKey carrying that
                        // number.
                        assignFnKey.Height = 35;

                        var margin = assignFnKey.Margin;
                        margin.Right = 1;

                        // 一部のキーで 右の隙間を変える
                        if (rightKeyDictionary.ContainsKey(keyNumber))
                        {
                            margin.Right = rightKeyDictionary[keyNumber];
                        }

                        assignFnKey.Margin = margin;

                        // The Fn key takes the slot but gets no KeyNumber. keyNumber is still
                        // decremented after the branches, so the keys that follow keep their
                        // numbers.
                        wrapPanels[i].Children.Add(assignFnKey);
                    }
                    else if (this.viewModel.keyboardData.DipSwitch[1] && keyNumber == ConstDefinition.KeyNumber_JapaneseLayout_RightFn)
                    {
                        // キーを生成
                        AssignFnKey assignFnKey = this.viewModel.resourceManager.GetAssignFnKey(wrapPanels[i].Children);

                        // configを反映
                        assignFnKey.Width = 35;
                        assignFnKey.Height = 35;

                        var margin = assignFnKey.Margin;
                        margin.Right = 1;

                        // 一部のキーで 右の隙間を変える
                        if (rightKeyDictionary.ContainsKey(keyNumber))
                        {
                            margin.Right = rightKeyDictionary[keyNumber];
                        }

                        assignFnKey.Margin = margin;

                        // The margin rule is the same as in the left-position branch: 1 pixel, or
                        // the rightKeyDictionary value if that number is listed.
                        wrapPanels[i].Children.Add(assignFnKey);
                    }
                    else
                    {
                        // キーを生成
                        AssignKey assignKey = this.viewModel.resourceManager.GetAssignKey(keyNumber, wrapPanels[i].Children);

                        // configを反映
                        assignKey.Width = assignKey.Height = 35;

                        // 一部のキーの幅を変更
                        if (widthKeyDictionary.ContainsKey(keyNumber))
                        {
                            assignKey.Width = widthKeyDictionary[keyNumber];
                        }

                        // 一部のキーで 中央合わせのキーのセット
                        if (centerKeyList.Contains(keyNumber))
                        {
                            assignKey.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                        }

                        var margin = assignKey.Margin;
                        margin.Right = 1;

                        // 一部のキーで 右の隙間を変える
                        if (rightKeyDictionary.ContainsKey(keyNumber))
                        {
                            // The rightKeyDictionary entries replace the usual 1-pixel gap for
                            // their numbers, whether the slot holds an ordinary key or an Fn key.
                            margin.Right = rightKeyDictionary[keyNumber];
                        }

                        assignKey.Margin = margin;

                        // キーナンバーをセットして　UIを追加
                        assignKey.KeyNumber = keyNumber;
                        // As in English, keys go in descending order, so row 0 begins with 69 and
                        // the last row ends with 1.
                        wrapPanels[i].Children.Add(assignKey);
                    }

                    // 次のキー番号に進める
                    keyNumber--;
                }
            }
        }

        /// <summary>
        /// Initializes assign key UI list for sorted Japanese.
        /// </summary>
        private void PrepareAssignKeyForSortedJapanese()
        {
            int[][] usageIdLists;
            // Uses the same choice as the English sorted list, picking between the current and
            // old-type Japanese lists.
            if (this.viewModel.CheckIsShortcutEnable(this.viewModel.keyboardData))
            {
                usageIdLists = this.viewModel.keyboardLibrary.GetSortedJapaneseUsageIdList();
            }
            else
            {
                usageIdLists = this.viewModel.keyboardLibrary.GetOldTypeSortedJapaneseUsageIdList();
            }

            WrapPanel[] wrapPanels = new WrapPanel[] { this.WrapJapaneseSorted1, this.WrapJapaneseSorted2, this.WrapJapaneseSorted3, this.WrapJapaneseSorted4, this.WrapJapaneseSorted5, this.WrapJapaneseSorted6, this.WrapJapaneseSorted7 };
            int keyNumber = 0;
            // Starts at 70, one above the Japanese keyboard's top number 69, so the first sorted
            // key is 70 and the tenth is 79.
            int keyNumberOffset = 70; // 日本語 keysortedの初期値

            for (int i = 0; i < usageIdLists.Count(); i++)
            {
                for (int j = 0; j < usageIdLists[i].Count(); j++)
                {
                    AssignKey assignKey = this.viewModel.resourceManager.GetAssignKey(keyNumber + keyNumberOffset, wrapPanels[i].Children);
                    assignKey.Width = assignKey.Height = 35;
                    var margin = assignKey.Margin;
                    margin.Right = 1;
                    assignKey.Margin = margin;
                    assignKey.UsageId = usageIdLists[i][j];
                    wrapPanels[i].Children.Add(assignKey);
                    keyNumber++;
                }
            }
        }

        /// <summary>
        /// Initializes assign key UI list for Japanese.
        /// </summary>
        private void PrepareAssignKeyForJapanese()
        {
            // キーボード
            this.PrepareAssignKeyForKeyboardJapanese();

            // ソート済み
            this.PrepareAssignKeyForSortedJapanese();

            // ショートカットキー
            this.PrepareAssignKeyForShortCutKeyboardJapanese();
        }

        /// <summary>
        /// Initializes assign key UI list.
        /// </summary>
        private void InitializeAssignKeyboard()
        {
            // The builders only append to the WrapPanels, so this guard keeps a repeated call from
            // appending a second set of keys.
            if (this.isInitializedKeyboard)
            {
                return;
            }

            // The flag is set before building, so any call made during the build returns at once.
            this.isInitializedKeyboard = true;

            // キーボード種別を取得
            KeyboardLayoutType type = this.viewModel.keyboardLibrary.GetKeyboardLayoutType(this.viewModel.keyboardData.TypeNumber);

            // Only the English layout type gets the English panel; every other type returned by
            // GetKeyboardLayoutType is built as Japanese.
            if (type == KeyboardLayoutType.English)
            {
                this.English.Visibility = Visibility.Visible;
                this.Japanese.Visibility = Visibility.Collapsed;
                this.PrepareAssignKeyForEnglish();
            }
            else
            {
                // Collapsed rather than Hidden, so the unused layout takes no space on the page.
                this.English.Visibility = Visibility.Collapsed;
                this.Japanese.Visibility = Visibility.Visible;
                this.PrepareAssignKeyForJapanese();
            }
        }

        /// <summary>
        /// タブコントロールに選択が変更されたときのイベントハンドラー
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Event parameter.</param>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Event bubbling.
            if (e.Source.GetType() == typeof(TabItem))
            {
                // Marking the event handled stops it from bubbling to ancestors that also listen
                // for SelectionChanged. Sources of any other exact type still bubble.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Event handler when key is pressed.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Event parameter.</param>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The test is on the overlay's RootGrid, not on the Processing control's own
            // Visibility set in the constructor.
            if (this.Processing.RootGrid.Visibility == Visibility.Visible)
            {
                // Handling the preview event keeps the key press from reaching later preview
                // handlers and from raising KeyDown on the elements below, so keys cannot act on
                // the page while processing is shown.
                e.Handled = true;
            }
        }
    }
}
