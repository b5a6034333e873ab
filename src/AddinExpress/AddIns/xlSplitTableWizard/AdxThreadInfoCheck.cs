using AddinExpress.AddIns.Common;
using AddinExpress.AddIns.Templates;
using AddinExpress.AddIns.xlSplitTableWizard.Localization;
using System.Runtime.InteropServices;

namespace AddinExpress.AddIns.xlSplitTableWizard
{
    /// <summary>
    /// The licence gate and its prompts. A registered and activated copy passes silently;
    /// otherwise the trial days left decide, and with none left the user is told and the check
    /// fails.
    /// </summary>
    [ComVisible(false)]
    internal class AdxThreadInfoCheck
    {
        public enum DialogueMode
        {
            BuyTrialActivate,
            BuyOnly,
            OnlyLicense,
            OnlyFinalize
        }

        /// <summary>
        /// True when the add-in runs inside a collection, whose prompts carry the company's name
        /// instead of the product's.
        /// </summary>
        private readonly bool isCollection;

        public AdxThreadInfoCheck(bool isCollection)
        {
            this.isCollection = isCollection;
        }

        private string Caption
        {
            get { return isCollection ? AddIns.Templates.Localization.strings.CompanyName : strings.ProductNameShort; }
        }

        private static bool IsLicensed(AdxThreadInfo info)
        {
            return info.RegisteredVersion && info.ActivatedVersion;
        }

        /// <summary>
        /// Passes a licensed copy, and a trial copy with at least TRIAL_MIN_DAYS_LEFT days left,
        /// warning when no more than TRIAL_WARNING_DAYS_LEFT are left.
        /// </summary>
        public bool Execute(AdxThreadInfo info)
        {
            if (IsLicensed(info))
                return true;
            if (info.TrialDays < Consts.TRIAL_MIN_DAYS_LEFT)
            {
                Messages.ShowWarning(AddinImages.split_table_all_16_64, strings.TrialExpired, Caption);
                return false;
            }
            if (info.TrialDays <= Consts.TRIAL_WARNING_DAYS_LEFT)
                Messages.ShowInformation(AddinImages.split_table_all_16_64, string.Format(strings.TrialDaysLeftFormat, info.TrialDays), Caption);
            return true;
        }

        /// <summary>
        /// The same gate; exist tells whether the copy is unlicensed, so that the gate's own prompt
        /// stands in for the caller's about box.
        /// </summary>
        public bool Execute(AdxThreadInfo info, out bool exist)
        {
            exist = !IsLicensed(info);
            return Execute(info);
        }

        /// <summary>
        /// The prompt of each mode for an unlicensed copy: trial state at startup, a purchase
        /// reminder after a result, the licence state alone, and nothing when the wizard closes.
        /// </summary>
        public bool Execute(AdxThreadInfoProperties properties, DialogueMode mode, DisplayModeParameters parameters)
        {
            using (AdxThreadInfo info = new AdxThreadInfo(properties))
            {
                if (IsLicensed(info) || mode == DialogueMode.OnlyFinalize)
                    return IsLicensed(info);
                string text = info.TrialDays < Consts.TRIAL_MIN_DAYS_LEFT ? strings.TrialExpired : string.Format(strings.TrialDaysLeftFormat, info.TrialDays);
                if (mode == DialogueMode.BuyOnly)
                    text = strings.BuyReminder;
                Messages.ShowInformation(AddinImages.split_table_all_16_64, text, Caption);
                return false;
            }
        }
    }
}
