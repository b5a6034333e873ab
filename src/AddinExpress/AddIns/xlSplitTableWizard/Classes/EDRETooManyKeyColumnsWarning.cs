/*
 * A distinct warning type derived from EAdxExcelAddinWarning that only forwards its message, so
 * callers can catch this case on its own.
 */
using AddinExpress.AddIns.XL;
using System.Runtime.InteropServices;

namespace AddinExpress.AddIns.xlSplitTableWizard.Classes
{
    [ComVisible(false)]
    public class EDRETooManyKeyColumnsWarning : EAdxExcelAddinWarning
    {
        public EDRETooManyKeyColumnsWarning(string message)
            : base(message)
        {
        }
    }
}
