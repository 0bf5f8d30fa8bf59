// Stand-in for the Windows Home Server Console program, doing the host's part and no more: a window
// showing the add-in's tab, and a Settings button showing its settings page with OK and Cancel.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.HomeServer.Extensibility;
using Microsoft.HomeServer.HomeServerConsoleTab.Utorrent;

namespace HomeServerConsole
{
    internal static class Program
    {
        private class ConsoleServices : IConsoleServices
        {
        }

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            IConsoleServices services = new ConsoleServices();

            using (Form console = new Form { Text = "Home Server Console (stand-in)", ClientSize = new Size(940, 520) })
            using (HomeServerTabExtender tab = new HomeServerTabExtender(920, 442, services))
            {
                TabControl tabs = new TabControl { Dock = DockStyle.Fill, ImageList = new ImageList { ImageSize = new Size(32, 32) } };
                tabs.ImageList.Images.Add(tab.TabImage);
                TabPage page = new TabPage(tab.TabText) { ImageIndex = 0 };
                tab.TabControl.Dock = DockStyle.Fill;
                page.Controls.Add(tab.TabControl);
                tabs.TabPages.Add(page);

                Button settings = new Button { Text = "Settings", Dock = DockStyle.Top };
                settings.Click += (sender, e) => ShowSettings(console, services);

                console.Controls.Add(tabs);
                console.Controls.Add(settings);
                Application.Run(console);
            }
        }

        private static void ShowSettings(Form owner, IConsoleServices services)
        {
            HomeServerSettingsExtender settings = new HomeServerSettingsExtender(480, 290, services);
            using (Form dialog = new Form { Text = "Settings - " + settings.TabText, FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;

                dialog.ClientSize = new Size(settings.TabControl.Width, settings.TabControl.Height + 40);
                settings.TabControl.Dock = DockStyle.Fill;
                dialog.Controls.Add(settings.TabControl);
                dialog.Controls.Add(buttons);
                if (dialog.ShowDialog(owner) == DialogResult.OK)
                {
                    settings.Commit();
                }
            }
        }
    }
}
