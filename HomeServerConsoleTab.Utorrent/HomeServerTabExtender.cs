/*
 * Provides the main console tab. The constructor creates the plugin's own TabControl, sized to the
 * host's dimensions, and the host reads the control, image and title through properties.
 * SettingsGuid returns the settings extender's Guid, so this tab opens that settings page.
 * Dispose() releases the control and suppresses finalization, while the finalizer calls only
 * Dispose(false).
 */
#region Using directives

using System;
using System.Drawing;
using Microsoft.HomeServer.Extensibility;
using Zalmetor.HomeServer.Utorrent.Controls;
using System.Windows.Forms;

#endregion

namespace Microsoft.HomeServer.HomeServerConsoleTab.Utorrent
{
    public class HomeServerTabExtender : IConsoleTab,IDisposable
	{
        IConsoleServices _services;
        Control _control;

        [CLSCompliant(false)]
		public HomeServerTabExtender(int width, int height, IConsoleServices services)
		{
            _services = services;
            // Fully qualified because System.Windows.Forms also defines a TabControl, and both
            // namespaces are imported here.
            _control = new Zalmetor.HomeServer.Utorrent.Controls.TabControl();
            _control.Width = width;
            _control.Height = height;
        }

		public bool GetHelp()
		{
			return false;
		}

		public Guid SettingsGuid
		{
            get { return HomeServerSettingsExtender.Guid; }
		}

		public System.Windows.Forms.Control TabControl
		{
			get { return _control; }
		}

		public Bitmap TabImage
		{
			get { return Zalmetor.HomeServer.Utorrent.Controls.Images.utorrent; }
		}

		public string TabText
		{
			get { return Zalmetor.HomeServer.Utorrent.Controls.Text.Title; }
		}

        ~HomeServerTabExtender()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The control is disposed only on an explicit Dispose call. During finalization it may
            // already have been finalized.
            if (disposing)
            {
                if (_control != null)
                {
                    _control.Dispose();
                }
            }
        }
    }
}
