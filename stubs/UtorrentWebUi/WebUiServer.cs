// Stand-in for the torrent client's WebUI: a small HTTP server on 127.0.0.1 that answers the
// requests Zalmetor.Interop.Utorrent sends under /gui/, with Basic authentication, keeping its
// torrents in memory. It downloads nothing.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json;

namespace UtorrentWebUi
{
    public class WebUiServer : IDisposable
    {
        // Status bits as the client reports them: started, checking, error, paused, queued, loaded.
        private const long Started = 1, Paused = 32, Queued = 64, Loaded = 128;

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _userName, _password;
        private readonly List<Torrent> _torrents = new List<Torrent>();

        public WebUiServer(int port, string userName, string password)
        {
            _userName = userName;
            _password = password;
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _listener.AuthenticationSchemes = AuthenticationSchemes.Basic;
            _listener.Realm = "uTorrent";
            _listener.Start();
            _listener.BeginGetContext(Serve, null);
            Url = new Uri(string.Format("http://127.0.0.1:{0}/gui/", port));
        }

        public Uri Url { get; private set; }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(Serve, null);
            }
            catch (Exception)
            {
                return;
            }

            lock (_torrents)
            {
                try
                {
                    Respond(context);
                }
                catch (Exception)
                {
                    // The client went away before its answer was written.
                }
            }
        }

        private void Respond(HttpListenerContext context)
        {
            using (HttpListenerResponse response = context.Response)
            {
                var identity = context.User == null ? null : context.User.Identity as HttpListenerBasicIdentity;
                if (identity == null || identity.Name != _userName || identity.Password != _password)
                {
                    response.StatusCode = (int)HttpStatusCode.Unauthorized;
                    response.AddHeader("WWW-Authenticate", "Basic realm=\"uTorrent\"");
                    return;
                }

                string body = null;
                try
                {
                    if (context.Request.Url.AbsolutePath.StartsWith("/gui", StringComparison.Ordinal))
                    {
                        body = Handle(context.Request);
                    }
                }
                catch (Exception)
                {
                }
                if (body == null)
                {
                    response.StatusCode = (int)HttpStatusCode.BadRequest;
                    return;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                response.ContentType = "text/plain; charset=utf-8";
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
        }

        private string Handle(HttpListenerRequest request)
        {
            NameValueCollection query = HttpUtility.ParseQueryString(request.Url.Query);
            if (query["list"] == "1")
            {
                return List();
            }

            List<Torrent> named = (query.GetValues("hash") ?? new string[0])
                .Select(hash => _torrents.Find(t => t.Hash == hash)).Where(t => t != null).ToList();
            switch (query["action"])
            {
                case "add-url":
                    string url = query["s"];
                    if (string.IsNullOrEmpty(url))
                    {
                        return null;
                    }
                    string name = HttpUtility.UrlDecode(new Uri(url).Segments.Last().Trim('/'));
                    // Unlike the client, which identifies a torrent by the SHA-1 of its bencoded
                    // info dictionary, add-url here hashes the URL text itself with size 0. The
                    // same torrent added by URL and by upload therefore gets two different hashes.
                    byte[] bytes = Encoding.UTF8.GetBytes(url);
                    Add(Sha1(bytes, 0, bytes.Length), string.IsNullOrEmpty(name) ? url : name, 0);
                    break;
                case "add-file":
                    byte[] file = ReadUpload(request, "torrent_file");
                    return file == null ? null : AddTorrentFile(file);
                case "start":
                    named.ForEach(t => t.Status = (t.Status | Started | Queued) & ~Paused);
                    break;
                case "forcestart":
                    named.ForEach(t => t.Status = (t.Status | Started) & ~(Paused | Queued));
                    break;
                case "pause":
                    named.ForEach(t => t.Status |= Started | Paused);
                    break;
                case "stop":
                    named.ForEach(t => t.Status &= ~(Started | Paused | Queued));
                    break;
                case "remove":
                    named.ForEach(t => _torrents.Remove(t));
                    break;
                case "setprops":
                    if (query["s"] != "label")
                    {
                        return null;
                    }
                    named.ForEach(t => t.Label = query["v"] ?? string.Empty);
                    break;
                default:
                    return null;
            }
            return "{\"build\":1}";
        }

        private string List()
        {
            var labels = _torrents.Where(t => t.Label.Length > 0).GroupBy(t => t.Label)
                .Select(g => new object[] { g.Key, g.Count() });
            // The array follows the client's list layout: hash, status, name, size, progress,
            // downloaded, uploaded, ratio, speeds, ETA, label, peers, seeds, availability, queue
            // order and remaining. Unlike the client, this stub always reports 0 progress and
            // transfer figures and the whole size as remaining.
            var torrents = _torrents.Select((t, i) => new object[]
            {
                t.Hash, t.Status, t.Name, t.Size, 0, 0, 0, 0, 0, 0, -1, t.Label, 0, 0, 0, 0, 0, i + 1, t.Size
            });
            return JsonConvert.SerializeObject(new { build = 1, label = labels, torrents = torrents });
        }

        private void Add(string hash, string name, long size)
        {
            if (!_torrents.Exists(t => t.Hash == hash))
            {
                _torrents.Add(new Torrent { Hash = hash, Name = name, Size = size, Status = Started | Queued | Loaded });
            }
        }

        /// <summary>
        /// Reads the info name and length (or its files' lengths) of a bencoded torrent file; the
        /// hash is the SHA-1 of the bencoded info dictionary.
        /// </summary>
        private string AddTorrentFile(byte[] file)
        {
            int position = 0, infoStart = -1, infoEnd = -1;
            var root = Bencode.Read(file, ref position, ref infoStart, ref infoEnd) as Dictionary<string, object>;
            var info = root == null ? null : root["info"] as Dictionary<string, object>;
            if (info == null || !info.ContainsKey("name"))
            {
                return null;
            }

            long size = info.ContainsKey("length") ? (long)info["length"]
                : ((List<object>)info["files"]).Sum(f => (long)((Dictionary<string, object>)f)["length"]);
            Add(Sha1(file, infoStart, infoEnd - infoStart), Encoding.UTF8.GetString((byte[])info["name"]), size);
            return "{\"build\":1}";
        }

        /// <summary>
        /// Returns the content of the multipart/form-data field, or null when it is not there.
        /// </summary>
        private static byte[] ReadUpload(HttpListenerRequest request, string field)
        {
            string type = request.ContentType ?? string.Empty;
            int at = type.IndexOf("boundary=", StringComparison.Ordinal);
            if (at < 0)
            {
                return null;
            }
            byte[] boundary = Encoding.ASCII.GetBytes("--" + type.Substring(at + 9).Trim('"'));

            byte[] body;
            using (MemoryStream ms = new MemoryStream())
            {
                request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }

            for (int start = IndexOf(body, boundary, 0); start >= 0; )
            {
                int next = IndexOf(body, boundary, start + boundary.Length);
                int headersEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                if (next < 0 || headersEnd < 0 || headersEnd > next)
                {
                    return null;
                }
                string headers = Encoding.UTF8.GetString(body, start, headersEnd - start);
                if (headers.Contains("name=\"" + field + "\""))
                {
                    int from = headersEnd + 4;
                    return body.Skip(from).Take(next - 2 - from).ToArray();
                }
                start = next;
            }
            return null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        private static string Sha1(byte[] data, int offset, int count)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return BitConverter.ToString(sha1.ComputeHash(data, offset, count)).Replace("-", string.Empty);
            }
        }

        private class Torrent
        {
            public string Hash, Name, Label = string.Empty;
            public long Size, Status;
        }
    }
}
