namespace AddinExpress.AddIns.xlSplitTableWizard.Localization {
    /// <summary>
    ///   A strongly-typed resource class for the strings in messages.resx.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class messages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("AddinExpress.AddIns.xlSplitTableWizard.Localization.messages", typeof(messages).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static string FolderPathError => ResourceManager.GetString("FolderPathError", resourceCulture);
        internal static string RangeContainsHiddenColumns => ResourceManager.GetString("RangeContainsHiddenColumns", resourceCulture);
        internal static string msgErrorWrongSelection => ResourceManager.GetString("msgErrorWrongSelection", resourceCulture);
        internal static string msgFileExistsFormat => ResourceManager.GetString("msgFileExistsFormat", resourceCulture);
        internal static string msgFinalDuplicateRowsNotFound => ResourceManager.GetString("msgFinalDuplicateRowsNotFound", resourceCulture);
        internal static string msgFinalWorkBookCount => ResourceManager.GetString("msgFinalWorkBookCount", resourceCulture);
        internal static string msgFinalWorkBookCountOne => ResourceManager.GetString("msgFinalWorkBookCountOne", resourceCulture);
        internal static string msgFinalWorkSheetCount => ResourceManager.GetString("msgFinalWorkSheetCount", resourceCulture);
        internal static string msgFinalWorkSheetCountOne => ResourceManager.GetString("msgFinalWorkSheetCountOne", resourceCulture);
        internal static string msgNoCorrectCharacterWB => ResourceManager.GetString("msgNoCorrectCharacterWB", resourceCulture);
        internal static string msgNoCorrectCharacterWS => ResourceManager.GetString("msgNoCorrectCharacterWS", resourceCulture);
        internal static string msgNotSaveChanges => ResourceManager.GetString("msgNotSaveChanges", resourceCulture);
        internal static string msgPromptDialogSelectSearchRange => ResourceManager.GetString("msgPromptDialogSelectSearchRange", resourceCulture);
        internal static string msgReplaceFileExistsFormat => ResourceManager.GetString("msgReplaceFileExistsFormat", resourceCulture);
        internal static string msgToCreateMoreWorksheets => ResourceManager.GetString("msgToCreateMoreWorksheets", resourceCulture);
        internal static string msgTooManykeyColumnsCaption => ResourceManager.GetString("msgTooManykeyColumnsCaption", resourceCulture);
        internal static string msgTooManykeyColumnsIgnoreSpacesWarningFormat => ResourceManager.GetString("msgTooManykeyColumnsIgnoreSpacesWarningFormat", resourceCulture);
        internal static string msgTooManykeyColumnsWarningFormat => ResourceManager.GetString("msgTooManykeyColumnsWarningFormat", resourceCulture);
        internal static string msgWarningMultipleSheetsSelected1 => ResourceManager.GetString("msgWarningMultipleSheetsSelected1", resourceCulture);
        internal static string msgWarningNoKeyColumnsSelect => ResourceManager.GetString("msgWarningNoKeyColumnsSelect", resourceCulture);
        internal static string msgWarningQueryTableInRange => ResourceManager.GetString("msgWarningQueryTableInRange", resourceCulture);
    }
}
