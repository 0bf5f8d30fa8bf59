/*
 * Deserializes the WebUI list response into a ReadOnlyTorrentCollection by streaming JSON tokens
 * instead of binding to classes. Read hands the text to Json.NET with this converter. Its ReadJson
 * checks each property name the scan meets and passes label and torrent arrays to LabelReader and
 * TorrentReader, which all advance the same shared reader.
 */
namespace Zalmetor.Interop.Utorrent.JsonConverters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using Newtonsoft.Json;

    internal class TorrentsReader : JsonConverter
    {
        private TorrentsReader()
        {
        }

        public static ReadOnlyTorrentCollection Read(string torrents)
        {
            try
            {
                // Any failure, including malformed JSON, is rethrown as InvalidDataException with
                // the original exception as its inner exception.
                return JsonConvert.DeserializeObject<ReadOnlyTorrentCollection>(torrents, new TorrentsReader());
            }
            catch (Exception exc)
            {
                throw new InvalidDataException(Exceptions.JsonException, exc);
            }
        }

        private static ReadOnlyTorrentCollection DeserializeRoot(JsonReader reader)
        {
            List<ITorrent> torrents = new List<ITorrent>();
            List<string> labels = new List<string>();

            // Reads to the end of the input; properties other than the label and torrent lists are
            // stepped past token by token.
            while (reader.Read())
            {
                switch (reader.TokenType)
                {
                    case JsonToken.PropertyName:
                        ReadProperty(reader, torrents, labels);
                        break;
                }
            }

            return new ReadOnlyTorrentCollection(torrents, labels);
        }

        private static void ReadProperty(JsonReader reader, List<ITorrent> torrents, List<string> labels)
        {
            string propertyName = reader.Value as string;
            // Matching ignores case, and torrents and torrentp feed the same list, so a response
            // with both has their entries appended in document order.
            switch (propertyName.ToLower(CultureInfo.InvariantCulture))
            {
                case "label":
                    ReadLabels(reader, labels);
                    return;
                case "torrents":
                case "torrentp":
                    ReadTorrents(reader, torrents);
                    return;
            }
        }

        private static void ReadLabels(JsonReader reader, List<string> labels)
        {
            // The property's value must be an array; otherwise nothing is added and the scan
            // resumes from the token just read.
            if (!reader.Read() || reader.TokenType != JsonToken.StartArray)
            {
                return;
            }

            while (reader.Read() && reader.TokenType != JsonToken.EndArray)
            {
                string label = LabelReader.Read(reader);
                // Entries whose label is null or empty are dropped.
                if (!string.IsNullOrEmpty(label))
                {
                    labels.Add(label);
                }
            }
        }

        private static void ReadTorrents(JsonReader reader, List<ITorrent> torrents)
        {
            if (!reader.Read() || reader.TokenType != JsonToken.StartArray)
            {
                return;
            }

            while (reader.Read() && reader.TokenType != JsonToken.EndArray)
            {
                torrents.Add(TorrentReader.Read(reader));
            }
        }

        #region Overrides of JsonConverter

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return DeserializeRoot(reader);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanConvert(Type objectType)
        {
            // Also matches subclasses of ReadOnlyTorrentCollection.
            return typeof(ReadOnlyTorrentCollection).IsAssignableFrom(objectType);
        }

        #endregion
    }
}
