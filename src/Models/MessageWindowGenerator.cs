/*
 * Puts the program's dialogs behind IMessageWindowGenerator, so callers get back a path or a
 * MessageWindowResult and never handle windows themselves. Every numbered message method only
 * picks its Resources texts, passing null for the buttons it leaves out, and hands them to the
 * private ShowMessage. ShowMessage runs on the UI thread through the Dispatcher and opens a fresh
 * modal MessageWindow. It logs the result at Debug level and returns it to the caller, which waits
 * until the window closes. The two file dialogs are owned by the main window and report a cancel
 * as an empty string, and ShowHelp takes its address from the injected LiteralResourcesLoader.
 */
using DravoTo.Properties;
using DravoTo.Views;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows;

namespace DravoTo.Models
{
    /// <summary>
    /// Shows the numbered messages, the file dialogs and the help page. Each message is one modal
    /// MessageWindow with the texts of its Resources keys; a button without a label is not shown.
    /// </summary>
    public class MessageWindowGenerator : IMessageWindowGenerator
    {
        /// <summary>
        /// Used for the Debug entries of ShowHelp and ShowMessage.
        /// </summary>
        private ILogger logger;
        /// <summary>
        /// Read only by ShowHelp, for HelpUrl.
        /// </summary>
        private LiteralResourcesLoader literalResources;

        /// <summary>
        /// Both dependencies are stored as given, and neither is checked for null here.
        /// </summary>
        public MessageWindowGenerator(ILogger logger, LiteralResourcesLoader literalResources)
        {
            this.logger = logger;
            this.literalResources = literalResources;
        }

        /// <summary>
        /// ファイルを開くダイアログを表示する
        /// </summary>
        /// <returns>選択されたパス。キャンセル時は空文字</returns>
        public string ShowOpenFileDialog(string filter)
        {
            // This is the WPF OpenFileDialog from Microsoft.Win32. Filter takes pairs of a
            // description and a pattern separated by bars, such as "Text|*.txt".
            var dialog = new OpenFileDialog();
            dialog.Filter = filter;
            // ShowDialog returns bool?, and comparing it with true makes both false and null count
            // as a cancel. Passing the main window as owner keeps the dialog over it and blocks it
            // until the dialog closes.
            if (dialog.ShowDialog(Application.Current.MainWindow) == true)
            {
                return dialog.FileName;
            }
            // Returns an empty string rather than null, so callers test for empty to detect a
            // cancel.
            return "";
        }

        /// <summary>
        /// ファイルを保存するダイアログを表示する
        /// </summary>
        /// <returns>選択されたパス。キャンセル時は空文字</returns>
        public string ShowSaveFileDialog(string filter, string defaultFilename)
        {
            // SaveFileDialog asks before overwriting an existing file by default, so the returned
            // path may name a file that already exists.
            var dialog = new SaveFileDialog();
            dialog.Filter = filter;
            // Prefills the name box, and the user may still change the folder or the name.
            dialog.FileName = defaultFilename;
            if (dialog.ShowDialog(Application.Current.MainWindow) == true)
            {
                // FileName is the full path the user chose.
                return dialog.FileName;
            }
            return "";
        }

        /// <summary>
        /// ヘルプページを既定のブラウザで開く
        /// </summary>
        public void ShowHelp()
        {
            // Logged first, so the address appears in the log even when Process.Start throws.
            logger.Debug("open help : " + literalResources.HelpUrl);
            Process.Start(literalResources.HelpUrl);
        }

        /// <summary>
        /// メッセージウィンドウを表示し、押されたボタンを返す
        /// </summary>
        /// <param name="detail">本文</param>
        /// <param name="leftButtonLabel">左ボタン。nullなら表示しない</param>
        /// <param name="centerButtonLabel">中央ボタン。nullなら表示しない</param>
        /// <param name="rightButtonLabel">右ボタン</param>
        private MessageWindowResult ShowMessage(string detail, string leftButtonLabel, string centerButtonLabel, string rightButtonLabel)
        {
            // The unhandled-exception handler of the AppDomain may call from another thread; the
            // window is always made on the UI thread.
            return Application.Current.Dispatcher.Invoke(() =>
            {
                // A new window is made for each message, and nothing is reused between calls.
                var window = new MessageWindow();
                // Labels are passed through unchanged, and the window decides from the nulls which
                // buttons to show.
                window.SetMessage(detail, leftButtonLabel, centerButtonLabel, rightButtonLabel);
                // ShowDialog blocks until the window closes, and Dispatcher.Invoke waits for the
                // delegate. Result is therefore read only after the user has answered, and it
                // reaches the original caller even on another thread.
                window.ShowDialog();
                // Recorded through ILogger.Debug, so it is kept only when the logger passes Debug
                // messages.
                logger.Debug("MessageWindowResult : " + window.Result);
                return window.Result;
            });
        }

