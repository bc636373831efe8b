using System;
using System.Collections;
using System.Windows.Forms;

namespace AldaLix.BookmarkManager
{
    /// <summary>
    /// A ListView that sorts its rows by the text of a column when that column's header is
    /// clicked; a second click on the same column reverses the order.
    /// </summary>
    public class SortableListView : ListView, IComparer
    {
        private int m_SortColumn = 0;
        private bool m_bDescending = false;

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            m_bDescending = (e.Column == m_SortColumn) && !m_bDescending;
            m_SortColumn = e.Column;
            this.ListViewItemSorter = this;
            this.Sort();
            base.OnColumnClick(e);
        }

        public int Compare(object x, object y)
        {
            int Result = String.Compare(((ListViewItem)x).SubItems[m_SortColumn].Text, ((ListViewItem)y).SubItems[m_SortColumn].Text, StringComparison.CurrentCultureIgnoreCase);
            return m_bDescending ? -Result : Result;
        }
    }
}
