namespace DravoTo.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DravoTo.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string CompareWindow_CloseButtonLabel {
            get {
                return ResourceManager.GetString("CompareWindow_CloseButtonLabel", resourceCulture);
            }
        }

        public static string CompareWindow_ConfigFileLabel {
            get {
                return ResourceManager.GetString("CompareWindow_ConfigFileLabel", resourceCulture);
            }
        }

        public static string CompareWindow_Description {
            get {
                return ResourceManager.GetString("CompareWindow_Description", resourceCulture);
            }
        }

        public static string CompareWindow_EnglishLayout {
            get {
                return ResourceManager.GetString("CompareWindow_EnglishLayout", resourceCulture);
            }
        }

        public static string CompareWindow_JapaneseLayout {
            get {
                return ResourceManager.GetString("CompareWindow_JapaneseLayout", resourceCulture);
            }
        }

        public static string CompareWindow_KeyboardLabel {
            get {
                return ResourceManager.GetString("CompareWindow_KeyboardLabel", resourceCulture);
            }
        }

        public static string CompareWindow_WindowTitle {
            get {
                return ResourceManager.GetString("CompareWindow_WindowTitle", resourceCulture);
            }
        }

        public static string DipSwitch_JP_ToolTip_Label {
            get {
                return ResourceManager.GetString("DipSwitch_JP_ToolTip_Label", resourceCulture);
            }
        }

        public static string DipSwitch_US_ToolTip_Label {
            get {
                return ResourceManager.GetString("DipSwitch_US_ToolTip_Label", resourceCulture);
            }
        }

        public static string FailureWindow_CantLoadKeyboard_CenterButtonLabel {
            get {
                return ResourceManager.GetString("FailureWindow_CantLoadKeyboard_CenterButtonLabel", resourceCulture);
            }
        }

        public static string FailureWindow_CantLoadKeyboard_DetailText {
            get {
                return ResourceManager.GetString("FailureWindow_CantLoadKeyboard_DetailText", resourceCulture);
            }
        }

        public static string FailureWindow_CantLoadKeyboard_RightButtonLabel {
            get {
                return ResourceManager.GetString("FailureWindow_CantLoadKeyboard_RightButtonLabel", resourceCulture);
            }
        }

        public static string FirmupPage_CautionText {
            get {
                return ResourceManager.GetString("FirmupPage_CautionText", resourceCulture);
            }
        }

        public static string FirmupPage_CurrentFirmVersion {
            get {
                return ResourceManager.GetString("FirmupPage_CurrentFirmVersion", resourceCulture);
            }
        }

        public static string FirmupPage_FileDialog_Filter {
            get {
                return ResourceManager.GetString("FirmupPage_FileDialog_Filter", resourceCulture);
            }
        }

        public static string FirmupPage_InvalidFirmData_DetailLabel {
            get {
                return ResourceManager.GetString("FirmupPage_InvalidFirmData_DetailLabel", resourceCulture);
            }
        }

        public static string FirmupPage_InvalidFirmData_RightButtonLabel {
            get {
                return ResourceManager.GetString("FirmupPage_InvalidFirmData_RightButtonLabel", resourceCulture);
            }
        }

        public static string FirmupPage_LoadFirmdataButtonLabel {
            get {
                return ResourceManager.GetString("FirmupPage_LoadFirmdataButtonLabel", resourceCulture);
            }
        }

        public static string FirmupPage_NextFirmVersion {
            get {
                return ResourceManager.GetString("FirmupPage_NextFirmVersion", resourceCulture);
            }
        }

        public static string FirmupPage_WriteSYROVOLabel {
            get {
                return ResourceManager.GetString("FirmupPage_WriteSYROVOLabel", resourceCulture);
            }
        }

        public static string FirmupPage_WritingSYROVO_Confilmation_CenterButtonLabel {
            get {
                return ResourceManager.GetString("FirmupPage_WritingSYROVO_Confilmation_CenterButtonLabel", resourceCulture);
            }
        }

        public static string FirmupPage_WritingSYROVO_Confilmation_DetailLabel {
            get {
                return ResourceManager.GetString("FirmupPage_WritingSYROVO_Confilmation_DetailLabel", resourceCulture);
            }
        }

        public static string FirmupPage_WritingSYROVO_Confilmation_RightButtonLabel {
            get {
                return ResourceManager.GetString("FirmupPage_WritingSYROVO_Confilmation_RightButtonLabel", resourceCulture);
            }
        }

        public static string FirmupPage_WritingSYROVO_DetailBottomLabel {
            get {
                return ResourceManager.GetString("FirmupPage_WritingSYROVO_DetailBottomLabel", resourceCulture);
            }
        }

        public static string FirmupPage_WritingSYROVO_DetailUpLabel {
            get {
                return ResourceManager.GetString("FirmupPage_WritingSYROVO_DetailUpLabel", resourceCulture);
            }
        }

        public static string FirmupPage_WritingSYROVO_FinishWriting_DetailLabel {
            get {
                return ResourceManager.GetString("FirmupPage_WritingSYROVO_FinishWriting_DetailLabel", resourceCulture);
            }
        }

        public static string FirmupPage_WritingSYROVO_FinishWriting_RightButtonLabel {
            get {
                return ResourceManager.GetString("FirmupPage_WritingSYROVO_FinishWriting_RightButtonLabel", resourceCulture);
            }
        }

        public static string HelpMenu_HelpLabel {
            get {
                return ResourceManager.GetString("HelpMenu_HelpLabel", resourceCulture);
            }
        }

        public static string HelpMenu_OpenConfigFileLabel {
            get {
                return ResourceManager.GetString("HelpMenu_OpenConfigFileLabel", resourceCulture);
            }
        }

        public static string HelpMenu_ReturnToInitialLabel {
            get {
                return ResourceManager.GetString("HelpMenu_ReturnToInitialLabel", resourceCulture);
            }
        }

        public static string HelpMenu_RollbackLabl {
            get {
                return ResourceManager.GetString("HelpMenu_RollbackLabl", resourceCulture);
            }
        }

        public static string HelpMenu_SaveConfigFileLabel {
            get {
                return ResourceManager.GetString("HelpMenu_SaveConfigFileLabel", resourceCulture);
            }
        }

        public static string HelpMenu_UpdateCheck_NetworkError_DetailLabel {
            get {
                return ResourceManager.GetString("HelpMenu_UpdateCheck_NetworkError_DetailLabel", resourceCulture);
            }
        }

        public static string HelpMenu_UpdateCheck_NetworkError_RightButtonLabel {
            get {
                return ResourceManager.GetString("HelpMenu_UpdateCheck_NetworkError_RightButtonLabel", resourceCulture);
            }
        }

        public static string HelpMenu_UpdateCheck_ProxyAuthenticationError_DetailLabel {
            get {
                return ResourceManager.GetString("HelpMenu_UpdateCheck_ProxyAuthenticationError_DetailLabel", resourceCulture);
            }
        }

        public static string HelpMenu_UpdateCheck_ProxyAuthenticationError_RightButtonLabel {
            get {
                return ResourceManager.GetString("HelpMenu_UpdateCheck_ProxyAuthenticationError_RightButtonLabel", resourceCulture);
            }
        }

        public static string HelpMenu_UpdateCheckLabel {
            get {
                return ResourceManager.GetString("HelpMenu_UpdateCheckLabel", resourceCulture);
            }
        }

        public static string HelpMenu_VersionLabel {
            get {
                return ResourceManager.GetString("HelpMenu_VersionLabel", resourceCulture);
            }
        }

        public static string KeymapPage_CloseConfilmation_CenterButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_CloseConfilmation_CenterButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_CloseConfilmation_DetailLabel {
            get {
                return ResourceManager.GetString("KeymapPage_CloseConfilmation_DetailLabel", resourceCulture);
            }
        }

        public static string KeymapPage_CloseConfilmation_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_CloseConfilmation_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_DipswLabel {
            get {
                return ResourceManager.GetString("KeymapPage_DipswLabel", resourceCulture);
            }
        }

        public static string KeymapPage_DiskFullException_DetailLabel {
            get {
                return ResourceManager.GetString("KeymapPage_DiskFullException_DetailLabel", resourceCulture);
            }
        }

        public static string KeymapPage_DiskFullException_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_DiskFullException_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_FileDialog_Filter {
            get {
                return ResourceManager.GetString("KeymapPage_FileDialog_Filter", resourceCulture);
            }
        }

        public static string KeymapPage_FunctionKeyLabel {
            get {
                return ResourceManager.GetString("KeymapPage_FunctionKeyLabel", resourceCulture);
            }
        }

        public static string KeymapPage_KeyChange_OverLimitError_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_KeyChange_OverLimitError_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_KeyChange_SetWithoutShortcut_DetailText {
            get {
                return ResourceManager.GetString("KeymapPage_KeyChange_SetWithoutShortcut_DetailText", resourceCulture);
            }
        }

        public static string KeymapPage_KeyChange_SetWithoutShortcut_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_KeyChange_SetWithoutShortcut_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_KeymapPage_WritingSYROVO_ConfigModeError_DetailText {
            get {
                return ResourceManager.GetString("KeymapPage_KeymapPage_WritingSYROVO_ConfigModeError_DetailText", resourceCulture);
            }
        }

        public static string KeymapPage_KeymapPage_WritingSYROVO_ConfigModeError_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_KeymapPage_WritingSYROVO_ConfigModeError_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_KeymapPage_WritingSYROVO_WriteError_DetailText {
            get {
                return ResourceManager.GetString("KeymapPage_KeymapPage_WritingSYROVO_WriteError_DetailText", resourceCulture);
            }
        }

        public static string KeymapPage_KeymapPage_WritingSYROVO_WriteError_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_KeymapPage_WritingSYROVO_WriteError_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_OpenSettingFile_CannotReadException_DetailText {
            get {
                return ResourceManager.GetString("KeymapPage_OpenSettingFile_CannotReadException_DetailText", resourceCulture);
            }
        }

        public static string KeymapPage_OpenSettingFile_CannotReadException_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_OpenSettingFile_CannotReadException_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_OpenSettingFile_CannotWriteException_DetailText {
            get {
                return ResourceManager.GetString("KeymapPage_OpenSettingFile_CannotWriteException_DetailText", resourceCulture);
            }
        }

        public static string KeymapPage_OpenSettingFile_CannotWriteException_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_OpenSettingFile_CannotWriteException_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_OpenSettingFile_MismatchLayoutError_DetailText_ToEnglish {
            get {
                return ResourceManager.GetString("KeymapPage_OpenSettingFile_MismatchLayoutError_DetailText_ToEnglish", resourceCulture);
            }
        }

        public static string KeymapPage_OpenSettingFile_MismatchLayoutError_DetailText_ToJapanese {
            get {
                return ResourceManager.GetString("KeymapPage_OpenSettingFile_MismatchLayoutError_DetailText_ToJapanese", resourceCulture);
            }
        }

        public static string KeymapPage_OpenSettingFile_MismatchLayoutError_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_OpenSettingFile_MismatchLayoutError_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_OpenSettingFile_NewerVersionException_DetailText {
            get {
                return ResourceManager.GetString("KeymapPage_OpenSettingFile_NewerVersionException_DetailText", resourceCulture);
            }
        }

        public static string KeymapPage_OpenSettingFile_NewerVersionException_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_OpenSettingFile_NewerVersionException_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_OpenSettingFile_OldFirmVersionException_DetailText {
            get {
                return ResourceManager.GetString("KeymapPage_OpenSettingFile_OldFirmVersionException_DetailText", resourceCulture);
            }
        }

        public static string KeymapPage_OpenSettingFile_OldFirmVersionException_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_OpenSettingFile_OldFirmVersionException_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_ReadConfigFile_Finish_DetailLabel {
            get {
                return ResourceManager.GetString("KeymapPage_ReadConfigFile_Finish_DetailLabel", resourceCulture);
            }
        }

        public static string KeymapPage_ReadConfigFile_Finish_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_ReadConfigFile_Finish_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_RightFnChangedWarningText {
            get {
                return ResourceManager.GetString("KeymapPage_RightFnChangedWarningText", resourceCulture);
            }
        }

        public static string KeymapPage_SelectAssignKeyLabel {
            get {
                return ResourceManager.GetString("KeymapPage_SelectAssignKeyLabel", resourceCulture);
            }
        }

        public static string KeymapPage_SelectVirtualKeyLabel {
            get {
                return ResourceManager.GetString("KeymapPage_SelectVirtualKeyLabel", resourceCulture);
            }
        }

        public static string KeymapPage_SpecialKey_CantAssign_DetailLabel {
            get {
                return ResourceManager.GetString("KeymapPage_SpecialKey_CantAssign_DetailLabel", resourceCulture);
            }
        }

        public static string KeymapPage_SpecialKey_CantAssign_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_SpecialKey_CantAssign_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_SpecialKeyAssign_DetailLabel {
            get {
                return ResourceManager.GetString("KeymapPage_SpecialKeyAssign_DetailLabel", resourceCulture);
            }
        }

        public static string KeymapPage_SpecialKeyAssign_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_SpecialKeyAssign_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_TabLabel_KeyboardLayout {
            get {
                return ResourceManager.GetString("KeymapPage_TabLabel_KeyboardLayout", resourceCulture);
            }
        }

        public static string KeymapPage_TabLabel_ShortCutKeyboardLayout {
            get {
                return ResourceManager.GetString("KeymapPage_TabLabel_ShortCutKeyboardLayout", resourceCulture);
            }
        }

        public static string KeymapPage_TabLabel_Sorted {
            get {
                return ResourceManager.GetString("KeymapPage_TabLabel_Sorted", resourceCulture);
            }
        }

        public static string KeymapPage_TooLongPathError_DetailLabel {
            get {
                return ResourceManager.GetString("KeymapPage_TooLongPathError_DetailLabel", resourceCulture);
            }
        }

        public static string KeymapPage_TooLongPathError_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_TooLongPathError_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WriteConfigFile_Finish_DetailLabel {
            get {
                return ResourceManager.GetString("KeymapPage_WriteConfigFile_Finish_DetailLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WriteConfigFile_Finish_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_WriteConfigFile_Finish_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WriteSYROVOLabel {
            get {
                return ResourceManager.GetString("KeymapPage_WriteSYROVOLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WriteToSystemDriveError_DetailLabel {
            get {
                return ResourceManager.GetString("KeymapPage_WriteToSystemDriveError_DetailLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WriteToSystemDriveError_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_WriteToSystemDriveError_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WritingSYROVO_Confilmation_CenterButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_WritingSYROVO_Confilmation_CenterButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WritingSYROVO_Confilmation_DetailLabel {
            get {
                return ResourceManager.GetString("KeymapPage_WritingSYROVO_Confilmation_DetailLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WritingSYROVO_Confilmation_LeftButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_WritingSYROVO_Confilmation_LeftButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WritingSYROVO_Confilmation_RightButtonLabel {
            get {
                return ResourceManager.GetString("KeymapPage_WritingSYROVO_Confilmation_RightButtonLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WritingSYROVO_DetailBottomLabel {
            get {
                return ResourceManager.GetString("KeymapPage_WritingSYROVO_DetailBottomLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WritingSYROVO_DetailUpLabel {
            get {
                return ResourceManager.GetString("KeymapPage_WritingSYROVO_DetailUpLabel", resourceCulture);
            }
        }

        public static string KeymapPage_WritingSYROVO_RightFnChangedWarningMsg {
            get {
                return ResourceManager.GetString("KeymapPage_WritingSYROVO_RightFnChangedWarningMsg", resourceCulture);
            }
        }

        public static string MainWindow_AnyException_DetailLabel {
            get {
                return ResourceManager.GetString("MainWindow_AnyException_DetailLabel", resourceCulture);
            }
        }

        public static string MainWindow_AnyException_RightButtonLabel {
            get {
                return ResourceManager.GetString("MainWindow_AnyException_RightButtonLabel", resourceCulture);
            }
        }

        public static string MainWindow_EnvironmentBrokenException_DetailLabel {
            get {
                return ResourceManager.GetString("MainWindow_EnvironmentBrokenException_DetailLabel", resourceCulture);
            }
        }

        public static string MainWindow_EnvironmentBrokenException_RightButtonLabel {
            get {
                return ResourceManager.GetString("MainWindow_EnvironmentBrokenException_RightButtonLabel", resourceCulture);
            }
        }

        public static string MainWindow_OutOfMemoryException_DetailLabel {
            get {
                return ResourceManager.GetString("MainWindow_OutOfMemoryException_DetailLabel", resourceCulture);
            }
        }

        public static string MainWindow_OutOfMemoryException_RightButtonLabel {
            get {
                return ResourceManager.GetString("MainWindow_OutOfMemoryException_RightButtonLabel", resourceCulture);
            }
        }

        public static string MainWindow_StandardTabLabel {
            get {
                return ResourceManager.GetString("MainWindow_StandardTabLabel", resourceCulture);
            }
        }

        public static string MainWindow_WindowTitle {
            get {
                return ResourceManager.GetString("MainWindow_WindowTitle", resourceCulture);
            }
        }

        public static string MultipleStartUp_DetailLabel {
            get {
                return ResourceManager.GetString("MultipleStartUp_DetailLabel", resourceCulture);
            }
        }

        public static string MultipleStartUp_WindowTitle {
            get {
                return ResourceManager.GetString("MultipleStartUp_WindowTitle", resourceCulture);
            }
        }

        public static string ProxyAuthenticationWindow_CancelButtonLabel {
            get {
                return ResourceManager.GetString("ProxyAuthenticationWindow_CancelButtonLabel", resourceCulture);
            }
        }

        public static string ProxyAuthenticationWindow_Password {
            get {
                return ResourceManager.GetString("ProxyAuthenticationWindow_Password", resourceCulture);
            }
        }

        public static string ProxyAuthenticationWindow_ProxyUrl {
            get {
                return ResourceManager.GetString("ProxyAuthenticationWindow_ProxyUrl", resourceCulture);
            }
        }

        public static string ProxyAuthenticationWindow_SubmitButtonLabel {
            get {
                return ResourceManager.GetString("ProxyAuthenticationWindow_SubmitButtonLabel", resourceCulture);
            }
        }

        public static string ProxyAuthenticationWindow_Username {
            get {
                return ResourceManager.GetString("ProxyAuthenticationWindow_Username", resourceCulture);
            }
        }

        public static string ProxyAuthenticationWindow_WindowTitle {
            get {
                return ResourceManager.GetString("ProxyAuthenticationWindow_WindowTitle", resourceCulture);
            }
        }

        public static string SleepControl_10minutes {
            get {
                return ResourceManager.GetString("SleepControl_10minutes", resourceCulture);
            }
        }

        public static string SleepControl_20minutes {
            get {
                return ResourceManager.GetString("SleepControl_20minutes", resourceCulture);
            }
        }

        public static string SleepControl_30minutes {
            get {
                return ResourceManager.GetString("SleepControl_30minutes", resourceCulture);
            }
        }

        public static string SleepControl_40minutes {
            get {
                return ResourceManager.GetString("SleepControl_40minutes", resourceCulture);
            }
        }

        public static string SleepControl_50minutes {
            get {
                return ResourceManager.GetString("SleepControl_50minutes", resourceCulture);
            }
        }

        public static string SleepControl_60minutes {
            get {
                return ResourceManager.GetString("SleepControl_60minutes", resourceCulture);
            }
        }

        public static string SleepControl_NoPowerSaving {
            get {
                return ResourceManager.GetString("SleepControl_NoPowerSaving", resourceCulture);
            }
        }

        public static string SleepControl_ToolTip {
            get {
                return ResourceManager.GetString("SleepControl_ToolTip", resourceCulture);
            }
        }

        public static string SleepSetting_Title {
            get {
                return ResourceManager.GetString("SleepSetting_Title", resourceCulture);
            }
        }

        public static string StartPage_BootFirmwareRunning_DetailLabel {
            get {
                return ResourceManager.GetString("StartPage_BootFirmwareRunning_DetailLabel", resourceCulture);
            }
        }

        public static string StartPage_BootFirmwareRunning_RightButtonLabel {
            get {
                return ResourceManager.GetString("StartPage_BootFirmwareRunning_RightButtonLabel", resourceCulture);
            }
        }

        public static string StartPage_FirmupButtonLabel {
            get {
                return ResourceManager.GetString("StartPage_FirmupButtonLabel", resourceCulture);
            }
        }

        public static string StartPage_IsKeymapChangeable_DetailLabel {
            get {
                return ResourceManager.GetString("StartPage_IsKeymapChangeable_DetailLabel", resourceCulture);
            }
        }

        public static string StartPage_IsKeymapChangeable_Dipswtich_DetailLabel {
            get {
                return ResourceManager.GetString("StartPage_IsKeymapChangeable_Dipswtich_DetailLabel", resourceCulture);
            }
        }

        public static string StartPage_IsKeymapChangeable_Dipswtich_RightButtonLabel {
            get {
                return ResourceManager.GetString("StartPage_IsKeymapChangeable_Dipswtich_RightButtonLabel", resourceCulture);
            }
        }

        public static string StartPage_IsKeymapChangeable_RightButtonLabel {
            get {
                return ResourceManager.GetString("StartPage_IsKeymapChangeable_RightButtonLabel", resourceCulture);
            }
        }

        public static string StartPage_KeymapButtonLabel {
            get {
                return ResourceManager.GetString("StartPage_KeymapButtonLabel", resourceCulture);
            }
        }

        public static string StartPage_LoadingKeyboardLabel {
            get {
                return ResourceManager.GetString("StartPage_LoadingKeyboardLabel", resourceCulture);
            }
        }

        public static string StartPage_OldFirmwareRunning_DetailLabel {
            get {
                return ResourceManager.GetString("StartPage_OldFirmwareRunning_DetailLabel", resourceCulture);
            }
        }

        public static string StartPage_OldFirmwareRunning_RightButtonLabel {
            get {
                return ResourceManager.GetString("StartPage_OldFirmwareRunning_RightButtonLabel", resourceCulture);
            }
        }

        public static string StartPage_RightFnChangedWarningText {
            get {
                return ResourceManager.GetString("StartPage_RightFnChangedWarningText", resourceCulture);
            }
        }

        public static string ToolUtility_KeyboardLayoutTypeName_English {
            get {
                return ResourceManager.GetString("ToolUtility_KeyboardLayoutTypeName_English", resourceCulture);
            }
        }

        public static string ToolUtility_KeyboardLayoutTypeName_EnglishWithoutPrinted {
            get {
                return ResourceManager.GetString("ToolUtility_KeyboardLayoutTypeName_EnglishWithoutPrinted", resourceCulture);
            }
        }

        public static string ToolUtility_KeyboardLayoutTypeName_Japanese {
            get {
                return ResourceManager.GetString("ToolUtility_KeyboardLayoutTypeName_Japanese", resourceCulture);
            }
        }

        public static string ToolUtility_KeyboardLayoutTypeName_JapaneseWithoutPrinted {
            get {
                return ResourceManager.GetString("ToolUtility_KeyboardLayoutTypeName_JapaneseWithoutPrinted", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_0 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_0", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_101 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_101", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_136 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_136", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_138 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_138", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_138_Meta {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_138_Meta", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_139 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_139", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_139_Meta {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_139_Meta", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_144 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_144", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_145 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_145", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_224 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_224", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_225 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_225", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_226 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_226", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_227 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_227", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_228 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_228", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_229 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_229", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_230 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_230", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_231 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_231", resourceCulture);
            }
        }

        public static string ToolUtility_TooltipDescription_53 {
            get {
                return ResourceManager.GetString("ToolUtility_TooltipDescription_53", resourceCulture);
            }
        }

        public static string UpdateCheck_Processing_DetailDownLabel {
            get {
                return ResourceManager.GetString("UpdateCheck_Processing_DetailDownLabel", resourceCulture);
            }
        }

        public static string UpdateCheck_Processing_DetailUpLabel {
            get {
                return ResourceManager.GetString("UpdateCheck_Processing_DetailUpLabel", resourceCulture);
            }
        }

        public static string UpdateResultWindow_ButtonLabel {
            get {
                return ResourceManager.GetString("UpdateResultWindow_ButtonLabel", resourceCulture);
            }
        }

        public static string UpdateResultWindow_CurrentNewestVersionLabel {
            get {
                return ResourceManager.GetString("UpdateResultWindow_CurrentNewestVersionLabel", resourceCulture);
            }
        }

        public static string UpdateResultWindow_DetailTemplateLine1 {
            get {
                return ResourceManager.GetString("UpdateResultWindow_DetailTemplateLine1", resourceCulture);
            }
        }

        public static string UpdateResultWindow_DetailTemplateLine2 {
            get {
                return ResourceManager.GetString("UpdateResultWindow_DetailTemplateLine2", resourceCulture);
            }
        }

        public static string UpdateResultWindow_DetailTemplateLine3 {
            get {
                return ResourceManager.GetString("UpdateResultWindow_DetailTemplateLine3", resourceCulture);
            }
        }

        public static string UpdateResultWindow_FindNewerVersionLabel {
            get {
                return ResourceManager.GetString("UpdateResultWindow_FindNewerVersionLabel", resourceCulture);
            }
        }

        public static string UpdateResultWindow_Title {
            get {
                return ResourceManager.GetString("UpdateResultWindow_Title", resourceCulture);
            }
        }

        public static string VersionWindow_AppTitle {
            get {
                return ResourceManager.GetString("VersionWindow_AppTitle", resourceCulture);
            }
        }

        public static string VersionWindow_Copyright {
            get {
                return ResourceManager.GetString("VersionWindow_Copyright", resourceCulture);
            }
        }

        public static string VersionWindow_WindowTitle {
            get {
                return ResourceManager.GetString("VersionWindow_WindowTitle", resourceCulture);
            }
        }
    }
}
