// Stand-in for the maker's check-box list (AddinExpress.AddIns.AdxControls.Table): a ListView in details view whose rows (TableNode) have a check box and one value per column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AddinExpress.AddIns.AdxControls
{
    public class TableCheckedChangedEventArgs : EventArgs
    {
        public TableCheckedChangedEventArgs(TableNode node)
        {
            Node = node;
        }

        public TableNode Node { get; }
    }

    public delegate void TableCheckedChangedEventHandler(object sender, TableCheckedChangedEventArgs e);

    public class TableValueChangingEventArgs : CancelEventArgs
    {
        public TableValueChangingEventArgs(TableNode node, TableColumn column, object oldValue, object newValue)
        {
            Node = node;
            Column = column;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public TableNode Node { get; }
        public TableColumn Column { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public delegate void TableValueChangingEventHandler(object sender, TableValueChangingEventArgs e);

    public class TableColumn : ColumnHeader
    {
        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        public bool AllowHighlightText { get; set; }
        public bool AllowSort { get; set; }
        public bool Checked { get; set; }
        public TableColumnType ColumnType { get; set; }
        public string FieldName { get; set; }
        public bool Fixed { get; set; }
        public List<object> Items { get; set; } = new List<object>();
        public int MaxPopupItemsCount { get; set; }
        public int MinimumWidth { get; set; }
        public object NullValue { get; set; }
        public bool ShowHeaderCheckBox { get; set; }
        public SortOrder SortOrder { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class TableNode : ListViewItem
    {
        private readonly List<object> values = new List<object>();

        public object GetValue(TableColumn column)
        {
            return column.Index >= 0 && column.Index < values.Count ? values[column.Index] : null;
        }

        // Raises the table's NodeValueChanging outside BeginLoadNodes/EndLoadNodes; a cancel keeps the old value.
        public void SetValue(TableColumn column, object value)
        {
            int index = column.Index;
            if (ListView is Table table && !table.Loading)
            {
                TableValueChangingEventArgs e = new TableValueChangingEventArgs(this, column, GetValue(column), value);
                table.OnNodeValueChanging(e);
                if (e.Cancel)
                {
                    return;
                }
            }
            while (values.Count <= index)
            {
                values.Add(null);
            }
            while (SubItems.Count <= index)
            {
                SubItems.Add(string.Empty);
            }
            values[index] = value;
            SubItems[index].Text = Convert.ToString(value ?? column.NullValue);
        }

        internal void SetValues(object[] items)
        {
            values.AddRange(items);
            Text = Convert.ToString(items.Length > 0 ? items[0] : null);
            for (int i = 1; i < items.Length; i++)
            {
                SubItems.Add(Convert.ToString(items[i]));
            }
        }
    }

    public class TableNodeCollection : IEnumerable<TableNode>
    {
        private readonly Table owner;

        internal TableNodeCollection(Table owner)
        {
            this.owner = owner;
        }

        public int Count => owner.Items.Count;

        public TableNode this[int index] => (TableNode)owner.Items[index];

        public TableNode Add(bool isChecked, object[] values)
        {
            TableNode node = new TableNode { Checked = isChecked };
            node.SetValues(values);
            owner.Items.Add(node);
            owner.UpdateHeight();
            return node;
        }

        public void Clear()
        {
            owner.Items.Clear();
            owner.UpdateHeight();
        }

        public IEnumerator<TableNode> GetEnumerator()
        {
            foreach (ListViewItem item in owner.Items)
            {
                yield return (TableNode)item;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Table : ListView
    {
        private int loading;
        private bool autoHeight;
        private int autoHeightMaxValue;

        public Table()
        {
            View = View.Details;
            CheckBoxes = true;
            FullRowSelect = true;
            HideSelection = false;
            Nodes = new TableNodeCollection(this);
        }

        public event TableCheckedChangedEventHandler NodeCheckedChanged;
        public event TableValueChangingEventHandler NodeValueChanging;

        public TableNodeCollection Nodes { get; }
        public TableEditorBehavior EditorBehavior { get; set; }
        public bool HighlightCheckedNode { get; set; }
        public string HighlightedText { get; set; }
        public bool UseDefaultStyle { get; set; } = true;
        internal bool Loading => loading > 0;

        public bool ShowCheckboxes
        {
            get { return CheckBoxes; }
            set { CheckBoxes = value; }
        }

        public bool ColumnHeadersVisible
        {
            get { return HeaderStyle != ColumnHeaderStyle.None; }
            set { HeaderStyle = value ? ColumnHeaderStyle.Nonclickable : ColumnHeaderStyle.None; }
        }

        // With AutoHeight the table is as tall as its rows, but not taller than AutoHeightMaxValue (when above 0).
        public bool AutoHeight
        {
            get { return autoHeight; }
            set { autoHeight = value; UpdateHeight(); }
        }

        public int AutoHeightMaxValue
        {
            get { return autoHeightMaxValue; }
            set { autoHeightMaxValue = value; UpdateHeight(); }
        }

        public TableNode FirstNode => Items.Count > 0 ? (TableNode)Items[0] : null;

        public TableNode FocusedNode
        {
            get { return FocusedItem as TableNode; }
            set
            {
                if (value != null)
                {
                    value.Focused = true;
                    value.Selected = true;
                }
            }
        }

        public void CheckAllNodes()
        {
            SetAllChecked(true);
        }

        public void UncheckAllNodes()
        {
            SetAllChecked(false);
        }

        public void BeginLoadNodes()
        {
            loading++;
            BeginUpdate();
        }

        public void EndLoadNodes()
        {
            EndUpdate();
            loading--;
            UpdateHeight();
        }

        internal void OnNodeValueChanging(TableValueChangingEventArgs e)
        {
            NodeValueChanging?.Invoke(this, e);
        }

        internal void UpdateHeight()
        {
            if (!autoHeight || loading > 0)
            {
                return;
            }
            bool measured = IsHandleCreated && Items.Count > 0;
            int rowHeight = measured ? GetItemRect(0).Height : Font.Height + 4;
            int top = measured ? GetItemRect(TopItem?.Index ?? 0).Top : (ColumnHeadersVisible ? Font.Height + 6 : 0);
            int height = top + Math.Max(1, Items.Count) * rowHeight + (Height - ClientSize.Height) + 2;
            Height = autoHeightMaxValue > 0 ? Math.Min(height, autoHeightMaxValue) : height;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateHeight();
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            base.OnItemChecked(e);
            if (HighlightCheckedNode)
            {
                e.Item.BackColor = e.Item.Checked ? System.Drawing.SystemColors.Info : BackColor;
            }
            if (loading == 0 && e.Item is TableNode node)
            {
                NodeCheckedChanged?.Invoke(this, new TableCheckedChangedEventArgs(node));
            }
        }

        private void SetAllChecked(bool value)
        {
            foreach (TableNode node in Nodes)
            {
                node.Checked = value;
            }
        }
    }
}
