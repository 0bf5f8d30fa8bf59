/*
 * Lets callers use the shared torrent manager held by TabConfiguration.Instance without blocking.
 * Each public method binds one manager method to a delegate and starts it with BeginInvoke, which
 * runs it on a thread-pool thread. GetLabels, List and Find pass their result to a callback on
 * that worker thread. If the manager throws OperationException, the callback gets an empty
 * collection or null instead. The other methods start the call and return with no result. Every
 * method does nothing when no manager is set.
 */
using System;
using System.Collections.Generic;
using Zalmetor.Interop.Utorrent;

namespace Zalmetor.HomeServer.Utorrent.Controls
{
    static class AsyncTorrentManager
    {
        /// <summary>
        /// Private delegate types exist because BeginInvoke and EndInvoke are only available on
        /// delegates. Each one matches the signature of the manager method it wraps.
        /// </summary>
        private delegate ReadOnlyLabelCollection LabelsDelegate();

        private delegate ReadOnlyTorrentCollection TorrentsDelegate();

        private delegate void AddFileDelegate(string fileName);

        private delegate void AddUrlDelegate(Uri url);

        private delegate ITorrent FindDelegate(string name);

        private delegate void TorrentCollectionDelegate(IEnumerable<ITorrent> torrents);

        private delegate void LabelDelegate(ITorrent torrent, string label);
        
        /// <summary>
        /// Public callback types are what callers pass in. ClearLabel also reuses TorrentCallback
        /// as its invoker, because the signature is the same.
        /// </summary>
        public delegate void LabelsCallback(ReadOnlyLabelCollection labels);

        public delegate void TorrentCallback(ITorrent torrent);

        public delegate void TorrentsCallback(ReadOnlyTorrentCollection torrents);
        
        public static void GetLabels(LabelsCallback callback)
        {
            // With no manager configured the method returns at once, so the callback is never
            // called.
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            var getLabels = new LabelsDelegate(TabConfiguration.Instance.TorrentManager.GetLabels);

            getLabels.BeginInvoke(
                ar =>
                    {
                        // EndInvoke is only called inside this check. With a null callback, the
                        // result and any exception from the call are never observed.
                        if (callback != null)
                        {
                            ReadOnlyLabelCollection result;

                            try
                            {
                                // EndInvoke rethrows any exception the manager raised on the
                                // worker thread. Only OperationException is caught below, so any
                                // other exception escapes the lambda.
                                result = getLabels.EndInvoke(ar);
                            }
                            catch (OperationException)
                            {
                                // Failure becomes an empty, zero-capacity collection, so the
                                // callback can iterate without a null check.
                                result = new ReadOnlyLabelCollection(new List<string>(0));
                            }

                            // The callback runs on the thread-pool thread, not on the caller's
                            // thread.
                            callback(result);
                        }
                    }, 
                null);
        }

        public static void List(TorrentsCallback callback)
        {
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            // Same pattern as GetLabels, applied to the full torrent list.
            var list = new TorrentsDelegate(TabConfiguration.Instance.TorrentManager.List);

            list.BeginInvoke(
                ar =>
                    {
                        if (callback != null)
                        {
                            ReadOnlyTorrentCollection result;

                            try
                            {
                                result = list.EndInvoke(ar);
                            }
                            catch (OperationException)
                            {
                                // Failure is reported as an empty torrent collection, never as
                                // null.
                                result = new ReadOnlyTorrentCollection(new List<ITorrent>(0));
                            }

                            callback(result);
                        }
                    }, 
                null);
        }

        public static void Find(string name, TorrentCallback callback)
        {
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            var find = new FindDelegate(TabConfiguration.Instance.TorrentManager.Find);

            // The name is passed first, ahead of the callback and state arguments that BeginInvoke
            // adds after the delegate's own parameters.
            find.BeginInvoke(
                name, 
                ar =>
                    {
                        if (callback != null)
                        {
                            ITorrent result;

                            try
                            {
                                result = find.EndInvoke(ar);
                            }
                            catch (OperationException)
                            {
                                // Failure reaches the callback as null, so callbacks must accept a
                                // null torrent.
                                result = null;
                            }

                            callback(result);
                        }
                    }, 
                null);
        }

        public static void AddFile(string fileName)
        {
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            var addFile = new AddFileDelegate(TabConfiguration.Instance.TorrentManager.AddFile);

            // Both callback and state are null and EndInvoke is never called. The caller gets no
            // completion notice and no exception.
            addFile.BeginInvoke(fileName, null, null);
        }

        public static void AddUrl(Uri url)
        {
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            var addUrl = new AddUrlDelegate(TabConfiguration.Instance.TorrentManager.AddUrl);

            addUrl.BeginInvoke(url, null, null);
        }

        public static void ClearLabel(ITorrent torrent)
        {
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            // TorrentCallback is used here because ClearLabel takes one ITorrent and returns
            // nothing.
            var clearLabel = new TorrentCallback(TabConfiguration.Instance.TorrentManager.ClearLabel);

            clearLabel.BeginInvoke(torrent, null, null);
        }

        public static void SetLabel(ITorrent torrent, string label)
        {
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            var setLabel = new LabelDelegate(TabConfiguration.Instance.TorrentManager.SetLabel);

            // Torrent and label are forwarded unchecked; any validation is left to the manager.
            setLabel.BeginInvoke(torrent, label, null, null);
        }

        /// <summary>
        /// ForceStart, Pause, Remove, Start and Stop share one pattern. The sequence is handed to
        /// the worker thread as it stands, without being copied here.
        /// </summary>
        public static void ForceStart(IEnumerable<ITorrent> torrents)
        {
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            var forceStart = new TorrentCollectionDelegate(TabConfiguration.Instance.TorrentManager.ForceStart);

            forceStart.BeginInvoke(torrents, null, null);
        }

        public static void Pause(IEnumerable<ITorrent> torrents)
        {
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            var pause = new TorrentCollectionDelegate(TabConfiguration.Instance.TorrentManager.Pause);

            pause.BeginInvoke(torrents, null, null);
        }

        public static void Remove(IEnumerable<ITorrent> torrents)
        {
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            var remove = new TorrentCollectionDelegate(TabConfiguration.Instance.TorrentManager.Remove);

            // Remove returns before the removal has run, so a list fetched right after it may
            // still contain the torrents.
            remove.BeginInvoke(torrents, null, null);
        }

        public static void Start(IEnumerable<ITorrent> torrents)
        {
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            var start = new TorrentCollectionDelegate(TabConfiguration.Instance.TorrentManager.Start);

            start.BeginInvoke(torrents, null, null);
        }

        public static void Stop(IEnumerable<ITorrent> torrents)
        {
            if (TabConfiguration.Instance.TorrentManager == null)
            {
                return;
            }

            var stop = new TorrentCollectionDelegate(TabConfiguration.Instance.TorrentManager.Stop);

            // As with the other commands, Stop returns once the call is queued, without waiting
            // for it to finish.
            stop.BeginInvoke(torrents, null, null);
        }
    }
}
