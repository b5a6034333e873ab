/*
 * Holds five boolean options stored in the registry under the add-in's options key. The
 * constructor applies the built-in defaults and then calls Load, which reads each option by name,
 * passing the matching default to each read; Save writes all five back under the same names.
 * Changes to the properties stay in memory until Save is called.
 */
using AddinExpress.AddIns.Common;
using System.Runtime.InteropServices;

namespace AddinExpress.AddIns.xlSplitTableWizard.Classes
{
    [ComVisible(false)]
    public class AppOptions
    {
        /// <summary>
        /// Single source of defaults shared by the constructor and Load, so the two cannot
        /// disagree.
        /// </summary>
        private static class Defaults
        {
            public const bool IgnoreExtraSpaces = true;
            public const bool IgnoreEmptyValues = false;
            public const bool MergeUniqueValues = false;
            public const bool MergeNonEmptyValues = false;
            public const bool CopyFormats = true;
        }

        public bool IgnoreExtraSpaces { get; set; }
        public bool IgnoreEmptyValues { get; set; }
        public bool MergeUniqueValues { get; set; }
        public bool MergeNonEmptyValues { get; set; }
        public bool CopyFormats { get; set; }

        public AppOptions()
        {
            IgnoreExtraSpaces = Defaults.IgnoreExtraSpaces;
            IgnoreEmptyValues = Defaults.IgnoreEmptyValues;
            MergeUniqueValues = Defaults.MergeUniqueValues;
            MergeNonEmptyValues = Defaults.MergeNonEmptyValues;
            CopyFormats = Defaults.CopyFormats;

            Load();
        }

        public void Load()
        {
            IgnoreExtraSpaces = adxRegSettings.RegGetBoolValue(AddinManager.OptionsKey, "IgnoreExtraSpaces", Defaults.IgnoreExtraSpaces);
            IgnoreEmptyValues = adxRegSettings.RegGetBoolValue(AddinManager.OptionsKey, "IgnoreEmptyValues", Defaults.IgnoreEmptyValues);
            MergeUniqueValues = adxRegSettings.RegGetBoolValue(AddinManager.OptionsKey, "MergeUniqueValues", Defaults.MergeUniqueValues);
            MergeNonEmptyValues = adxRegSettings.RegGetBoolValue(AddinManager.OptionsKey, "MergeNonEmptyValues", Defaults.MergeNonEmptyValues);
            CopyFormats = adxRegSettings.RegGetBoolValue(AddinManager.OptionsKey, "CopyFormats", Defaults.CopyFormats);
        }

        /// <summary>
        /// Each option is written under the same value name Load reads, so a saved value is what
        /// the next Load returns.
        /// </summary>
        public void Save()
        {
            adxRegSettings.RegSetBoolValue(AddinManager.OptionsKey, "IgnoreExtraSpaces", IgnoreExtraSpaces);
            adxRegSettings.RegSetBoolValue(AddinManager.OptionsKey, "IgnoreEmptyValues", IgnoreEmptyValues);
            adxRegSettings.RegSetBoolValue(AddinManager.OptionsKey, "MergeUniqueValues", MergeUniqueValues);
            adxRegSettings.RegSetBoolValue(AddinManager.OptionsKey, "MergeNonEmptyValues", MergeNonEmptyValues);
            adxRegSettings.RegSetBoolValue(AddinManager.OptionsKey, "CopyFormats", CopyFormats);
        }
    }
}
