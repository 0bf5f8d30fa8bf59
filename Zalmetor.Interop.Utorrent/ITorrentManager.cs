/*
 * Declares what a client needs to manage torrents at Url: listing, finding, adding from a URL or
 * local file, removing, starting, pausing, stopping and labelling them. Credentials are read-only
 * properties changed through SetCredentials.
 */
using System;
using System.Collections.Generic;

namespace Zalmetor.Interop.Utorrent
{
    public interface ITorrentManager
    {
        Uri Url { get; }
        string UserName { get; }
        string Password { get; }

        void SetCredentials(string userName, string password);

        ReadOnlyLabelCollection GetLabels();

        ReadOnlyTorrentCollection List();
        ITorrent Find(string name);
        void AddUrl(Uri url);
        void AddFile(string fileName);
        /// <summary>
        /// Each batch action takes either torrents passed inline as params or an existing sequence.
        /// </summary>
        void Remove(params ITorrent[] torrents);
        void Remove(IEnumerable<ITorrent> torrents);

        void Start(params ITorrent[] torrents);
        void Start(IEnumerable<ITorrent> torrents);
        void ForceStart(params ITorrent[] torrents);
        void ForceStart(IEnumerable<ITorrent> torrents);
        void Pause(params ITorrent[] torrents);
        void Pause(IEnumerable<ITorrent> torrents);
        void Stop(params ITorrent[] torrents);
        void Stop(IEnumerable<ITorrent> torrents);

        void SetLabel(ITorrent torrent, string label);
        void ClearLabel(ITorrent torrent);
    }
}
