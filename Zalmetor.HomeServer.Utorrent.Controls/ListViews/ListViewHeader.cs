using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Zalmetor.HomeServer.Utorrent.Controls.ListViews
{
    /// <summary>
    /// The column header of a <see cref="T:System.Windows.Forms.ListView"/>: shows ContextMenu on a
    /// right-click of the header and tells when a column's edge starts to be dragged.
    /// </summary>
    /// <remarks>
    /// Under Mono the header is a control of its own, kept in the ListView's private field
    /// header_control; a context menu set on it is shown for a right-click on the header.
    /// </remarks>
    internal class ListViewHeader : Component
    {
        private ListView _listView;
        private ContextMenu _contextMenu;

        /// <summary>
        /// Raised before ContextMenu is shown, so its items can be filled.
        /// </summary>
        public event EventHandler ContextMenuOpening;

        /// <summary>
        /// Raised when a column is about to be resized; setting Cancel keeps its width.
        /// </summary>
        public event EventHandler<ColumnResizingEventArgs> ColumnResizing;

        /// <summary>
        /// Get or set the list view whose header this is
        /// </summary>
        public ListView ListView
        {
            get
            {
                return _listView;
            }
            set
            {
                if (_listView != null)
                {
                    _listView.ColumnWidthChanging -= ListView_ColumnWidthChanging;
                }
                _listView = value;
                if (_listView != null)
                {
                    _listView.ColumnWidthChanging += ListView_ColumnWidthChanging;
                }
                this.AttachContextMenu();
            }
        }

        /// <summary>
        /// Get or set the menu shown on a right-click of the header
        /// </summary>
        public ContextMenu ContextMenu
        {
            get
            {
                return _contextMenu;
            }
            set
            {
                if (_contextMenu != null)
                {
                    _contextMenu.Popup -= ContextMenu_Popup;
                }
                _contextMenu = value;
                if (_contextMenu != null)
                {
                    _contextMenu.Popup += ContextMenu_Popup;
                }
                this.AttachContextMenu();
            }
        }

        private void AttachContextMenu()
        {
            FieldInfo field = typeof(ListView).GetField("header_control", BindingFlags.Instance | BindingFlags.NonPublic);
            Control header = (_listView == null || field == null) ? null : field.GetValue(_listView) as Control;
            if (header != null)
            {
                header.ContextMenu = _contextMenu;
            }
        }

        private void ContextMenu_Popup(object sender, EventArgs e)
        {
            if (this.ContextMenuOpening != null)
            {
                this.ContextMenuOpening(this, e);
            }
        }

        private void ListView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            ColumnResizingEventArgs args = new ColumnResizingEventArgs(e.ColumnIndex);
            if (this.ColumnResizing != null)
            {
                this.ColumnResizing(this, args);
            }
            if (args.Cancel)
            {
                e.Cancel = true;
                e.NewWidth = _listView.Columns[e.ColumnIndex].Width;
            }
        }
    }
}
