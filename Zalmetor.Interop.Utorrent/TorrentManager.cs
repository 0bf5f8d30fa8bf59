namespace Zalmetor.Interop.Utorrent
{
    using Zalmetor.Interop.Utorrent.Implementation;
    using Zalmetor.Interop.Utorrent.JsonConverters;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;

    #region TorrentManager

    /// <summary>
    /// Default implementation of the <see cref="ITorrentManager"/> interface.
    /// </summary>
    [Serializable()]
    public class TorrentManager : ITorrentManager
    {
        #region Fields

        /// <summary>
        /// Backing storage for the <see cref="Url"/> property.
        /// </summary>
        private Uri _url;

        /// <summary>
        /// Backing storage for the <see cref="UserName"/> property.
        /// </summary>
        private string _userName;

        /// <summary>
        /// Backing storage for the <see cref="Password"/> property.
        /// </summary>
        private string _password;
        #endregion

        #region Constructors and destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TorrentManager"/> class.
        /// </summary>
        protected internal TorrentManager()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TorrentManager"/> class with a specific <see cref="Uri"/>.
        /// </summary>
        /// <param name="url">The URL of the uTorrent server command interface.
        /// <para>Examples of valid URLs are:</para>
        /// <para>http://127.0.0.1:8080/gui</para>
        /// <para>http://localhost:8080/gui</para>
        /// </param>
        protected internal TorrentManager(Uri url)
            : this()
        {
            this._url = url;
        }
        #endregion

        public static ITorrentManager CreateTorrentManager(Uri url)
        {
            if (url == null)
            {
                throw new ArgumentNullException("url");
            }

            return new TorrentManager(url);
        }

        /// <summary>
        /// Returns an empty string when the enum value carries no ActionCommandAttribute; callers
        /// treat empty as "send nothing".
        /// </summary>
        private static string GetActionString(Implementation.Action action, params string[] parameters)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Implementation.Action));
            if (converter.CanConvertTo(typeof(ActionCommandAttribute)))
            {
                ActionCommandAttribute attribute = converter.ConvertTo(action, typeof(ActionCommandAttribute)) as ActionCommandAttribute;
                if (attribute != null)
                {
                    // Parameters are inserted verbatim, so any escaping must happen before the
                    // call; for example Start with "&hash=a&hash=b" yields
                    // "?action=start&hash=a&hash=b".
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, attribute.Command, parameters);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Sends the file as a multipart POST and returns the trimmed response body; any failure is
        /// wrapped in OperationException.
        /// </summary>
        private string ExecuteFileUpload(Implementation.Action action, System.IO.FileInfo file, string fieldName)
        {
            string actionString = GetActionString(action);
            // An action without a command attribute returns an empty string without sending
            // anything.
            if (string.IsNullOrEmpty(actionString))
            {
                return string.Empty;
            }

            try
            {
                // The relative action string is resolved against the base URL, so a base without a
                // trailing slash has its last segment replaced.
                Uri url = new Uri(this._url, actionString);

                string output = string.Empty;

                // A fresh "N"-format GUID gives 32 hex digits with no dashes, which is very
                // unlikely to occur inside the file content.
                string formDataBoundary = Guid.NewGuid().ToString("N");
                byte[] postData = GetPostData(file, fieldName, formDataBoundary);

                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                request.Method = "POST";
                request.Referer = this._url.AbsoluteUri;
                request.ContentType = string.Format(System.Globalization.CultureInfo.InvariantCulture, "multipart/form-data; boundary={0}", System.Web.HttpUtility.UrlEncode(formDataBoundary));
                // The body is built in memory first so its exact length can be set before the
                // request stream is opened.
                request.ContentLength = postData.Length;
                request.Credentials = new System.Net.NetworkCredential(this._userName, this._password);
                
                using (System.IO.Stream stream = request.GetRequestStream())
                {
                    stream.Write(postData, 0, postData.Length);
                    stream.Flush();
                }

                using (System.Net.WebResponse response = request.GetResponse())
                {
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
                    {
                        output = reader.ReadToEnd();
                    }
                }

                return output.Trim();
            }
            catch (Exception exc)
            {
                throw new OperationException(Exceptions.OperationFailed, exc);
            }
        }

        /// <summary>
        /// Builds one multipart part: boundary line, headers, blank line, raw file bytes, CRLF and
        /// closing boundary; the whole file is held in memory.
        /// </summary>
        private static byte[] GetPostData(System.IO.FileInfo file, string fieldName, string boundary)
        {
            byte[] output = new byte[] { };

            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(ms, Encoding.ASCII))
            {
                // Multipart framing requires CRLF line endings regardless of the platform default.
                sw.NewLine = "\r\n";
                // AutoFlush keeps the writer's text in order with the raw bytes written directly
                // to the base stream below.
                sw.AutoFlush = true;

                sw.WriteLine("--{0}", boundary);
                sw.WriteLine(@"Content-Disposition: form-data; name=""{0}""; filename=""{1}""", fieldName, file.FullName);
                sw.WriteLine(@"Content-Type: text/plain");
                sw.WriteLine();
                
                using (System.IO.Stream stream = file.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    int cnt = 0;
                    byte[] buffer = new byte[2048];

                    while ((cnt = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // File bytes bypass the ASCII writer so binary content is not re-encoded.
                        sw.BaseStream.Write(buffer, 0, cnt);
                    }
                }
                sw.WriteLine();

                sw.WriteLine("--{0}--", boundary);

                output = ms.ToArray();
            }

            return output;
        }

        private string ExecuteRequest(Implementation.Action action)
        {
            return ExecuteRequest(GetActionString(action));
        }

        private string ExecuteRequest(Implementation.Action action, params string[] parameters)
        {
            return ExecuteRequest(GetActionString(action, parameters));
        }

        /// <summary>
        /// An empty action string means no command was resolved, so no request is made and an empty
        /// string is returned.
        /// </summary>
        private string ExecuteRequest(string action)
        {
            if (string.IsNullOrEmpty(action))
            {
                return string.Empty;
            }

            try
            {
                Uri url = new Uri(this._url, action);

                string output = string.Empty;

                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                request.Credentials = new System.Net.NetworkCredential(this._userName, this._password);

                using (System.Net.WebResponse response = request.GetResponse())
                {
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
                    {
                        output = reader.ReadToEnd();
                    }
                }

                return output.Trim();
            }
            catch (Exception exc)
            {
                throw new OperationException(Exceptions.OperationFailed, exc);
            }
        }

        private static string GetHashesRequestString(params ITorrent[] torrents)
        {
            return GetHashesRequestString((IEnumerable<ITorrent>)torrents);
        }

        /// <summary>
        /// Null entries are skipped; a null or empty sequence yields an empty string, and the
        /// command is then sent with no hash at all.
        /// </summary>
        private static string GetHashesRequestString(IEnumerable<ITorrent> torrents)
        {
            if (torrents == null)
            {
                return string.Empty;
            }

            StringBuilder output = new StringBuilder(100);

            foreach (ITorrent torrent in torrents)
            {
                if (torrent != null)
                {
                    // Hashes are appended without URL encoding, one "&hash=" pair per torrent.
                    output.AppendFormat("&hash={0}", torrent.Hash);
                }
            }

            return output.ToString();
        }

        #region ITorrentManager members

        /// <summary>
        /// Gets the URL of the uTorrent WebUI API.
        /// </summary>
        /// <value>URL of the uTorrent WebUI API.</value>
        /// <example cref="Url">Examples of valid URLs are:
        /// <list type="bullet">
        ///     <item>
        ///         <description>http://127.0.0.1/gui</description>
        ///     </item>
        ///     <item>
        ///         <description>http://localhost/gui</description>
        ///     </item>
        /// </list>
        /// </example>
        public Uri Url
        {
            get
            {
                return this._url;
            }
        }

        /// <summary>
        /// Gets the user name used for authentication.
        /// </summary>
        /// <value>The user name.</value>
        public string UserName
        {
            get
            {
                return this._userName;
            }
        }

        /// <summary>
        /// Gets the password used for authentication.
        /// </summary>
        /// <value>The password.</value>
        public string Password
        {
            get
            {
                return this._password;
            }
        }

        /// <summary>
        /// Sets the user name and password to be used for HTTP authentication.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        public void SetCredentials(string userName, string password)
        {
            this._userName = userName;
            this._password = password;
        }

        
        /// <summary>
        /// Gets a read-only wrapper of the uTorrent's list of labels.
        /// </summary>
        /// <returns>A read-only wrapper of the list of the uTorrent's labels.</returns>
        public ReadOnlyLabelCollection GetLabels()
        {
            return List().Labels;
        }

        
        /// <summary>
        /// Gets a read-only wrapper of the uTorrent's list of torrents.
        /// </summary>
        /// <returns>A read-only wrapper of the list of uTorrent's torrents.</returns>
        public ReadOnlyTorrentCollection List()
        {
            // OperationException from the request is rethrown unchanged; parse errors and anything
            // else are wrapped once.
            try
            {
                string input = this.ExecuteRequest(Implementation.Action.List);
                return TorrentsReader.Read(input);
            }
            catch (OperationException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw new OperationException(Exceptions.OperationFailed, exc);
            }
        }

        
        /// <summary>
        /// Finds a torrent by name.
        /// </summary>
        /// <param name="name">The torrent name.</param>
        /// <returns>An <see cref="ITorrent"/> object if found; otherwise, a null reference.</returns>
        public ITorrent Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return List().Find(name);
        }

        
        /// <summary>
        /// Adds a <see cref="Uri"/> to the uTorrent's download queue.
        /// </summary>
        /// <param name="url">The uri to add to the queue.</param>
        public void AddUrl(Uri url)
        {
            if (url == null)
            {
                return;
            }

            // The address is URL-encoded because it is sent as the value of the s query parameter.
            this.ExecuteRequest(Implementation.Action.AddUrl, System.Web.HttpUtility.UrlEncode(url.AbsoluteUri));
        }

        
        /// <summary>
        /// Null, empty or non-existent paths are ignored silently, and no error is raised.
        /// </summary>
        public void AddFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            System.IO.FileInfo file = new System.IO.FileInfo(fileName);
            if (!file.Exists)
            {
                return;
            }

            this.ExecuteFileUpload(Implementation.Action.AddFile, file, "torrent_file");
        }

        public void Remove(params ITorrent[] torrents)
        {
            this.Remove((IEnumerable<ITorrent>)torrents);
        }

        public void Remove(IEnumerable<ITorrent> torrents)
        {
            if (torrents == null)
            {
                return;
            }

            this.ExecuteRequest(Implementation.Action.Remove, GetHashesRequestString(torrents));
        }

        public void Start(params ITorrent[] torrents)
        {
            this.Start((IEnumerable<ITorrent>)torrents);
        }

        public void Start(IEnumerable<ITorrent> torrents)
        {
            if (torrents == null)
            {
                return;
            }

            this.ExecuteRequest(Implementation.Action.Start, GetHashesRequestString(torrents));
        }

        public void ForceStart(params ITorrent[] torrents)
        {
            this.ForceStart((IEnumerable<ITorrent>)torrents);
        }

        public void ForceStart(IEnumerable<ITorrent> torrents)
        {
            if (torrents == null)
            {
                return;
            }

            this.ExecuteRequest(Implementation.Action.ForceStart, GetHashesRequestString(torrents));
        }

        public void Pause(params ITorrent[] torrents)
        {
            this.Pause((IEnumerable<ITorrent>)torrents);
        }

        public void Pause(IEnumerable<ITorrent> torrents)
        {
            if (torrents == null)
            {
                return;
            }

            this.ExecuteRequest(Implementation.Action.Pause, GetHashesRequestString(torrents));
        }

        public void Stop(params ITorrent[] torrents)
        {
            this.Stop((IEnumerable<ITorrent>)torrents);
        }

        public void Stop(IEnumerable<ITorrent> torrents)
        {
            if (torrents == null)
            {
                return;
            }

            this.ExecuteRequest(Implementation.Action.Stop, GetHashesRequestString(torrents));
        }

        public void SetLabel(ITorrent torrent, string label)
        {
            if (torrent == null)
            {
                return;
            }

            // The hash string fills {0} and the encoded label fills {1}; a null label encodes to
            // null and leaves the value empty.
            this.ExecuteRequest(Implementation.Action.SetLabel, GetHashesRequestString(torrent), System.Web.HttpUtility.UrlEncode(label));
        }

        public void ClearLabel(ITorrent torrent)
        {
            if (torrent == null)
            {
                return;
            }

            this.ExecuteRequest(Implementation.Action.ClearLabel, GetHashesRequestString(torrent));
        }

        #endregion
    }
    #endregion
}
