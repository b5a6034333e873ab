/*
 * Pairs a column with the delimiter string used for it; both are fixed at construction through
 * readonly fields.
 */
using System.Runtime.InteropServices;

namespace AddinExpress.AddIns.xlSplitTableWizard.Actions
{
    [ComVisible(false)]
    public sealed class CombinedColumnsItem
    {
        public readonly xlColumnListItem Column;
        public readonly string Delimiter;

        public CombinedColumnsItem(xlColumnListItem column, string delimiter)
        {
            this.Column = column;
            this.Delimiter = delimiter;
        }
    }
}
