/*
 * Tests a torrent tab control by hosting it on a shown form, pointing the shared tab settings at
 * the manager exposed by a StandIn, and then driving the tab's menus, dialogs and list view. Most
 * checks poll a condition with StandIn.PumpUntil rather than asserting right after a click. Where
 * a modal dialog opens, StandIn.Answer is given the dialog's actions before the click that opens
 * it. Private controls are reached by field name, so renaming a designer field breaks these tests.
 * Because the settings object is a shared singleton, each test restores what it changed and
 * Dispose detaches the tab from it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zalmetor.HomeServer.Utorrent.Controls;
using Zalmetor.HomeServer.Utorrent.Controls.Helpers;
using Zalmetor.HomeServer.Utorrent.Controls.ListViews;
using Zalmetor.Interop.Utorrent;
using TorrentTab = Zalmetor.HomeServer.Utorrent.Controls.TabControl;

namespace Tests
{
    public class TabTests : IDisposable
    {
        private readonly StandIn _standIn = new StandIn();
        private readonly Form _form = new Form();
        private readonly TorrentTab _tab;
        private readonly RefreshingTorrentListView _list;

        public TabTests()
        {
            _standIn.Manager.AddUrl(new Uri("http://example.org/a.torrent"));
            _standIn.Manager.AddUrl(new Uri("http://example.org/b.torrent"));
            // Auto-refresh is off, so the list only changes when a test refreshes it or turns
            // auto-refresh on.
            TabConfiguration.Instance.AutoRefreshEnabled = false;
            TabConfiguration.Instance.TorrentManager = _standIn.Manager;

            _tab = new TorrentTab { Dock = DockStyle.Fill };
            _form.Controls.Add(_tab);
            _form.Show();
            // The list view is read from the tab's private field, so these tests depend on that
            // field's name.
            _list = StandIn.Field<RefreshingTorrentListView>(_tab, "lvTorrents");
            // Each test starts with both seeded torrents already loaded in the list.
            StandIn.PumpUntil(() => _list.Items.Count == 2);
        }

        public void Dispose()
        {
            // The tab stays subscribed to the shared settings; later tests must not reach it.
            typeof(TabConfiguration).GetField("PropertyChanged", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(TabConfiguration.Instance, null);
            _form.Dispose();
            _standIn.Dispose();
        }

        private void Click(string item)
        {
            StandIn.Field<ToolStripItem>(_tab, item).PerformClick();
        }

        private bool Enabled(string item)
        {
            return StandIn.Field<ToolStripItem>(_tab, item).Enabled;
        }

        /// <summary>
        /// Sets the selection to exactly the named items and deselects all others, so calling it
        /// with no names clears the selection. DoEvents lets selection handlers run before a caller
        /// checks menu states.
        /// </summary>
        private void Select(params string[] names)
        {
            foreach (ListViewItem item in _list.Items)
            {
                item.Selected = names.Contains(item.Text);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Checks the manager's own list rather than the list view, so the result reflects the
        /// server even before the UI refreshes.
        /// </summary>
        private bool ServerHas(Func<ReadOnlyTorrentCollection, bool> condition)
        {
            return condition(_standIn.Manager.List());
        }

        [Fact]
        public void ShowsTorrentsAndRefreshesFromToolbarMenuAndTimer()
        {
            // Fifteen columns in this order; the header menu test relies on this count and on the
            // first and last positions.
            Assert.Equal(new[] { "Name", "Status", "Size", "Progress", "Downloaded", "Uploaded", "Ratio", "DL", "UL", "ETA", "Label", "Peers", "Seeds", "Availability", "Remaining" },
                _list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
            ListViewItem first = _list.Items[0];
            Assert.Equal(new[] { "a.torrent", "Downloading", "0 B", "0.0 %" }, first.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(4).Select(s => s.Text));
            // The row icon index equals the numeric value of the torrent's status.
            Assert.Equal((int)TorrentStatus.Downloading, first.ImageIndex);

            // A torrent is added on the server before each refresh path, so each path must raise
            // the count by one: 3, then 4, then 5.
            _standIn.Manager.AddUrl(new Uri("http://example.org/c.torrent"));
            Click("mnuToolbarRefresh");
            StandIn.PumpUntil(() => _list.Items.Count == 3);

            _standIn.Manager.AddUrl(new Uri("http://example.org/d.torrent"));
            Click("mnuContextRefresh");
            StandIn.PumpUntil(() => _list.Items.Count == 4);

            TabConfiguration.Instance.AutoRefreshInterval = 1;
            TabConfiguration.Instance.AutoRefreshEnabled = true;
            _standIn.Manager.AddUrl(new Uri("http://example.org/e.torrent"));
            StandIn.PumpUntil(() => _list.Items.Count == 5);
            // Switched back off because the settings outlive this test.
            TabConfiguration.Instance.AutoRefreshEnabled = false;
        }

        [Fact]
        public void KeepsSelectionAcrossRefreshAndReloadsForNewManager()
        {
            Select("b.torrent");
            // Removing a.torrent on the server shifts b.torrent's position, so the selection check
            // below shows it is kept by torrent rather than by row.
            _standIn.Manager.Remove(_standIn.Manager.Find("a.torrent"));
            Click("mnuToolbarRefresh");
            StandIn.PumpUntil(() => _list.Items.Count == 1);
            Assert.Equal("b.torrent", _list.SelectedTorrents.Single().Name);

            using (StandIn other = new StandIn())
            {
                // Switching managers must reload the list without any refresh click; the new
                // manager has no torrents, so the list empties.
                TabConfiguration.Instance.TorrentManager = other.Manager;
                StandIn.PumpUntil(() => _list.Items.Count == 0);
            }
        }

        [Fact]
        public void AddsTorrentFile()
        {
            string path = LibraryTests.WriteTorrentFile("disc.iso", 100);
            try
            {
                // The dialog's file name is preset, so accepting the dialog adds that file.
                StandIn.Field<OpenFileDialog>(_tab, "ofdTorrentFile").FileName = path;
                StandIn.Answer(_form, dialog => ((IButtonControl)dialog.AcceptButton).PerformClick());
                Click("mnuToolbarAddFile");
                StandIn.PumpUntil(() => ServerHas(t => t.Find("disc.iso") != null));
            }
            finally
            {
                // Deleted in finally, so the file is removed even if the wait times out.
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void AddsUrl()
        {
            StandIn.Answer(_form, dialog =>
            {
                dialog.Controls.OfType<TextBox>().Single().Text = "http://example.org/c.torrent";
                dialog.AcceptButton.PerformClick();
            });
            Click("mnuContextAddUrl");
            StandIn.PumpUntil(() => ServerHas(t => t.Find("c.torrent") != null));
        }

        /// <summary>
        /// Clicks the one button whose DialogResult matches; Single throws if there are none or
        /// several.
        /// </summary>
        private static void Press(Form dialog, DialogResult result)
        {
            dialog.Controls.OfType<Button>().Single(b => b.DialogResult == result).PerformClick();
        }

        [Fact]
        public void RemovesSelectedTorrentsAfterYesOnly()
        {
            Select("a.torrent", "b.torrent");

            StandIn.Answer(_form, dialog => Press(dialog, DialogResult.No));
            Click("mnuToolbarRemove");
            // A fixed sleep is used because the expected outcome is that nothing changes, so there
            // is no condition to wait for.
            Thread.Sleep(300);
            Assert.Equal(2, _standIn.Manager.List().Count);

            StandIn.Answer(_form, dialog => Press(dialog, DialogResult.Yes));
            Click("mnuContextRemove");
            StandIn.PumpUntil(() => ServerHas(t => t.Count == 0));
        }

        [Fact]
        public void StartsPausesStopsAndForceStartsSelectedTorrents()
        {
            Select("a.torrent", "b.torrent");

            // Each step waits until every torrent on the server reaches the new status, mixing
            // toolbar and context items for the same actions.
            Click("mnuToolbarPause");
            StandIn.PumpUntil(() => ServerHas(t => t.All(x => x.Status == TorrentStatus.Paused)));
            Click("mnuContextStop");
            StandIn.PumpUntil(() => ServerHas(t => t.All(x => x.Status == TorrentStatus.Stopped)));
            Click("mnuToolbarStart");
            StandIn.PumpUntil(() => ServerHas(t => t.All(x => x.Status == TorrentStatus.Downloading)));
            Click("mnuToolbarStop");
            StandIn.PumpUntil(() => ServerHas(t => t.All(x => x.Status == TorrentStatus.Stopped)));
            Click("mnuContextForceStart");
            StandIn.PumpUntil(() => ServerHas(t => t.All(x => x.Status == TorrentStatus.Downloading)));
        }

        [Fact]
        public void SetsLabelThroughDialogAndClearsIt()
        {
            // a.torrent gets a label on the server, and the refresh makes the list show it before
            // the dialog is opened.
            _standIn.Manager.SetLabel(_standIn.Manager.Find("a.torrent"), "Films");
            Click("mnuToolbarRefresh");
            StandIn.PumpUntil(() => _list.Items.Cast<TorrentListViewItem>().Any(i => i.Torrent.Label == "Films"));
            Select("b.torrent");

            string[] suggested = null;
            StandIn.Answer(_form, dialog =>
            {
                ComboBox box = dialog.Controls.OfType<ComboBox>().Single();
                // The combo box may fill after the dialog appears, so the handler waits for at
                // least one suggestion.
                StandIn.PumpUntil(() => box.Items.Count > 0);
                suggested = box.Items.Cast<string>().ToArray();
                box.Text = "Linux";
                dialog.AcceptButton.PerformClick();
            });
            Click("mnuToolbarSetLabel");
            StandIn.PumpUntil(() => ServerHas(t => t.Find("b.torrent").Label == "Linux"));
            // Suggestions are the labels already in use: only a.torrent has one, so the list is
            // just "Films".
            Assert.Equal(new[] { "Films" }, suggested);

            Select("a.torrent");
            StandIn.Answer(_form, dialog =>
            {
                // The dialog opens prefilled with the selected torrent's current label, and
                // accepting empty text clears it.
                Assert.Equal("Films", dialog.Controls.OfType<ComboBox>().Single().Text);
                dialog.Controls.OfType<ComboBox>().Single().Text = string.Empty;
                dialog.AcceptButton.PerformClick();
            });
            Click("mnuContextSetLabel");
            StandIn.PumpUntil(() => ServerHas(t => t.Find("a.torrent").Label == string.Empty));

            Click("mnuToolbarRefresh");
            StandIn.PumpUntil(() => _list.Items.Cast<TorrentListViewItem>().Any(i => i.Torrent.Label == "Linux"));
            Select("b.torrent");
            // b.torrent has "Linux" and a.torrent none at this point, so clearing b's label leaves
            // every label empty.
            Click("mnuContextClearLabel");
            StandIn.PumpUntil(() => ServerHas(t => t.All(x => x.Label == string.Empty)));
        }

        [Fact]
        public void EnablesActionsOnlyWithSelectionAndClearLabelOnlyWithLabel()
        {
            // These six actions need at least one selected torrent.
            string[] actions = { "mnuToolbarRemove", "mnuToolbarStart", "mnuToolbarPause", "mnuToolbarStop", "mnuToolbarForceStart", "mnuToolbarSetLabel" };
            Assert.All(actions, a => Assert.False(Enabled(a)));
            Assert.False(Enabled("mnuToolbarClearLabel"));

            Select("a.torrent");
            Assert.All(actions, a => Assert.True(Enabled(a)));
            // a.torrent has no label, so clearing labels stays disabled even with a selection.
            Assert.False(Enabled("mnuToolbarClearLabel"));

            _standIn.Manager.SetLabel(_standIn.Manager.Find("b.torrent"), "Films");
            Click("mnuToolbarRefresh");
            StandIn.PumpUntil(() => _list.Items.Cast<TorrentListViewItem>().Any(i => i.Torrent.Label == "Films"));
            // ClearLabel becomes enabled once the selection includes a torrent with a label, here
            // b.torrent.
            Select("a.torrent", "b.torrent");
            Assert.True(Enabled("mnuToolbarClearLabel"));

            ContextMenuStrip menu = StandIn.Field<ContextMenuStrip>(_tab, "mnuContext");
            // With nothing selected, opening the context menu must leave its remove and
            // clear-label items disabled.
            Select();
            menu.Show(_list, 5, 5);
            Assert.False(StandIn.Field<ToolStripItem>(_tab, "mnuContextRemove").Enabled);
            Assert.False(StandIn.Field<ToolStripItem>(_tab, "mnuContextClearLabel").Enabled);
            menu.Close();
        }

        [Fact]
        public void HeaderMenuHidesAndShowsColumnsAndGuardsResizeAndMoves()
        {
            Control header = (Control)typeof(ListView).GetField("header_control", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_list);
            ContextMenu menu = header.ContextMenu;
            // Invokes the popup handler through reflection so the header menu is built as if it
            // had been opened.
            MethodInfo popup = typeof(Menu).Assembly.GetType("System.Windows.Forms.ContextMenu").GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic);
            popup.Invoke(menu, new object[] { EventArgs.Empty });
            // One item per column; the first and last columns can't be hidden, and Status starts
            // visible and checked.
            Assert.Equal(15, menu.MenuItems.Count);
            Assert.False(menu.MenuItems[0].Enabled);
            Assert.False(menu.MenuItems[14].Enabled);
            Assert.True(menu.MenuItems[1].Enabled && menu.MenuItems[1].Checked);

            menu.MenuItems[1].PerformClick();
            // Hiding a column sets its width to 0, and IsColumnVisible reports it hidden.
            Assert.Equal(0, _list.Columns[1].Width);
            Assert.False(_list.IsColumnVisible(1));

            MethodInfo resizing = typeof(ListView).GetMethod("OnColumnWidthChanging", BindingFlags.Instance | BindingFlags.NonPublic);
            ColumnWidthChangingEventArgs hidden = new ColumnWidthChangingEventArgs(1, 50);
            ColumnWidthChangingEventArgs shown = new ColumnWidthChangingEventArgs(2, 50);
            resizing.Invoke(_list, new object[] { hidden });
            resizing.Invoke(_list, new object[] { shown });
            // Resizing is cancelled for the hidden column but allowed for a visible one.
            Assert.True(hidden.Cancel);
            Assert.False(shown.Cancel);

            popup.Invoke(menu, new object[] { EventArgs.Empty });
            Assert.False(menu.MenuItems[1].Checked);
            menu.MenuItems[1].PerformClick();
            // Showing the column again gives it a width of 90.
            Assert.Equal(90, _list.Columns[1].Width);
            Assert.True(_list.IsColumnVisible(1));

            MethodInfo reorder = typeof(ListView).GetMethod("ReorderColumn", BindingFlags.Instance | BindingFlags.NonPublic);
            // Reorders a column through the list view's private method and reports whether its
            // display index changed.
            Func<int, int, bool> moved = (column, to) =>
            {
                int before = _list.Columns[column].DisplayIndex;
                reorder.Invoke(_list, new object[] { _list.Columns[column], to, true });
                return _list.Columns[column].DisplayIndex != before;
            };
            // The first and last columns can't move, and no column can move into position 0 or 14;
            // moving column 2 to position 4 works.
            Assert.False(moved(0, 3));
            Assert.False(moved(14, 3));
            Assert.False(moved(2, 0));
            Assert.False(moved(2, 14));
            Assert.True(moved(2, 4));
        }
    }
}
