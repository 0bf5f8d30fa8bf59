namespace Zalmetor.Interop.Utorrent.Implementation
{
    using System;

    #region Torrent

    /// <summary>
    /// Default implementation for the <see cref="ITorrent" /> interface.
    /// </summary>
    internal class Torrent : ITorrent
    {
        #region Fields

        /// <summary>
        /// Backing storage for the <see cref="Hash" /> property.
        /// </summary>
        private string _hash;

        /// <summary>
        /// Backing storage for the <see cref="Name" /> property.
        /// </summary>
        private string _name;

        /// <summary>
        /// Backing storage for the <see cref="Label" /> property.
        /// </summary>
        private string _label;

        /// <summary>
        /// Backing storage for the <see cref="Number" /> property.
        /// </summary>
        private long _number;

        /// <summary>
        /// Backing storage for the <see cref="Status" /> property.
        /// </summary>
        private long _status;

        /// <summary>
        /// Backing storage for the <see cref="TotalBytes" /> property.
        /// </summary>
        private long _totalBytes;

        /// <summary>
        /// Backing storage for the <see cref="DownloadedBytes" /> property.
        /// </summary>
        private long _downloadedBytes;

        /// <summary>
        /// Backing storage for the <see cref="UploadedBytes" /> property.
        /// </summary>
        private long _uploadedBytes;

        /// <summary>
        /// Backing storage for the <see cref="RemainingBytes" /> property.
        /// </summary>
        private long _remainingBytes;

        /// <summary>
        /// Backing storage for the <see cref="PercentageFinished" /> property.
        /// </summary>
        private double _percentageFinished;

        /// <summary>
        /// Backing storage for the <see cref="Ratio" /> property.
        /// </summary>
        private double _ratio;

        /// <summary>
        /// Backing storage for the <see cref="UploadSpeed" /> property.
        /// </summary>
        private long _uploadSpeed;

        /// <summary>
        /// Backing storage for the <see cref="DownloadSpeed" /> property.
        /// </summary>
        private long _downloadSpeed;

        /// <summary>
        /// Backing storage for the <see cref="Eta" /> property.
        /// </summary>
        private TimeSpan _eta;

        /// <summary>
        /// Backing storage for the <see cref="PeersConnected" /> property.
        /// </summary>
        private long _peersConnected;

        /// <summary>
        /// Backing storage for the <see cref="PeersTotal" /> property.
        /// </summary>
        private long _peersTotal;

        /// <summary>
        /// Backing storage for the <see cref="SeedsConnected" /> property.
        /// </summary>
        private long _seedsConnected;

        /// <summary>
        /// Backing storage for the <see cref="SeedsTotal" /> property.
        /// </summary>
        private long _seedsTotal;

        /// <summary>
        /// Backing storage for the <see cref="Availability" /> property.
        /// </summary>
        private double _availability;

        #endregion

        #region ITorrent Members

        #region ITorrent Properties

        /// <summary>
        /// Gets the torrent hash.
        /// </summary>
        /// <value>torrent hash.</value>
        public string Hash
        {
            get
            {
                return this._hash;
            }
            set
            {
                this._hash = value;
            }
        }

        /// <summary>
        /// Gets the torrent name.
        /// </summary>
        /// <value>name of the torrent.</value>
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// Gets the torrent label.
        /// </summary>
        /// <value>torrent label.</value>
        public string Label
        {
            get
            {
                return this._label;
            }
            set
            {
                this._label = value;
            }
        }

        /// <summary>
        /// Gets the queue number.
        /// </summary>
        /// <value>queue number.</value>
        public long Number
        {
            get
            {
                return this._number;
            }
            set
            {
                this._number = value;
            }
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        public TorrentStatus Status
        {
            get
            {
                return GetTorrentStatus();
            }
        }

        /// <summary>
        /// Gets the total size of the torrent.
        /// </summary>
        /// <value>total size of the torrent.</value>
        public long TotalBytes
        {
            get
            {
                return this._totalBytes;
            }
            set
            {
                this._totalBytes = value;
            }
        }

        /// <summary>
        /// Gets the downloaded bytes.
        /// </summary>
        /// <value>downloaded bytes.</value>
        public long DownloadedBytes
        {
            get
            {
                return this._downloadedBytes;
            }
            set
            {
                this._downloadedBytes = value;
            }
        }

        /// <summary>
        /// Gets the uploaded bytes.
        /// </summary>
        /// <value>uploaded bytes.</value>
        public long UploadedBytes
        {
            get
            {
                return this._uploadedBytes;
            }
            set
            {
                this._uploadedBytes = value;
            }
        }

        /// <summary>
        /// Gets the remaining bytes.
        /// </summary>
        /// <value>remaining bytes.</value>
        public long RemainingBytes
        {
            get
            {
                return this._remainingBytes;
            }
            set
            {
                this._remainingBytes = value;
            }
        }

        /// <summary>
        /// Gets the percentage finished.
        /// </summary>
        /// <value>percentage finished.</value>
        public double PercentageFinished
        {
            get
            {
                return this._percentageFinished;
            }
            set
            {
                this._percentageFinished = value;
            }
        }

        /// <summary>
        /// Gets the torrent ratio.
        /// </summary>
        /// <value>torrent ratio.</value>
        public double Ratio
        {
            get
            {
                return this._ratio;
            }
            set
            {
                this._ratio = value;
            }
        }

        /// <summary>
        /// Gets the upload speed.
        /// </summary>
        /// <value>upload speed.</value>
        public long UploadSpeed
        {
            get
            {
                return this._uploadSpeed;
            }
            set
            {
                this._uploadSpeed = value;
            }
        }

        /// <summary>
        /// Gets the download speed.
        /// </summary>
        /// <value>download speed.</value>
        public long DownloadSpeed
        {
            get
            {
                return this._downloadSpeed;
            }
            set
            {
                this._downloadSpeed = value;
            }
        }

        /// <summary>
        /// Gets the estimated time of arrival.
        /// </summary>
        /// <value>estimated time of arrival.</value>
        public TimeSpan Eta
        {
            get
            {
                return this._eta;
            }
            set
            {
                this._eta = value;
            }
        }

        /// <summary>
        /// Gets the number of connected peers.
        /// </summary>
        /// <value>number of connected peers.</value>
        public long PeersConnected
        {
            get
            {
                return this._peersConnected;
            }
            set
            {
                this._peersConnected = value;
            }
        }

        /// <summary>
        /// Gets the total number of peers.
        /// </summary>
        /// <value>total number of peers.</value>
        public long PeersTotal
        {
            get
            {
                return this._peersTotal;
            }
            set
            {
                this._peersTotal = value;
            }
        }

        /// <summary>
        /// Gets the number of connected seeds.
        /// </summary>
        /// <value>number of connected seeds.</value>
        public long SeedsConnected
        {
            get
            {
                return this._seedsConnected;
            }
            set
            {
                this._seedsConnected = value;
            }
        }

        /// <summary>
        /// Gets the number of seeds available.
        /// </summary>
        /// <value>number of seeds available.</value>
        public long SeedsTotal
        {
            get
            {
                return this._seedsTotal;
            }
            set
            {
                this._seedsTotal = value;
            }
        }

        /// <summary>
        /// Gets the torrents availability.
        /// </summary>
        /// <value>torrents availability.</value>
        public double Availability
        {
            get
            {
                return this._availability;
            }
            set
            {
                this._availability = value;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Keeps the raw bit field from the server; Status decodes it on every read, so it must be
        /// set before Status is meaningful.
        /// </summary>
        internal void SetNumericalStatus(long status)
        {
            this._status = status;
        }

        /// <summary>
        /// Bit 1 marks a started torrent and wins over all other bits, so a started torrent that
        /// also has bit 2 or bit 16 set still reports Paused, Seeding or Downloading.
        /// </summary>
        private TorrentStatus GetTorrentStatus()
        {
            long status = _status;
            double percentage = this.PercentageFinished;

            // Within a started torrent, bit 32 takes precedence over completion, so a paused
            // torrent at 100 percent reports Paused rather than Seeding.
            if ((status & 1L) == 1L)
            {
                if ((status & 32L) == 32L)
                {
                    return TorrentStatus.Paused;
                }

                // PercentageFinished is already in percent (the raw per-mille value divided by
                // 10), so 1000 from the server becomes 100 here.
                if (percentage >= 100)
                {
                    return TorrentStatus.Seeding;
                }

                return TorrentStatus.Downloading;
            }

            // Checked only when bit 1 is clear, and before bit 16, so a torrent that is both
            // checking and in error reports Checking.
            if ((status & 2L) == 2L)
            {
                return TorrentStatus.Checking;
            }

            if ((status & 16L) == 16L)
            {
                return TorrentStatus.Error;
            }

            // A torrent with none of bits 1, 2 or 16 set is Finished when complete and Stopped
            // otherwise; reordering these tests changes the reported status.
            if (percentage >= 100)
            {
                return TorrentStatus.Finished;
            }

            return TorrentStatus.Stopped;
        }
    }
    #endregion
}
