/*
 * Returns the split-table tooltip image that matches the current screen DPI, picking one of three
 * resolutions.
 */
using AddinExpress.AddIns.Common;
using System.Runtime.InteropServices;

namespace AddinExpress.AddIns.xlSplitTableWizard
{
    [ComVisible(false)]
    internal static class AddinDPIImages
    {
        public static System.Drawing.Image split_table
        {
            get
            {
                // Thresholds are checked from the highest down: 168 DPI or more gives the
                // double-size image, and 120 to 167 gives the 1.5x image.
                if (DPIUtils.DPI >= 168)
                    return TooltipRes.Split_Table_x2;
                else if (DPIUtils.DPI >= 120)
                    return TooltipRes.Split_Table_x1_5;
                else
                    return TooltipRes.split_table;
            }
        }
    }
}
