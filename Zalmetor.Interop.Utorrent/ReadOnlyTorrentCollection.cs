namespace Zalmetor.Interop.Utorrent
{
    using System;
    using System.Collections.Generic;

    public class ReadOnlyTorrentCollection : System.Collections.ObjectModel.ReadOnlyCollection<ITorrent>
    {
        #region Fields
        /// <summary>
        /// Backing storage for the <see cref="Labels" /> property.
        /// </summary>
        private ReadOnlyLabelCollection _labels;
        #endregion

        /// <summary>
        /// Gets a list of all labels contained within this collection.
        /// </summary>
        /// <value>list of labels</value>
        public ReadOnlyLabelCollection Labels
        {
            get
            {
                return this._labels;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyTorrentCollection" /> class that
        /// is a read-only wrapper around the specified list of torrents.
        /// </summary>
        /// <param name="torrents">A <see cref="IList{T}" /> to wrap.</param>
        public ReadOnlyTorrentCollection(IList<ITorrent> torrents)
            : base(torrents)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyTorrentCollection" /> class that
        /// is a read-only wrapper around the specified list of torrents.
        /// </summary>
        /// <param name="torrents">A <see cref="IList{T}" /> to wrap.</param>
        /// <param name="labels">A <see cref="IList{T}" /> to wrap.</param>
        public ReadOnlyTorrentCollection(IList<ITorrent> torrents, IList<string> labels)
            : this(torrents, new ReadOnlyLabelCollection(labels))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyTorrentCollection" /> class that
        /// is a read-only wrapper around the specified list of torrents.
        /// </summary>
        /// <param name="torrents">A <see cref="IList{T}" /> to wrap.</param>
        /// <param name="labels">A <see cref="ReadOnlyLabelCollection" /> to wrap.</param>
        public ReadOnlyTorrentCollection(IList<ITorrent> torrents, ReadOnlyLabelCollection labels)
            : base(torrents)
        {
            // Labels may be null when the two-argument constructor is not used.
            this._labels = labels;
        }

        /// <summary>
        /// Returns the first torrent whose name matches, ignoring case; later ones with the same
        /// name are never returned.
        /// </summary>
        public ITorrent Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            foreach (ITorrent torrent in this)
            {
                if (torrent != null)
                {
                    if (string.Compare(torrent.Name, name, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return torrent;
                    }
                }
            }

            return null;
        }
    }
}
