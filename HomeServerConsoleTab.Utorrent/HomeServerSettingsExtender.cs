/*
 * Provides a settings page for the Home Server console. The constructor builds one
 * SettingsControl, sizes it to the host's width and height, and hands it the console services; the
 * host then reaches it through TabControl. Commit forwards to the control's Commit. The static
 * Guid is also returned by HomeServerTabExtender, which links both classes to the same settings
 * page.
 */
#region Using directives

using System;
using System.Drawing;
using Microsoft.HomeServer.Extensibility;
using Zalmetor.HomeServer.Utorrent.Controls;

#endregion

namespace Microsoft.HomeServer.HomeServerConsoleTab.Utorrent
{
    public class HomeServerSettingsExtender : ISettingsTab, IConsoleTab
	{
		internal static readonly Guid Guid = new Guid("CCD421AB-EAA5-4C1B-A600-E82B5E6DFE37");
        private SettingsControl _control;

        [CLSCompliant(false)]
        public HomeServerSettingsExtender(int width, int height, IConsoleServices services)
        {
            _control = new SettingsControl();
            _control.Size = new Size(width, height);
            _control.ConsoleServices = services;
        }

        public bool Commit()
        {
            _control.Commit();
            // Reports success whenever the control's Commit returns; an exception from it
            // propagates to the caller.
            return true;
        }

        public bool GetHelp()
        {
            return false;
        }

        public Guid SettingsGuid
        {
            get { return Guid; }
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
    }
}
