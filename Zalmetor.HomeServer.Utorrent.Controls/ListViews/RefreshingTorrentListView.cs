/*
 * Keeps the user's selection across list refreshes by torrent hash, and paints the Progress column
 * as a bar. Before a refresh the selected hashes are recorded; after it, each item is selected
 * exactly when its torrent's hash was recorded. Only Progress cells of TorrentListViewItem rows
 * are painted here, and all else is left to default drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalmetor.HomeServer.Utorrent.Controls.Helpers;
using Zalmetor.Interop.Utorrent;

namespace Zalmetor.HomeServer.Utorrent.Controls.ListViews
{
    /// <summary>
    /// A <see cref="T:Zalmetor.HomeServer.Utorrent.Controls.ListViews.TorrentListView"/> that keeps the
    /// selected torrents selected across each refresh, and draws the Progress column as a bar.
    /// </summary>
    internal class RefreshingTorrentListView : TorrentListView
    {
        /// <summary>
        /// Index of the Progress column in TorrentListView's columns.
        /// </summary>
        private const int ProgressColumnIndex = 3;

        /// <summary>
        /// Hashes of the torrents selected when the refresh started.
        /// </summary>
        private List<string> _selectedHashes = new List<string>();

        protected override void OnBeforeRefreshTorrents(EventArgs e)
        {
            // Cleared first so hashes from an earlier refresh cannot reselect a torrent the user
            // has since deselected.
            _selectedHashes.Clear();
            foreach (ITorrent torrent in this.SelectedTorrents)
            {
                _selectedHashes.Add(torrent.Hash);
            }
            base.OnBeforeRefreshTorrents(e);
        }

        protected override void OnAfterRefreshTorrents(EventArgs e)
        {
            foreach (TorrentListViewItem item in this.Items)
            {
                // False is set as well as true, so every item ends with exactly the recorded
                // selection. A recorded hash whose torrent is gone matches no item and is ignored.
                item.Selected = _selectedHashes.Contains(item.Torrent.Hash);
            }
            base.OnAfterRefreshTorrents(e);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // In the details view each cell is drawn by OnDrawSubItem.
            e.DrawDefault = this.View != View.Details;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            TorrentListViewItem item = e.Item as TorrentListViewItem;
            if (e.ColumnIndex != ProgressColumnIndex || item == null)
            {
                e.DrawDefault = true;
                base.OnDrawSubItem(e);
                return;
            }

            // The selected state decides both the background (a highlight fill instead of
            // DrawBackground) and the text color, so the cell matches the rest of a selected row.
            bool selected = (e.ItemState & ListViewItemStates.Selected) != 0;
            if (selected)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }
            else
            {
                e.DrawBackground();
            }
            // The bar sits 2 pixels inside the cell on each side, so a 100 by 20 cell gives a 96
            // by 16 bar. At 50 percent the fill is 96 * 50 / 100 = 48 pixels wide, and values
            // above 100 are capped so the fill stays within the outline.
            Rectangle bar = Rectangle.Inflate(e.Bounds, -2, -2);
            int filled = (int)(bar.Width * Math.Min(item.Torrent.PercentageFinished, 100) / 100);
            using (Brush brush = new SolidBrush(Color.FromName(Colors.ProgressBar)))
            {
                e.Graphics.FillRectangle(brush, bar.X, bar.Y, filled, bar.Height);
            }
            // The outline and the centred text are drawn after the fill so they stay visible over
            // it.
            e.Graphics.DrawRectangle(SystemPens.ControlDark, bar);
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, this.Font, bar, selected ? SystemColors.HighlightText : this.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            base.OnDrawSubItem(e);
        }
    }
}