        /// <summary>
        /// キーマップ書き込みの確認(書き込み前にバックアップを保存 / 書き込む / キャンセル)
        /// </summary>
        public MessageWindowResult ShowMessage1001()
        {
            // This is the only message with all three buttons, so the caller must tell apart the
            // left, center and right results.
            return ShowMessage(Resources.KeymapPage_WritingSYROVO_Confilmation_DetailLabel, Resources.KeymapPage_WritingSYROVO_Confilmation_LeftButtonLabel, Resources.KeymapPage_WritingSYROVO_Confilmation_CenterButtonLabel, Resources.KeymapPage_WritingSYROVO_Confilmation_RightButtonLabel);
        }

        /// <summary>
        /// ファームウェア書き込みの確認
        /// </summary>
        public MessageWindowResult ShowMessage1002()
        {
            // Two buttons, because null hides the left one.
            return ShowMessage(Resources.FirmupPage_WritingSYROVO_Confilmation_DetailLabel, null, Resources.FirmupPage_WritingSYROVO_Confilmation_CenterButtonLabel, Resources.FirmupPage_WritingSYROVO_Confilmation_RightButtonLabel);
        }

        /// <summary>
        /// 変更を破棄してキーマップページを閉じるかの確認
        /// </summary>
        public MessageWindowResult ShowMessage1003()
        {
            // Same two-button shape as 1002, shown before unsaved keymap changes are discarded.
            return ShowMessage(Resources.KeymapPage_CloseConfilmation_DetailLabel, null, Resources.KeymapPage_CloseConfilmation_CenterButtonLabel, Resources.KeymapPage_CloseConfilmation_RightButtonLabel);
        }

        /// <summary>
        /// 書き込み完了(キーマップ・ファームウェア共通)
        /// </summary>
        public MessageWindowResult ShowMessage1004()
        {
            // A single right button, used after both keymap and firmware writes, so its text must
            // fit both.
            return ShowMessage(Resources.FirmupPage_WritingSYROVO_FinishWriting_DetailLabel, null, null, Resources.FirmupPage_WritingSYROVO_FinishWriting_RightButtonLabel);
        }

        /// <summary>
        /// 設定ファイル読み込み完了
        /// </summary>
        public MessageWindowResult ShowMessage1005()
        {
            // Messages 1005 to 1009 and every 9000-range message except 9001 show only the right
            // button, so each of them is a notice with a single choice.
            return ShowMessage(Resources.KeymapPage_ReadConfigFile_Finish_DetailLabel, null, null, Resources.KeymapPage_ReadConfigFile_Finish_RightButtonLabel);
        }

        /// <summary>
        /// 設定ファイル保存完了
        /// </summary>
        public MessageWindowResult ShowMessage1006()
        {
            return ShowMessage(Resources.KeymapPage_WriteConfigFile_Finish_DetailLabel, null, null, Resources.KeymapPage_WriteConfigFile_Finish_RightButtonLabel);
        }

        /// <summary>
        /// 特殊キーを割り当てたので、Fnレイヤーにも決まったキーを設定した
        /// </summary>
        public MessageWindowResult ShowMessage1007()
        {
            return ShowMessage(Resources.KeymapPage_SpecialKeyAssign_DetailLabel, null, null, Resources.KeymapPage_SpecialKeyAssign_RightButtonLabel);
        }

        /// <summary>
        /// 特殊キー・fn1・fn2のFnレイヤーは変更できない
        /// </summary>
        public MessageWindowResult ShowMessage1008()
        {
            // Shown when an edit of the Fn layer is refused for the special, fn1 or fn2 keys. It
            // only reports this and changes nothing.
            return ShowMessage(Resources.KeymapPage_SpecialKey_CantAssign_DetailLabel, null, null, Resources.KeymapPage_SpecialKey_CantAssign_RightButtonLabel);
        }

        /// <summary>
        /// このキーボードはキーマップを変更できない(スタートページ)
        /// </summary>
        public MessageWindowResult ShowMessage1009()
        {
            return ShowMessage(Resources.StartPage_IsKeymapChangeable_DetailLabel, null, null, Resources.StartPage_IsKeymapChangeable_RightButtonLabel);
        }

