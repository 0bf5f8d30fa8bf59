namespace Zalmetor.Interop.Utorrent
{
    using System;

    /// <summary>
    /// Represents a torrent on the uTorrent WebUI API.
    /// </summary>
    public interface ITorrent
    {
        /// <summary>
        /// Gets the torrent hash.
        /// </summary>
        /// <value>torrent hash.</value>
        string Hash { get; }

        /// <summary>
        /// Gets the torrent name.
        /// </summary>
        /// <value>name of the torrent.</value>
        string Name { get; }

        /// <summary>
        /// Gets the torrent label.
        /// </summary>
        /// <value>torrent label.</value>
        string Label { get; }

        /// <summary>
        /// Gets the queue number.
        /// </summary>
        /// <value>queue number.</value>
        long Number { get; }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        TorrentStatus Status { get; }

        /// <summary>
        /// Gets the total size of the torrent.
        /// </summary>
        /// <value>total size of the torrent.</value>
        long TotalBytes { get; }

        /// <summary>
        /// Gets the downloaded bytes.
        /// </summary>
        /// <value>downloaded bytes.</value>
        long DownloadedBytes { get; }

        /// <summary>
        /// Gets the uploaded bytes.
        /// </summary>
        /// <value>uploaded bytes.</value>
        long UploadedBytes { get; }

        /// <summary>
        /// Gets the remaining bytes.
        /// </summary>
        /// <value>remaining bytes.</value>
        long RemainingBytes { get; }

        /// <summary>
        /// Gets the percentage finished.
        /// </summary>
        /// <value>percentage finished.</value>
        double PercentageFinished { get; }

        /// <summary>
        /// Gets the torrent ratio.
        /// </summary>
        /// <value>torrent ratio.</value>
        double Ratio { get; }

        /// <summary>
        /// Gets the upload speed.
        /// </summary>
        /// <value>upload speed.</value>
        long UploadSpeed { get; }

        /// <summary>
        /// Gets the download speed.
        /// </summary>
        /// <value>download speed.</value>
        long DownloadSpeed { get; }

        /// <summary>
        /// Gets the estimated time of arrival.
        /// </summary>
        /// <value>estimated time of arrival.</value>
        TimeSpan Eta { get; }

        /// <summary>
        /// Gets the number of connected peers.
        /// </summary>
        /// <value>number of connected peers.</value>
        long PeersConnected { get; }

        /// <summary>
        /// Gets the total number of peers.
        /// </summary>
        /// <value>total number of peers.</value>
        long PeersTotal { get; }

        /// <summary>
        /// Gets the number of connected seeds.
        /// </summary>
        /// <value>number of connected seeds.</value>
        long SeedsConnected { get; }

        /// <summary>
        /// Gets the number of seeds available.
        /// </summary>
        /// <value>number of seeds available.</value>
        long SeedsTotal { get; }

        /// <summary>
        /// Gets the torrents availability.
        /// </summary>
        /// <value>torrents availability.</value>
        double Availability { get; }
    }
}
