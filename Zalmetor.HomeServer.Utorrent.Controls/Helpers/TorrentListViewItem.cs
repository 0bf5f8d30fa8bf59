using System;
using System.Globalization;
using System.Windows.Forms;
using Zalmetor.Interop.Utorrent;

namespace Zalmetor.HomeServer.Utorrent.Controls.Helpers
{
    /// <summary>
    /// A list view row for one torrent: one sub-item per <see cref="T:Zalmetor.HomeServer.Utorrent.Controls.ListViews.TorrentListView"/>
    /// column in that order, and the image of its status.
    /// </summary>
    internal class TorrentListViewItem : ListViewItem
    {
        private ITorrent _torrent;

        /// <summary>
        /// Gets the torrent shown by this row.
        /// </summary>
        public ITorrent Torrent
        {
            get
            {
                return _torrent;
            }
        }

        /// <summary>
        /// Creates the row of the specified torrent.
        /// </summary>
        /// <param name="torrent">The torrent to show</param>
        public TorrentListViewItem(ITorrent torrent)
            : base(torrent.Name)
        {
            _torrent = torrent;

            // The image strip holds one image per TorrentStatus value, in the enum's order.
            this.ImageIndex = (int)torrent.Status;
            this.SubItems.AddRange(new string[] {
                torrent.Status.ToString(),
                SizeConverter.ConvertSize(torrent.TotalBytes),
                string.Format(CultureInfo.InvariantCulture, "{0:0.0} %", torrent.PercentageFinished),
                SizeConverter.ConvertSize(torrent.DownloadedBytes),
                SizeConverter.ConvertSize(torrent.UploadedBytes),
                torrent.Ratio.ToString("0.000", CultureInfo.InvariantCulture),
                SizeConverter.ConvertSize(torrent.DownloadSpeed) + "/s",
                SizeConverter.ConvertSize(torrent.UploadSpeed) + "/s",
                torrent.Eta == TimeSpan.Zero ? "\u221E" : torrent.Eta.ToString(),
                torrent.Label,
                string.Format(CultureInfo.InvariantCulture, "{0} ({1})", torrent.PeersConnected, torrent.PeersTotal),
                string.Format(CultureInfo.InvariantCulture, "{0} ({1})", torrent.SeedsConnected, torrent.SeedsTotal),
                torrent.Availability.ToString("0.000", CultureInfo.InvariantCulture),
                SizeConverter.ConvertSize(torrent.RemainingBytes)});
        }
    }
}
