/*
 * Keeps one shared set of tab settings: the torrent manager, whether auto-refresh is on, and its
 * interval. Each property raises PropertyChanged only when its value actually changes. Save writes
 * the values with BinaryFormatter to a file beside the executable, recorded under a helper type.
 * On Load, deserializing builds that helper, whose constructor copies the values into Instance
 * through the setters, and GetRealObject hands back Instance. The static constructor creates
 * Instance and loads it at once, so listeners attached later see the loaded values as the starting
 * state.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Zalmetor.Interop.Utorrent;

namespace Zalmetor.HomeServer.Utorrent.Controls
{
    [Serializable()]
    internal class TabConfiguration : INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// The only instance, since the constructor is protected and deserialization resolves back
        /// to this object.
        /// </summary>
        public static readonly TabConfiguration Instance;

        static TabConfiguration()
        {
            Instance = new TabConfiguration();
            // Runs on first use of the type, so Instance already holds the saved values. A file
            // that can't be read leaves the defaults.
            Instance.Load();
        }

        private ITorrentManager _manager;
        public ITorrentManager TorrentManager
        {
            get
            {
                return this._manager;
            }

            set
            {
                // Assigning the same reference again raises no event.
                if (this._manager != value)
                {
                    this._manager = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("TorrentManager"));
                }
            }
        }

        private bool _autoRefreshEnabled;
        public bool AutoRefreshEnabled
        {
            get
            {
                return this._autoRefreshEnabled;
            }

            set
            {
                if (this._autoRefreshEnabled != value)
                {
                    this._autoRefreshEnabled = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AutoRefreshEnabled"));
                }
            }
        }

        /// <summary>
        /// Stays 1 until Load or the setter changes it.
        /// </summary>
        private int _autoRefreshInterval = 1;
        public int AutoRefreshInterval
        {
            get
            {
                return _autoRefreshInterval;
            }

            set
            {
                if(this._autoRefreshInterval != value)
                {
                    this._autoRefreshInterval = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AutoRefreshInterval"));
                }
            }
        }

        /// <summary>
        /// Prevents a default instance of the TabConfiguration class
        /// from being created
        /// </summary>
        protected TabConfiguration()
        {
        }

        #region Configuration
        public void Save()
        {
            // Same path as Load: the config file name in the application's startup folder.
            string configFile = Path.Combine(Application.StartupPath, Text.ConfigFileName);			
            FileInfo info = new FileInfo(configFile);

            var formatter = new BinaryFormatter();

            // FileMode.Create truncates an existing file, and FileShare.None blocks other access
            // until the write is done.
            using(Stream stream = info.Open(FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // Serialize calls GetObjectData, which records the helper type instead of
                // TabConfiguration.
                formatter.Serialize(stream, this);	
            }
        }
        public void Load()
        {
            string configFile = Path.Combine(Application.StartupPath, Text.ConfigFileName);			
            FileInfo info = new FileInfo(configFile);

            // Without a file nothing is read and the current values remain.
            if(info.Exists)
            {
                var formatter = new BinaryFormatter();            
                // Only the two exception types below are caught; an error opening the file reaches
                // the caller.
                using(Stream stream = info.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    try
                    {
                        // The returned object is discarded, because the values already reached
                        // Instance through the helper's constructor during this call.
                        formatter.Deserialize(stream);     
                    }
                    catch (SerializationException)
                    {
                        // A corrupt or truncated file keeps the current values.
                    }
                    catch (System.Reflection.TargetInvocationException)
                    {
                        // A file of another version fails in the helper's constructor.
                    }
                }                
            }
        }        
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Handlers run at once on the thread that called the setter.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }
        #endregion

        #region ISerializable
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null info writes nothing.
            if (info != null)
            {
                // SetType makes the formatter store the helper type, so reading back runs the
                // helper's constructor instead of creating a new TabConfiguration.
                info.SetType(typeof(TabConfigurationSerializationHelper));
                // A non-null manager is serialized as part of the graph, so its concrete type must
                // itself be serializable.
                info.AddValue("TorrentManager", this._manager);
                info.AddValue("AutoRefreshEnabled", this._autoRefreshEnabled);
                info.AddValue("AutoRefreshInterval", this._autoRefreshInterval);
            }
        }

        [Serializable()]
        private class TabConfigurationSerializationHelper : IObjectReference, ISerializable
        {
            /// <summary>
            /// Called after the helper is built; returning Instance makes the deserialized result
            /// the shared object.
            /// </summary>
            public Object GetRealObject(StreamingContext context)
            {
                return TabConfiguration.Instance;
            }

            [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {                
            }

            /// <summary>
            /// Keys must match those written in GetObjectData. Each value that differs from the
            /// current one raises PropertyChanged on Instance.
            /// </summary>
            protected TabConfigurationSerializationHelper(SerializationInfo info, StreamingContext context)
            {
                TabConfiguration.Instance.TorrentManager = info.GetValue("TorrentManager", typeof(ITorrentManager)) as ITorrentManager;
                // Direct unboxing, so the stored value must be exactly a bool.
                TabConfiguration.Instance.AutoRefreshEnabled = (bool)info.GetValue("AutoRefreshEnabled", typeof(bool));
                TabConfiguration.Instance.AutoRefreshInterval = (int)info.GetValue("AutoRefreshInterval", typeof(int));                                
            }
        }
        #endregion
    }
}
