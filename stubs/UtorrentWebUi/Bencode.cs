// Part of the stand-in for the torrent client's WebUI: reads bencoded data (integers, byte strings,
// lists, dictionaries), noting where the value of the "info" key starts and ends.
using System;
using System.Collections.Generic;
using System.Text;

namespace UtorrentWebUi
{
    internal static class Bencode
    {
        public static object Read(byte[] data, ref int position, ref int infoStart, ref int infoEnd)
        {
            switch ((char)data[position])
            {
                case 'i':
                    int end = Array.IndexOf(data, (byte)'e', position);
                    long number = long.Parse(Encoding.ASCII.GetString(data, position + 1, end - position - 1));
                    position = end + 1;
                    return number;
                case 'l':
                    List<object> list = new List<object>();
                    for (position++; data[position] != 'e'; )
                    {
                        list.Add(Read(data, ref position, ref infoStart, ref infoEnd));
                    }
                    position++;
                    return list;
                case 'd':
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    for (position++; data[position] != 'e'; )
                    {
                        string key = Encoding.UTF8.GetString((byte[])Read(data, ref position, ref infoStart, ref infoEnd));
                        int start = position;
                        dictionary[key] = Read(data, ref position, ref infoStart, ref infoEnd);
                        if (key == "info")
                        {
                            infoStart = start;
                            infoEnd = position;
                        }
                    }
                    position++;
                    return dictionary;
                default:
                    int colon = Array.IndexOf(data, (byte)':', position);
                    int length = int.Parse(Encoding.ASCII.GetString(data, position, colon - position));
                    byte[] bytes = new byte[length];
                    Array.Copy(data, colon + 1, bytes, 0, length);
                    position = colon + 1 + length;
                    return bytes;
            }
        }
    }
}
