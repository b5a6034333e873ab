// Stand-in for the maker's page container (AddinExpress.AddIns.AdxControls.TabControl/TabPage): pages fill the control, only the active one shows.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace AddinExpress.AddIns.AdxControls
{
    public class TabChangingEventArgs : CancelEventArgs
    {
        public TabChangingEventArgs(int oldIndex, int newIndex)
        {
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public int OldIndex { get; }
        public int NewIndex { get; }
    }

    public delegate void TabChangingEventHandler(object sender, TabChangingEventArgs e);

    public class TabPage : Panel
    {
        public PanelType PanelType { get; set; }
    }

    public class TabControl : Panel
    {
        private int activeIndex;

        public TabControl()
        {
            TabPages = new TabPageCollection(this);
        }

        public event TabChangingEventHandler TabChanging;
        public event EventHandler TabChanged;

        public TabPageCollection TabPages { get; }
        public bool ShowHeader { get; set; }
        public TabType TabType { get; set; }

        public int ActiveTabIndex
        {
            get { return activeIndex; }
            set
            {
                if (value >= 0 && value < TabPages.Count)
                {
                    ActiveTab = TabPages[value];
                }
                else
                {
                    activeIndex = value;
                }
            }
        }

        // Switching raises TabChanging (which may cancel it), shows the new page, then raises TabChanged.
        public TabPage ActiveTab
        {
            get { return activeIndex >= 0 && activeIndex < TabPages.Count ? TabPages[activeIndex] : null; }
            set
            {
                int index = TabPages.IndexOf(value);
                if (index < 0 || index == activeIndex)
                {
                    return;
                }
                TabChangingEventArgs e = new TabChangingEventArgs(activeIndex, index);
                TabChanging?.Invoke(this, e);
                if (e.Cancel)
                {
                    return;
                }
                activeIndex = index;
                UpdatePages();
                TabChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void UpdatePages()
        {
            for (int i = 0; i < TabPages.Count; i++)
            {
                TabPages[i].Visible = i == activeIndex;
            }
            ActiveTab?.BringToFront();
        }

        public class TabPageCollection : Collection<TabPage>
        {
            private readonly TabControl owner;

            internal TabPageCollection(TabControl owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, TabPage item)
            {
                base.InsertItem(index, item);
                item.Dock = DockStyle.Fill;
                if (!owner.Controls.Contains(item))
                {
                    owner.Controls.Add(item);
                }
                owner.UpdatePages();
            }

            protected override void RemoveItem(int index)
            {
                owner.Controls.Remove(this[index]);
                base.RemoveItem(index);
                owner.UpdatePages();
            }
        }
    }
}
