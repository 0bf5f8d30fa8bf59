// Stand-in for the torrent client's WebUI: starts WebUiServer on 127.0.0.1 with the port, user name
// and password given, and serves until the process is ended.
using System;
using System.Threading;

namespace UtorrentWebUi
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: UtorrentWebUi.exe PORT USER PASSWORD");
                return 2;
            }

            using (WebUiServer server = new WebUiServer(int.Parse(args[0]), args[1], args[2]))
            {
                Console.WriteLine("WebUI stand-in at {0}", server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
