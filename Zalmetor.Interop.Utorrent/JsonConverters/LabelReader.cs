/*
 * Pulls one label name out of a single entry of the label section, which is itself an array, by
 * keeping the last string token in it.
 */
namespace Zalmetor.Interop.Utorrent.JsonConverters
{
    using Newtonsoft.Json;
    using Zalmetor.Interop.Utorrent.Implementation;

    internal static class LabelReader
    {
        public static string Read(JsonReader reader)
        {
            string label = string.Empty;

            if (reader.TokenType != JsonToken.StartArray)
            {
                return label;
            }

            while (reader.Read() && reader.TokenType != JsonToken.EndArray)
            {
                switch (reader.TokenType)
                {
                    case JsonToken.String:
                        // A later string overwrites an earlier one, so for an entry like
                        // ["Movies", 3] the result is "Movies" and the number is skipped.
                        label = reader.Value as string;
                        break;
                    default:
                        continue;
                }
            }
            return label;
        }
    }
}
