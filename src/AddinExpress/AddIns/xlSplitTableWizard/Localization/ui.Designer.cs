namespace AddinExpress.AddIns.xlSplitTableWizard.Localization {
    /// <summary>
    ///   A strongly-typed resource class for the strings in ui.resx.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ui {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("AddinExpress.AddIns.xlSplitTableWizard.Localization.ui", typeof(ui).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static string COLUMN_NAME_FORMAT_IF_HAS_HEADER => ResourceManager.GetString("COLUMN_NAME_FORMAT_IF_HAS_HEADER", resourceCulture);
        internal static string COLUMN_NAME_FORMAT_IF_NO_HEADER => ResourceManager.GetString("COLUMN_NAME_FORMAT_IF_NO_HEADER", resourceCulture);
        internal static string CaptionInterruptSearching => ResourceManager.GetString("CaptionInterruptSearching", resourceCulture);
        internal static string DefaultFileName => ResourceManager.GetString("DefaultFileName", resourceCulture);
        internal static string DescriptionSelectFolderDialog => ResourceManager.GetString("DescriptionSelectFolderDialog", resourceCulture);
        internal static string EXCEL_STATUSBAR_PROCESS_ACTION_MESSAGE => ResourceManager.GetString("EXCEL_STATUSBAR_PROCESS_ACTION_MESSAGE", resourceCulture);
        internal static string FirstRangeRowContentSSR => ResourceManager.GetString("FirstRangeRowContentSSR", resourceCulture);
        internal static string NamesColumnSSR => ResourceManager.GetString("NamesColumnSSR", resourceCulture);
        internal static string RibbonTab => ResourceManager.GetString("RibbonTab", resourceCulture);
        internal static string RibbonTabCollection144 => ResourceManager.GetString("RibbonTabCollection144", resourceCulture);
        internal static string ValueDelimiterComma => ResourceManager.GetString("ValueDelimiterComma", resourceCulture);
        internal static string ValueDelimiterLineBreak => ResourceManager.GetString("ValueDelimiterLineBreak", resourceCulture);
        internal static string ValueDelimiterSemicolon => ResourceManager.GetString("ValueDelimiterSemicolon", resourceCulture);
        internal static string ValueDelimiterSpace => ResourceManager.GetString("ValueDelimiterSpace", resourceCulture);
        internal static string WizardTitle => ResourceManager.GetString("WizardTitle", resourceCulture);
        internal static string btnBack => ResourceManager.GetString("btnBack", resourceCulture);
        internal static string btnCancel => ResourceManager.GetString("btnCancel", resourceCulture);
        internal static string btnClose => ResourceManager.GetString("btnClose", resourceCulture);
        internal static string btnFinish => ResourceManager.GetString("btnFinish", resourceCulture);
        internal static string btnNext => ResourceManager.GetString("btnNext", resourceCulture);
        internal static string btnStop => ResourceManager.GetString("btnStop", resourceCulture);
        internal static string cbApplyToAllFiles => ResourceManager.GetString("cbApplyToAllFiles", resourceCulture);
        internal static string cbCopyFormats => ResourceManager.GetString("cbCopyFormats", resourceCulture);
        internal static string cbDataRangeHasHeader => ResourceManager.GetString("cbDataRangeHasHeader", resourceCulture);
        internal static string checkCaption => ResourceManager.GetString("checkCaption", resourceCulture);
        internal static string chedActionBegin => ResourceManager.GetString("chedActionBegin", resourceCulture);
        internal static string chedActionCopyHeader => ResourceManager.GetString("chedActionCopyHeader", resourceCulture);
        internal static string chedActionEnd => ResourceManager.GetString("chedActionEnd", resourceCulture);
        internal static string headerToolTipStep1Caption => ResourceManager.GetString("headerToolTipStep1Caption", resourceCulture);
        internal static string headerToolTipStep1Text => ResourceManager.GetString("headerToolTipStep1Text", resourceCulture);
        internal static string headerToolTipStep2Caption => ResourceManager.GetString("headerToolTipStep2Caption", resourceCulture);
        internal static string headerToolTipStep2Text => ResourceManager.GetString("headerToolTipStep2Text", resourceCulture);
        internal static string headerToolTipStep3Caption => ResourceManager.GetString("headerToolTipStep3Caption", resourceCulture);
        internal static string headerToolTipStep3Text => ResourceManager.GetString("headerToolTipStep3Text", resourceCulture);
        internal static string headerToolTipStep4Caption => ResourceManager.GetString("headerToolTipStep4Caption", resourceCulture);
        internal static string headerToolTipStep4Text => ResourceManager.GetString("headerToolTipStep4Text", resourceCulture);
        internal static string headerToolTipStep5Caption => ResourceManager.GetString("headerToolTipStep5Caption", resourceCulture);
        internal static string headerToolTipStep5Text => ResourceManager.GetString("headerToolTipStep5Text", resourceCulture);
        internal static string labelActionSaveName1 => ResourceManager.GetString("labelActionSaveName1", resourceCulture);
        internal static string labelActionSaveName2 => ResourceManager.GetString("labelActionSaveName2", resourceCulture);
        internal static string labelAddText => ResourceManager.GetString("labelAddText", resourceCulture);
        internal static string labelCurrentSettings => ResourceManager.GetString("labelCurrentSettings", resourceCulture);
        internal static string labelKeyColumnsCaption => ResourceManager.GetString("labelKeyColumnsCaption", resourceCulture);
        internal static string labelHeaderAndFormatting => ResourceManager.GetString("labelHeaderAndFormatting", resourceCulture);
        internal static string lbActionSaveTo1 => ResourceManager.GetString("lbActionSaveTo1", resourceCulture);
        internal static string lbActionSaveTo2 => ResourceManager.GetString("lbActionSaveTo2", resourceCulture);
        internal static string lbActionSplitTo => ResourceManager.GetString("lbActionSplitTo", resourceCulture);
        internal static string lblFinishMessage => ResourceManager.GetString("lblFinishMessage", resourceCulture);
        internal static string lblRowsCountLabel => ResourceManager.GetString("lblRowsCountLabel", resourceCulture);
        internal static string lblSelectDataRange => ResourceManager.GetString("lblSelectDataRange", resourceCulture);
        internal static string lblSelectedCountSSRFormat => ResourceManager.GetString("lblSelectedCountSSRFormat", resourceCulture);
        internal static string lblSelectedCountSSRFormatS => ResourceManager.GetString("lblSelectedCountSSRFormatS", resourceCulture);
        internal static string lblSingleRangeAction => ResourceManager.GetString("lblSingleRangeAction", resourceCulture);
        internal static string msgTotalKeyColumnsInfoLineFormat => ResourceManager.GetString("msgTotalKeyColumnsInfoLineFormat", resourceCulture);
        internal static string rgSplitTo1 => ResourceManager.GetString("rgSplitTo1", resourceCulture);
        internal static string rgSplitTo2 => ResourceManager.GetString("rgSplitTo2", resourceCulture);
        internal static string rgSplitTo3 => ResourceManager.GetString("rgSplitTo3", resourceCulture);
        internal static string rgWorkSheetName1 => ResourceManager.GetString("rgWorkSheetName1", resourceCulture);
        internal static string rgWorkSheetName2 => ResourceManager.GetString("rgWorkSheetName2", resourceCulture);
        internal static string swwRibbonGroup => ResourceManager.GetString("swwRibbonGroup", resourceCulture);
        internal static string swwRibbonWizardButton => ResourceManager.GetString("swwRibbonWizardButton", resourceCulture);
        internal static string swwRibbonWizardButtonScreenTip => ResourceManager.GetString("swwRibbonWizardButtonScreenTip", resourceCulture);
        internal static string swwRibbonWizardButtonSuperTip => ResourceManager.GetString("swwRibbonWizardButtonSuperTip", resourceCulture);
    }
}