        /// <summary>
        /// 右Fnキーが変更されている警告(書き込む / キャンセル)
        /// </summary>
        public MessageWindowResult ShowMessage1010()
        {
            // Borrows the center and right labels of the 1001 write confirmation, so this
            // two-button warning reads like that dialog without its backup option.
            return ShowMessage(Resources.KeymapPage_WritingSYROVO_RightFnChangedWarningMsg, null, Resources.KeymapPage_WritingSYROVO_Confilmation_CenterButtonLabel, Resources.KeymapPage_WritingSYROVO_Confilmation_RightButtonLabel);
        }

        /// <summary>
        /// キーボードを読み込めない(スタートページ)
        /// </summary>
        public MessageWindowResult ShowMessage9001()
        {
            // Unlike the other 9000-range messages, this failure also offers a center button, so
            // the caller gets one of two results.
            return ShowMessage(Resources.FailureWindow_CantLoadKeyboard_DetailText, null, Resources.FailureWindow_CantLoadKeyboard_CenterButtonLabel, Resources.FailureWindow_CantLoadKeyboard_RightButtonLabel);
        }

        /// <summary>
        /// ブートファームウェアが動作している(スタートページ)
        /// </summary>
        public MessageWindowResult ShowMessage9002()
        {
            return ShowMessage(Resources.StartPage_BootFirmwareRunning_DetailLabel, null, null, Resources.StartPage_BootFirmwareRunning_RightButtonLabel);
        }

        /// <summary>
        /// 古いファームウェアが動作している(スタートページ)
        /// </summary>
        public MessageWindowResult ShowMessage9003()
        {
            return ShowMessage(Resources.StartPage_OldFirmwareRunning_DetailLabel, null, null, Resources.StartPage_OldFirmwareRunning_RightButtonLabel);
        }

        /// <summary>
        /// ファイルを読み込めない
        /// </summary>
        public MessageWindowResult ShowMessage9004()
        {
            return ShowMessage(Resources.KeymapPage_OpenSettingFile_CannotReadException_DetailText, null, null, Resources.KeymapPage_OpenSettingFile_CannotReadException_RightButtonLabel);
        }

        /// <summary>
        /// 設定ファイルの配列がキーボードと異なる。文言は設定ファイルの配列で決まる
        /// </summary>
        public MessageWindowResult ShowMessage9005(KeyboardLayoutType keyboardLayoutType)
        {
            // The Japanese text is the default, and only KeyboardLayoutType.English switches to
            // the English wording. Any other layout value gets the Japanese text.
            string detail = Resources.KeymapPage_OpenSettingFile_MismatchLayoutError_DetailText_ToJapanese;
            if (keyboardLayoutType == KeyboardLayoutType.English)
            {
                detail = Resources.KeymapPage_OpenSettingFile_MismatchLayoutError_DetailText_ToEnglish;
            }
            // Both wordings share the same right button label.
            return ShowMessage(detail, null, null, Resources.KeymapPage_OpenSettingFile_MismatchLayoutError_RightButtonLabel);
        }

        /// <summary>
        /// 新しいバージョンのツールで作られた設定ファイル
        /// </summary>
        public MessageWindowResult ShowMessage9006()
        {
            return ShowMessage(Resources.KeymapPage_OpenSettingFile_NewerVersionException_DetailText, null, null, Resources.KeymapPage_OpenSettingFile_NewerVersionException_RightButtonLabel);
        }

        /// <summary>
        /// ファイルに書き込めない
        /// </summary>
        public MessageWindowResult ShowMessage9007()
        {
            return ShowMessage(Resources.KeymapPage_OpenSettingFile_CannotWriteException_DetailText, null, null, Resources.KeymapPage_OpenSettingFile_CannotWriteException_RightButtonLabel);
        }

        /// <summary>
        /// ディスクの空きがない
        /// </summary>
        public MessageWindowResult ShowMessage9008()
        {
            return ShowMessage(Resources.KeymapPage_DiskFullException_DetailLabel, null, null, Resources.KeymapPage_DiskFullException_RightButtonLabel);
        }

        /// <summary>
        /// キーボードへの書き込みに失敗した(キーマップ・ファームウェア共通)
        /// </summary>
        public MessageWindowResult ShowMessage9009()
        {
            // Shared by keymap and firmware write failures, as 1004 is shared by their successes.
            return ShowMessage(Resources.KeymapPage_KeymapPage_WritingSYROVO_WriteError_DetailText, null, null, Resources.KeymapPage_KeymapPage_WritingSYROVO_WriteError_RightButtonLabel);
        }

