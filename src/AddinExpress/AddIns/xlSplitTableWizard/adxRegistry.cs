/*
 * Exposes five boolean options stored under AddinManager.OptionsKey. Each property reads or writes
 * the registry directly on every access, with no caching, passing the default shown in its getter.
 */
using System.Runtime.InteropServices;
using AddinExpress.AddIns.Common;

namespace AddinExpress.AddIns.xlSplitTableWizard {
	#region adxRegistry
	[ComVisible(false)]
	public class adxRegistry 	{
        public bool FirstStart
        {
            get
            {
                // Three of the five options pass true as their default: FirstStart,
                // CheckForUpdatesAtStartup and CheckOnlyRelease.
                return adxRegSettings.RegGetBoolValue(AddinManager.OptionsKey, "FirstStart", true);
            }

            set
            {
                adxRegSettings.RegSetBoolValue(AddinManager.OptionsKey, "FirstStart", value);
            }
        }
        public bool CheckForUpdatesAtStartup
        {
            get
            {
                return adxRegSettings.RegGetBoolValue(AddinManager.OptionsKey, "CheckForUpdatesAtStartup", true);
            }

            set
            {
                adxRegSettings.RegSetBoolValue(AddinManager.OptionsKey, "CheckForUpdatesAtStartup", value);
            }
        }
        public bool UpdateWhenOkClicked
        {
            get
            {
                return adxRegSettings.RegGetBoolValue(AddinManager.OptionsKey, "UpdateWhenOkClicked", false);
            }
            set
            {
                adxRegSettings.RegSetBoolValue(AddinManager.OptionsKey, "UpdateWhenOkClicked", value);
            }
        }

        public bool CheckOnlyRelease
        {
            get
            {
                return adxRegSettings.RegGetBoolValue(AddinManager.OptionsKey, "CheckOnlyRelease", true);
            }

            set
            {
                adxRegSettings.RegSetBoolValue(AddinManager.OptionsKey, "CheckOnlyRelease", value);
            }
        }
		public bool NeedToShow
		{
			get
			{
				// NeedToShow and UpdateWhenOkClicked are the two options that pass false as their
				// default.
				return adxRegSettings.RegGetBoolValue(AddinManager.OptionsKey, "NeedToShow", false);
			} 
			
			set
			{
				adxRegSettings.RegSetBoolValue(AddinManager.OptionsKey, "NeedToShow", value);
			}
		}
	}
	#endregion
}
