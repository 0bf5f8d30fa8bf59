using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.HomeServer.Controls;

namespace Zalmetor.HomeServer.Utorrent.Controls.ListViews
{
    /// <summary>
    /// A ListView cannot hide a column, so a hidden column gets width 0 and its former width is
    /// kept, keyed by the column's collection index.
    /// </summary>
    internal class HidingColumnListView : FancyListView
    {
        /// <summary>
        /// Maps column index to its width before hiding. The Index does not change when columns are
        /// reordered on screen.
        /// </summary>
        private Dictionary<int, int> _hiddenColumns;
        private System.ComponentModel.IContainer components = null;
        private ListViewHeader header;
        private ContextMenu mnuContext;

        protected IList<int> HiddenColumnIndexes
        {
            get
            {
                // Returns a copy, so callers cannot alter the hidden set.
                return new List<int>(_hiddenColumns.Keys);
            }
        }
        public HidingColumnListView()
        {
            InitializeComponent();

            _hiddenColumns = new Dictionary<int, int>(5);
        }

        /// <summary>
        /// Hides the specified column. This is done because list view cannot have a column hidden.
        /// </summary>        
        /// <param name="column">Column to hide</param>
        public void HideColumn(ColumnHeader column)
        {
            this.BeginUpdate();
            // The width is saved before it is zeroed, because ShowColumn restores the saved value.
            _hiddenColumns[column.Index] = column.Width;
            column.Width = 0;
            this.EndUpdate();
        }

        /// <summary>
        /// Hides the specified column. This is done because list view cannot have a column hidden.
        /// </summary>        
        /// <param name="columnIndex">Index of the column to hide</param>
        public void HideColumn(int columnIndex)
        {
            HideColumn(this.Columns[columnIndex]);
        }

        /// <summary>
        /// Shows the specified column.
        /// </summary>        
        /// <param name="column">Column to show</param>
        public void ShowColumn(ColumnHeader column)
        {
            this.BeginUpdate();
            // Showing a column that was never hidden leaves its width unchanged.
            if (_hiddenColumns.ContainsKey(column.Index))
            {
                column.Width = _hiddenColumns[column.Index];
                _hiddenColumns.Remove(column.Index);
            }
            this.EndUpdate();
        }

        /// <summary>
        /// Shows the specified column.
        /// </summary>        
        /// <param name="columnIndex">Index of the column to show</param>
        public void ShowColumn(int columnIndex)
        {
            ShowColumn(this.Columns[columnIndex]);
        }

        /// <summary>
        /// Returns true if the specified column is visible
        /// </summary>        
        /// <param name="columnIndex">Index of the column to check</param>
        /// <returns>True if the specified column is visible, otherwise False</returns>
        public bool IsColumnVisible(int columnIndex)
        {
            // Indexes outside the column range are reported as not visible.
            return (columnIndex >= 0 && columnIndex < this.Columns.Count) && !_hiddenColumns.ContainsKey(columnIndex);
        }

        /// <summary>
        /// Returns true if the specified column is visible
        /// </summary>        
        /// <param name="column">Column to check</param>
        /// <returns>True if the specified column is visible, otherwise False</returns>
        public bool IsColumnVisible(ColumnHeader column)
        {
            if (column == null)
                return false;

            // A header that belongs to another list view counts as not visible, even if its index
            // is in range here.
            return this.Columns.Contains(column) && IsColumnVisible(column.Index);
        }

        private void header_ColumnResizing(object sender, ColumnResizingEventArgs e)
        {
            // Blocks dragging a hidden column's zero-width edge open. Otherwise the column would
            // reappear while still recorded as hidden.
            e.Cancel = _hiddenColumns.ContainsKey(e.ColumnIndex);
        }

        private void header_ContextMenuOpening(object sender, EventArgs e)
        {            
            // The menu is rebuilt on every popup so the check marks match the current columns and
            // their visibility.
            this.mnuContext.MenuItems.Clear();
            foreach (ColumnHeader column in this.Columns)
            {
                string name = column.Text;                
                MenuItem item = new MenuItem(name, (clickSender, clickE) =>
                    {
                        MenuItem it = clickSender as MenuItem;

                        if (it != null)
                        {
                            // The index is read from Tag rather than captured. A checked item
                            // means the column is visible, so clicking it hides the column.
                            int index = (int)it.Tag;

                            if (it.Checked)
                                this.HideColumn(index);
                            else
                                this.ShowColumn(index);
                        }
                    });
                    item.Checked = IsColumnVisible(column);
                    // The first and last columns cannot be toggled. TorrentListView also keeps
                    // these two columns in place.
                    item.Enabled = column.Index > 0 && column.Index < this.Columns.Count - 1;
                    item.Tag = column.Index;
                this.mnuContext.MenuItems.Add(item);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mnuContext = new System.Windows.Forms.ContextMenu();
            this.header = new Zalmetor.HomeServer.Utorrent.Controls.ListViews.ListViewHeader();
            this.SuspendLayout();
            // 
            // header
            // 
            this.header.ContextMenu = this.mnuContext;
            this.header.ListView = this;
            this.header.ContextMenuOpening += new System.EventHandler(this.header_ContextMenuOpening);
            this.header.ColumnResizing += new System.EventHandler<Zalmetor.HomeServer.Utorrent.Controls.ColumnResizingEventArgs>(this.header_ColumnResizing);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
