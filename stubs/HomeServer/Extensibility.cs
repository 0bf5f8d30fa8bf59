// Stand-in for the Home Server Console's extensibility interfaces: only the members that the
// add-in's extenders implement and the console stand-in calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.HomeServer.Extensibility
{
    /// <summary>
    /// A tab the console shows: its text, image and control.
    /// </summary>
    public interface IConsoleTab
    {
        string TabText { get; }
        Bitmap TabImage { get; }
        Control TabControl { get; }
        Guid SettingsGuid { get; }
        bool GetHelp();
    }

    /// <summary>
    /// A page of the console's settings; Commit stores what it shows.
    /// </summary>
    public interface ISettingsTab
    {
        string TabText { get; }
        Bitmap TabImage { get; }
        Control TabControl { get; }
        Guid SettingsGuid { get; }
        bool GetHelp();
        bool Commit();
    }

    /// <summary>
    /// The console's services handed to each extender; the add-in calls none of them.
    /// </summary>
    public interface IConsoleServices
    {
    }
}
