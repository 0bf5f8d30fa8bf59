/*
 * Turns one positional JSON array from the torrent list into a Torrent by mapping each element, by
 * its index, onto a property. Read walks the array and counts its elements, and ReadTorrentField
 * converts each raw token, scaling some integer fields into fractions or seconds.
 */
namespace Zalmetor.Interop.Utorrent.JsonConverters
{
    using System;
    using Newtonsoft.Json;
    using Zalmetor.Interop.Utorrent.Implementation;

    internal static class TorrentReader
    {
        /// <summary>
        /// Position of each value within a torrent's array. The read loop casts its counter to this
        /// enum, so the numbering must match the element order of the server's array.
        /// </summary>
        internal enum FieldOrder
        {
            Hash = 0,
            Status = 1,
            Name = 2,
            TotalBytes = 3,
            PercentageFinished = 4,
            DownloadedBytes = 5,
            UploadedBytes = 6,
            Ratio = 7,
            UploadSpeed = 8,
            DownloadSpeed = 9,
            Eta = 10,
            Label = 11,
            PeersConnected = 12,
            PeersTotal = 13,
            SeedsConnected = 14,
            SeedsTotal = 15,
            Availability = 16,
            Number = 17,
            RemainingBytes = 18
        }

        /// <summary>
        /// Expects the reader to sit on the element's token. Integer fields are cast from
        /// reader.Value as long, so a token of another type throws InvalidCastException. Indexes
        /// past RemainingBytes fall into default and are ignored.
        /// </summary>
        private static void ReadTorrentField(JsonReader reader, Torrent torrent, FieldOrder field)
        {
            switch (field)
            {
                case FieldOrder.Hash:
                    torrent.Hash = (string)reader.Value;
                    break;
                case FieldOrder.Status:
                    // The raw bit flags are stored as they are and decoded into TorrentStatus only
                    // when Status is read.
                    torrent.SetNumericalStatus((long)reader.Value);
                    break;
                case FieldOrder.Name:
                    torrent.Name = (string)reader.Value;
                    break;
                case FieldOrder.TotalBytes:
                    torrent.TotalBytes = (long)reader.Value;
                    break;
                case FieldOrder.PercentageFinished:
                    // Tenths of a percent: 1000 becomes 100.0 and 455 becomes 45.5.
                    torrent.PercentageFinished = (long)reader.Value / 10.0;
                    break;
                case FieldOrder.DownloadedBytes:
                    torrent.DownloadedBytes = (long)reader.Value;
                    break;
                case FieldOrder.UploadedBytes:
                    torrent.UploadedBytes = (long)reader.Value;
                    break;
                case FieldOrder.Ratio:
                    // Thousandths: 1500 becomes a ratio of 1.5.
                    torrent.Ratio = (long)reader.Value / 1000.0;
                    break;
                case FieldOrder.UploadSpeed:
                    torrent.UploadSpeed = (long)reader.Value;
                    break;
                case FieldOrder.DownloadSpeed:
                    torrent.DownloadSpeed = (long)reader.Value;
                    break;
                case FieldOrder.Eta:
                    long num = (long)reader.Value;
                    // Zero and negative counts both become TimeSpan.Zero.
                    if (num > 0)
                    {
                        torrent.Eta = TimeSpan.FromSeconds(num);
                    }
                    else
                    {
                        torrent.Eta = TimeSpan.Zero;
                    }
                    break;
                case FieldOrder.Label:
                    torrent.Label = (string)reader.Value;
                    break;
                case FieldOrder.PeersConnected:
                    torrent.PeersConnected = (long)reader.Value;
                    break;
                case FieldOrder.PeersTotal:
                    torrent.PeersTotal = (long)reader.Value;
                    break;
                case FieldOrder.SeedsConnected:
                    torrent.SeedsConnected = (long)reader.Value;
                    break;
                case FieldOrder.SeedsTotal:
                    torrent.SeedsTotal = (long)reader.Value;
                    break;
                case FieldOrder.Availability:
                    // Divided by 65535, so 65535 gives 1.0 and 131070 gives 2.0.
                    torrent.Availability = (long)reader.Value / 65535.0;
                    break;
                case FieldOrder.Number:
                    torrent.Number = (long)reader.Value;
                    break;
                case FieldOrder.RemainingBytes:
                    torrent.RemainingBytes = (long)reader.Value;
                    break;
                default:
                    break;
            }
        }

        public static ITorrent Read(JsonReader reader)
        {
            Torrent torrent = new Torrent();

            // A token that is not an array yields an empty Torrent with default fields rather than
            // an error.
            if (reader.TokenType != JsonToken.StartArray)
            {
                return torrent;
            }

            int i = 0;
            // Each array element advances the counter by one, so element 4 goes to
            // PercentageFinished. The loop stops on the closing bracket and leaves the reader on
            // EndArray.
            while (reader.Read() && reader.TokenType != JsonToken.EndArray)
            {
                ReadTorrentField(reader, torrent, (FieldOrder)i);
                i++;
            }
            return torrent;
        }
    }
}
