/*
 * Lets code written against IProgressControl drive a WinForms ProgressBar: each member forwards
 * straight to the bar, with Position mapped to the bar's Value. No range checks are added, so
 * setting Position outside Minimum to Maximum throws as ProgressBar.Value does.
 */
using AddinExpress.AddIns.Common;
using System.Windows.Forms;

namespace AddinExpress.AddIns.xlSplitTableWizard.Classes
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ProgressBarInterfaceAdapter : IProgressControl
    {
        private ProgressBar progressBar;

        public ProgressBarInterfaceAdapter(ProgressBar AProgressBar)
        {
            this.progressBar = AProgressBar;
        }

        #region IProgressControl Members

        public int Minimum
        {
            get { return this.progressBar.Minimum; }
            set { this.progressBar.Minimum = value; }
        }

        public int Maximum
        {
            get { return this.progressBar.Maximum; }
            set { this.progressBar.Maximum = value; }
        }

        public int Position
        {
            get { return this.progressBar.Value; }
            set { this.progressBar.Value = value; }
        }

        public int Step
        {
            get { return this.progressBar.Step; }
            set { this.progressBar.Step = value; }
        }

        /// <summary>
        /// ProgressBar.PerformStep adds Step to Value and stops at Maximum.
        /// </summary>
        public void PerformStep()
        {
            this.progressBar.PerformStep();
        }

        #endregion IProgressControl Members
    }
}
