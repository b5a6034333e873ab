/*
 * Holds the add-in's fixed values, including column limits, day counts, delimiter choices and
 * character sets for names, and builds the thread-info properties passed to AdxThreadInfoCheck and
 * the marketing helper. Static field initializers set RegSuffixes, and the static constructor then
 * fills ValueDelimiters from localized captions.
 */
using AddinExpress.AddIns.Common;
using AddinExpress.AddIns.Templates;
using AddinExpress.AddIns.xlSplitTableWizard.Classes;
using AddinExpress.AddIns.xlSplitTableWizard.Localization;
using AddinExpress.AddIns.XL;
using AdxStoWThread;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

namespace AddinExpress.AddIns.xlSplitTableWizard
{
    [ComVisible(false)]
    public static class Consts
    {
        public const int QUERYTABLE_WARNING_EXCEL2003_AFTER_SP2_HOTFIX_BUILD = 8000;

        /// <summary>
        /// The ignore-spaces limits are half of the plain ones: 40 of 80, and 200 of 400.
        /// </summary>
        public const int DRE_MAX_KEYCOLUMNS_COUNT_XL2003 = 80;
        public const int DRE_MAX_KEYCOLUMNS_IGNORE_SPACES_COUNT_XL2003 = 40;
        public const int DRE_MAX_KEYCOLUMNS_COUNT_XL2007 = 400;
        public const int DRE_MAX_KEYCOLUMNS_IGNORE_SPACES_COUNT_XL2007 = 200;

        public const int TRIAL_MIN_DAYS_LEFT = 1;
        public const int TRIAL_WARNING_DAYS_LEFT = 5;
        public const int TRIAL_NAGSCREEN_DAYS_PASSED = 5;
        public const int TRIAL_MAX_DAYS = 15;

        public const string ProductVersion = "2.0";
        public const string ShowProductVersion = "2.0";
        /// <summary>
        /// Same GUID as the GuidAttribute on AddinModule, written in braces.
        /// </summary>
        public const string ProductUninstallCode = "{77013752-B289-4C83-81C7-58BB271F4953}";
        public const string ProductHelpFilePath = "http://www.vendor.example/split-table-excel/help/index.php";
        public const string msgAdxThreadError = "The licensing component could not be started. Please reinstall Split Table Wizard for Microsoft Excel.";

        /// <summary>
        /// Version suffix by activation state: an activated copy has none.
        /// </summary>
        public static readonly ReadOnlyDictionary<bool, string> RegSuffixes = new ReadOnlyDictionary<bool, string>(new Dictionary<bool, string> { { true, string.Empty }, { false, " (not activated)" } });

        /// <summary>
        /// Builds a new property set on every call, initialized with the string resources, this
        /// assembly, the product image and the buy-now code; no second resource manager is passed.
        /// </summary>
        public static AdxThreadInfoProperties GetThreadInfoProperties()
        {
            var info = new AdxThreadInfoProperties();
            info.Init(typeof(StoWThreadClass), Localization.strings.ResourceManager, (ResourceManager)null, Assembly.GetExecutingAssembly(), AddinImages.split_table_all_16_64, IxnenexAddinBuyNowUrlCode.SplitTableWizard);
            return info;
        }
        public static readonly ReadOnlyCollection<ValueDelimiter> ValueDelimiters;

        public const string KEYCOLUMN_SEPARATOR = "\t";

        /// <summary>
        /// Runs once before Consts is first used. The array is built first and then wrapped, so
        /// callers get a read-only view in the fixed order semicolon, comma, space, line break,
        /// with integers 0 to 3.
        /// </summary>
        static Consts()
        {
            valueDelimiters = new[] {
                new ValueDelimiter("; ", Localization.ui.ValueDelimiterSemicolon, 0),
                new ValueDelimiter(", ", Localization.ui.ValueDelimiterComma, 1),
                new ValueDelimiter(" ", Localization.ui.ValueDelimiterSpace, 2),
                new ValueDelimiter("\n", Localization.ui.ValueDelimiterLineBreak, 3)
            };

            ValueDelimiters = new ReadOnlyCollection<ValueDelimiter>(valueDelimiters);
        }

        /// <summary>
        /// Backing array holding the same four entries that ValueDelimiters exposes.
        /// </summary>
        private static readonly ValueDelimiter[] valueDelimiters;

        /// <summary>
        /// Each character in these strings is one separate symbol; the verbatim literals keep
        /// backslashes as written, and the doubled quote in the workbook set is a single double
        /// quote.
        /// </summary>
        public const string forbiddenWorkSheetSymbols = @"?/\*:[]'";
        public const string forbiddenWorkBookSymbols = @"<>[]:|*?""'\/.";

    }
}
