/*
 * Enumerates the seven states a torrent can be in.
 */
namespace Zalmetor.Interop.Utorrent
{
    public enum TorrentStatus
    {
        Downloading,
        Seeding,
        Checking,
        Stopped,
        Paused,
        Error,
        Finished
    }
}
