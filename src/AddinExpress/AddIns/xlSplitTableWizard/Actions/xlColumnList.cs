/*
 * Keeps an ordered list of column items behind the IList interface, plus a separate KeyColumns
 * list that callers fill themselves. Both Add overloads stamp each new item's ColumnIndex with the
 * list count after the add, so indexes are 1-based positions at the moment of adding.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AddinExpress.AddIns.xlSplitTableWizard.Actions
{
    [ComVisible(false)]
    public sealed class xlColumnList : IList<xlColumnListItem>
    {
        private readonly List<xlColumnListItem> list;
        /// <summary>
        /// Filled by callers and not kept in step with the main list, except that Clear empties
        /// both.
        /// </summary>
        public readonly List<xlColumnListItem> KeyColumns;

        public xlColumnList()
        {
            this.list = new List<xlColumnListItem>();
            KeyColumns = new List<xlColumnListItem>();
        }

        public xlColumnListItem this[string index]
        {
            get
            {
                // Case-insensitive under the current culture; returns null when no name matches,
                // and the first match when names repeat.
                return this.list.Find(item => (item.ColumnName.Equals(index, System.StringComparison.CurrentCultureIgnoreCase)));
            }
        }

        public void Add(string AColumnName)
        {
            xlColumnListItem item = new xlColumnListItem(AColumnName);
            this.list.Add(item);
            // Set after the add, e.g. adding to a list of two items gives ColumnIndex 3.
            item.ColumnIndex = this.list.Count;
        }

        public string[] GetColumnNames()
        {
            string[] aRes = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
                aRes[i] = list[i].ColumnName;
            
            return aRes;
        }

        #region Члены IList<xlColumnListItem>

        public int IndexOf(xlColumnListItem item)
        {
            return list.IndexOf(item);
        }

        /// <summary>
        /// Inserting, or assigning through the int indexer, does not renumber ColumnIndex on this
        /// or any later item.
        /// </summary>
        public void Insert(int index, xlColumnListItem item)
        {
            list.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
        }

        public xlColumnListItem this[int index]
        {
            get
            {
                return list[index];
            }
            set
            {
                list[index] = value;
            }
        }

        #endregion
        #region Члены ICollection<xlColumnListItem>

        /// <summary>
        /// Same numbering as Add(string): the item's ColumnIndex becomes the new count.
        /// </summary>
        public void Add(xlColumnListItem item)
        {
            list.Add(item);
            item.ColumnIndex = list.Count;
        }

        /// <summary>
        /// Emptying KeyColumns too means key selections do not survive a rebuild of the columns.
        /// </summary>
        public void Clear()
        {
            list.Clear();
            KeyColumns.Clear();
        }

        public bool Contains(xlColumnListItem item)
        {
            return list.Contains(item);
        }

        public void CopyTo(xlColumnListItem[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The key flag is cleared even when the item is not in the list; the item is not taken out
        /// of KeyColumns here.
        /// </summary>
        public bool Remove(xlColumnListItem item)
        {
            item.IsKeyColumn = false;
            return list.Remove(item);
        }

        #endregion
        #region Члены IEnumerable<xlColumnListItem>

        public IEnumerator<xlColumnListItem> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #endregion
        #region Члены IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #endregion
    }
}
