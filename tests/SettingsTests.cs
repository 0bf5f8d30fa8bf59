using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.HomeServer.Controls;
using Microsoft.HomeServer.HomeServerConsoleTab.Utorrent;
using Xunit;
using Zalmetor.HomeServer.Utorrent.Controls;
using Zalmetor.HomeServer.Utorrent.Controls.ListViews;
using Zalmetor.Interop.Utorrent;

namespace Tests
{
    public class SettingsTests : IDisposable
    {
        private static readonly string ConfigFile = Path.Combine(Application.StartupPath, Zalmetor.HomeServer.Utorrent.Controls.Text.ConfigFileName);
        private readonly StandIn _standIn = new StandIn();
        private readonly Form _form = new Form();
        private readonly HomeServerTabExtender _tab = new HomeServerTabExtender(600, 300, null);
        private readonly HomeServerSettingsExtender _settings = new HomeServerSettingsExtender(400, 230, null);

        public SettingsTests()
        {
            _form.Controls.Add(_tab.TabControl);
            _form.Controls.Add(_settings.TabControl);
            _form.Show();
        }

        public void Dispose()
        {
            typeof(TabConfiguration).GetField("PropertyChanged", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(TabConfiguration.Instance, null);
            File.Delete(ConfigFile);
            _form.Dispose();
            _standIn.Dispose();
        }

        private void Enter(string url, string userName, string password)
        {
            StandIn.Field<TextBox>(_settings.TabControl, "txtUrl").Text = url;
            StandIn.Field<TextBox>(_settings.TabControl, "txtUserName").Text = userName;
            StandIn.Field<TextBox>(_settings.TabControl, "txtPassword").Text = password;
        }

        [Fact]
        public void CommitSetsManagerAndTimerAndSurvivesSaveAndLoad()
        {
            _standIn.Manager.AddUrl(new Uri("http://example.org/a.torrent"));
            Enter(_standIn.Server.Url.AbsoluteUri, "admin", "secret");
            StandIn.Field<CheckBox>(_settings.TabControl, "chkAutoRefresh").Checked = true;
            StandIn.Field<NumericUpDown>(_settings.TabControl, "numInterval").Value = 7;

            Assert.True(_settings.Commit());

            TabConfiguration config = TabConfiguration.Instance;
            Assert.Equal(_standIn.Server.Url, config.TorrentManager.Url);
            Assert.Equal("secret", config.TorrentManager.Password);
            Timer timer = StandIn.Field<Timer>(_tab.TabControl, "_timerRefresh");
            Assert.True(timer.Enabled);
            Assert.Equal(7000, timer.Interval);
            RefreshingTorrentListView list = StandIn.Field<RefreshingTorrentListView>(_tab.TabControl, "lvTorrents");
            StandIn.PumpUntil(() => list.Items.Count == 1);

            config.TorrentManager = null;
            config.AutoRefreshEnabled = false;
            config.AutoRefreshInterval = 1;
            config.Load();
            Assert.Equal(_standIn.Server.Url, config.TorrentManager.Url);
            Assert.Equal("admin", config.TorrentManager.UserName);
            Assert.True(config.AutoRefreshEnabled);
            Assert.Equal(7, config.AutoRefreshInterval);

            byte[] saved = File.ReadAllBytes(ConfigFile);
            Array.Resize(ref saved, saved.Length / 2);
            File.WriteAllBytes(ConfigFile, saved);
            config.Load();
            Assert.Equal(7, config.AutoRefreshInterval);
            config.AutoRefreshEnabled = false;
        }

        [Theory]
        [InlineData("not a url")]
        [InlineData("ftp://127.0.0.1/gui/")]
        public void RefusesAddressThatIsNotHttpUrl(string url)
        {
            ITorrentManager before = TabConfiguration.Instance.TorrentManager;
            Enter(url, "admin", "secret");
            StandIn.Field<CheckBox>(_settings.TabControl, "chkAutoRefresh").Checked = !TabConfiguration.Instance.AutoRefreshEnabled;

            Assert.False(((SettingsControl)_settings.TabControl).Commit());
            Assert.Same(before, TabConfiguration.Instance.TorrentManager);
            Assert.NotEqual(StandIn.Field<CheckBox>(_settings.TabControl, "chkAutoRefresh").Checked, TabConfiguration.Instance.AutoRefreshEnabled);
        }

        [Fact]
        public void TestShowsWhetherWebUiAnswers()
        {
            ResultBar bar = StandIn.Field<ResultBar>(_settings.TabControl, "resultBar");
            QButton test = StandIn.Field<QButton>(_settings.TabControl, "btnTest");

            Enter(_standIn.Server.Url.AbsoluteUri, "admin", "secret");
            test.PerformClick();
            Assert.True(bar.Visible);
            Assert.Equal(ResultBar.ResultState.Success, bar.State);

            Enter(_standIn.Server.Url.AbsoluteUri, "admin", "wrong");
            test.PerformClick();
            Assert.Equal(ResultBar.ResultState.Failure, bar.State);
        }
    }
}
