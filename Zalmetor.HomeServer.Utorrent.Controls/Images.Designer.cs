namespace Zalmetor.HomeServer.Utorrent.Controls
{
    using System.Diagnostics.CodeAnalysis;
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Images
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Images()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((object.ReferenceEquals(resourceMan, null)))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalmetor.HomeServer.Utorrent.Controls.Images", typeof(Images).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static global::System.Drawing.Bitmap Add
        {
            get
            {
                object obj = ResourceManager.GetObject("Add", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap File
        {
            get
            {
                object obj = ResourceManager.GetObject("File", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ForceStart
        {
            get
            {
                object obj = ResourceManager.GetObject("ForceStart", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Pause
        {
            get
            {
                object obj = ResourceManager.GetObject("Pause", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Paypal
        {
            get
            {
                object obj = ResourceManager.GetObject("Paypal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Refresh
        {
            get
            {
                object obj = ResourceManager.GetObject("Refresh", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Remove
        {
            get
            {
                object obj = ResourceManager.GetObject("Remove", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap remove_label
        {
            get
            {
                object obj = ResourceManager.GetObject("remove_label", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap set_label
        {
            get
            {
                object obj = ResourceManager.GetObject("set_label", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Start
        {
            get
            {
                object obj = ResourceManager.GetObject("Start", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Status
        {
            get
            {
                object obj = ResourceManager.GetObject("Status", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Stop
        {
            get
            {
                object obj = ResourceManager.GetObject("Stop", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Url
        {
            get
            {
                object obj = ResourceManager.GetObject("Url", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap utorrent
        {
            get
            {
                object obj = ResourceManager.GetObject("utorrent", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Icon UtorrentIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("UtorrentIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
    }
}
