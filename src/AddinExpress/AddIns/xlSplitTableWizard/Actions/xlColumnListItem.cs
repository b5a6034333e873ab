/*
 * Holds one column's display name, whether it is a key column, and its position; ToString returns
 * the name so list controls show it.
 */
using System.Runtime.InteropServices;

namespace AddinExpress.AddIns.xlSplitTableWizard.Actions
{
    [ComVisible(false)]
    public sealed class xlColumnListItem
    {
        private string columnName;
        private bool isKeyColumn;
        /// <summary>
        /// -1 until xlColumnList adds the item and sets it to its 1-based position.
        /// </summary>
        private int columnIndex = -1;

        public xlColumnListItem(string AColumnName)
        {
            ColumnName = AColumnName;
        }

        public string ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

        public bool IsKeyColumn
        {
            get { return isKeyColumn; }
            set { isKeyColumn = value; }
        }

        public int ColumnIndex
        {
            get { return columnIndex; }
            set { columnIndex = value; }
        }

        public override string ToString()
        {
            return columnName;
        }
    }
}