        /// <summary>
        /// 更新確認でネットワークエラー
        /// </summary>
        public MessageWindowResult ShowMessage9010()
        {
            return ShowMessage(Resources.HelpMenu_UpdateCheck_NetworkError_DetailLabel, null, null, Resources.HelpMenu_UpdateCheck_NetworkError_RightButtonLabel);
        }

        /// <summary>
        /// メモリ不足
        /// </summary>
        public MessageWindowResult ShowMessage9011()
        {
            return ShowMessage(Resources.MainWindow_OutOfMemoryException_DetailLabel, null, null, Resources.MainWindow_OutOfMemoryException_RightButtonLabel);
        }

        /// <summary>
        /// 予期しない例外
        /// </summary>
        public MessageWindowResult ShowMessage9012()
        {
            return ShowMessage(Resources.MainWindow_AnyException_DetailLabel, null, null, Resources.MainWindow_AnyException_RightButtonLabel);
        }

        /// <summary>
        /// ファームウェアファイルが不正、または別のキーボード用
        /// </summary>
        public MessageWindowResult ShowMessage9014()
        {
            return ShowMessage(Resources.FirmupPage_InvalidFirmData_DetailLabel, null, null, Resources.FirmupPage_InvalidFirmData_RightButtonLabel);
        }

        /// <summary>
        /// 動作環境が壊れている
        /// </summary>
        public MessageWindowResult ShowMessage9015()
        {
            return ShowMessage(Resources.MainWindow_EnvironmentBrokenException_DetailLabel, null, null, Resources.MainWindow_EnvironmentBrokenException_RightButtonLabel);
        }

        /// <summary>
        /// 更新確認でプロキシ認証に失敗
        /// </summary>
        public MessageWindowResult ShowMessage9016()
        {
            // Sibling of 9010: both come from the update check, and this one covers a proxy that
            // rejects the credentials.
            return ShowMessage(Resources.HelpMenu_UpdateCheck_ProxyAuthenticationError_DetailLabel, null, null, Resources.HelpMenu_UpdateCheck_ProxyAuthenticationError_RightButtonLabel);
        }

        /// <summary>
        /// システムドライブ直下には保存できない
        /// </summary>
        public MessageWindowResult ShowMessage9017()
        {
            return ShowMessage(Resources.KeymapPage_WriteToSystemDriveError_DetailLabel, null, null, Resources.KeymapPage_WriteToSystemDriveError_RightButtonLabel);
        }

        /// <summary>
        /// パスが長すぎる
        /// </summary>
        public MessageWindowResult ShowMessage9018()
        {
            // Like 9017, a problem with the save path, reported with a single right button.
            return ShowMessage(Resources.KeymapPage_TooLongPathError_DetailLabel, null, null, Resources.KeymapPage_TooLongPathError_RightButtonLabel);
        }

        /// <summary>
        /// DIPスイッチの設定によりキーマップを変更できない(スタートページ)
        /// </summary>
        public MessageWindowResult ShowMessage9019()
        {
            // Counterpart of 1009 for the case where the DIP switches, not the keyboard model,
            // prevent keymap changes.
            return ShowMessage(Resources.StartPage_IsKeymapChangeable_Dipswtich_DetailLabel, null, null, Resources.StartPage_IsKeymapChangeable_Dipswtich_RightButtonLabel);
        }

        /// <summary>
        /// キーボードのモードが書き込みに合わない
        /// </summary>
        public MessageWindowResult ShowMessage9020()
        {
            return ShowMessage(Resources.KeymapPage_KeymapPage_WritingSYROVO_ConfigModeError_DetailText, null, null, Resources.KeymapPage_KeymapPage_WritingSYROVO_ConfigModeError_RightButtonLabel);
        }

        /// <summary>
        /// ショートカットに修飾キーが選ばれていない
        /// </summary>
        public MessageWindowResult ShowMessage9021()
        {
            // Shown for a shortcut assignment without a modifier. In the KeymapData codes, the
            // modifier bits sit in the high byte.
            return ShowMessage(Resources.KeymapPage_KeyChange_SetWithoutShortcut_DetailText, null, null, Resources.KeymapPage_KeyChange_SetWithoutShortcut_RightButtonLabel);
        }

        /// <summary>
        /// 設定ファイルにこのファームウェアで割り当てられないキーがある
        /// </summary>
        public MessageWindowResult ShowMessage9022()
        {
            // Differs from 9006: here the file is readable but holds key codes this firmware
            // cannot take.
            return ShowMessage(Resources.KeymapPage_OpenSettingFile_OldFirmVersionException_DetailText, null, null, Resources.KeymapPage_OpenSettingFile_OldFirmVersionException_RightButtonLabel);
        }
    }
}
