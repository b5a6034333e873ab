namespace AddinExpress.AddIns.xlSplitTableWizard.Localization {
    /// <summary>
    ///   A strongly-typed resource class for the strings in strings.resx.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("AddinExpress.AddIns.xlSplitTableWizard.Localization.strings", typeof(strings).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static string BuyReminder => ResourceManager.GetString("BuyReminder", resourceCulture);
        internal static string ProductHelpLink => ResourceManager.GetString("ProductHelpLink", resourceCulture);
        internal static string ProductName => ResourceManager.GetString("ProductName", resourceCulture);
        internal static string ProductNameShort => ResourceManager.GetString("ProductNameShort", resourceCulture);
        internal static string TrialDaysLeftFormat => ResourceManager.GetString("TrialDaysLeftFormat", resourceCulture);
        internal static string TrialExpired => ResourceManager.GetString("TrialExpired", resourceCulture);
    }
}
