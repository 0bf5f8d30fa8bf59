/*
 * Shows torrents in a refreshing list view and routes the toolbar buttons and the matching
 * context-menu items to shared click handlers, which pass the current selection to
 * AsyncTorrentManager. The toolbar is re-enabled on each selection change, while the context menu
 * works out its own enabled state each time it opens. A Windows Forms timer reloads the list. Its
 * Enabled state is written from three places: settings changes, control creation and visibility
 * changes. The shared TabConfiguration instance is subscribed to in the constructor and
 * unsubscribed in Dispose, so those two calls must stay paired.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalmetor.HomeServer.Utorrent.Controls.Dialogs;
using Zalmetor.HomeServer.Utorrent.Controls.ListViews;
using Microsoft.HomeServer.Common.Client;
using Microsoft.HomeServer.Controls;
using Zalmetor.Interop.Utorrent;

namespace Zalmetor.HomeServer.Utorrent.Controls
{
    /// <summary>
    /// Console tab listing torrents; toolbar and context menu share handlers, and the action
    /// buttons start off until a selection enables them.
    /// </summary>
    public class TabControl : UserControl
    {
        /// <summary>
        /// Owns the refresh timer because the timer is constructed with this container, so
        /// disposing it also disposes the timer.
        /// </summary>
        private IContainer components;
        private ConsoleToolBar                 mnuToolbar;
        private RefreshingTorrentListView      lvTorrents;
        private ConsoleToolBarButton           mnuToolbarRemove;
        private ConsoleToolBarButton           mnuToolbarStart;
        private ConsoleToolBarButton           mnuToolbarPause;
        private ConsoleToolBarButton           mnuToolbarStop;
        private ToolStripDropDownButton        mnuToolbarAdd;
        private RightClickMenuItem      mnuToolbarAddFile;
        private RightClickMenuItem      mnuToolbarAddUrl;
        /// <summary>
        /// One dialog is kept for the control's lifetime, so FileName and the restored folder carry
        /// over from one Add File click to the next.
        /// </summary>
        private OpenFileDialog ofdTorrentFile;
        /// <summary>
        /// Interval comes from UpdateTimer; Enabled is written by both UpdateTimer and
        /// OnVisibleChanged, and whichever ran last wins.
        /// </summary>
        private System.Windows.Forms.Timer _timerRefresh;
        private RightClickMenu          mnuContext;
        private RightClickMenuItem      mnuContextRefresh;
        private ToolStripSeparator      mnuContextSeparator1;
        private RightClickMenuItem      mnuContextAdd;
        private RightClickMenuItem      mnuContextRemove;
        private RightClickMenuItem      mnuContextStart;
        private RightClickMenuItem      mnuContextPause;
        private RightClickMenuItem      mnuContextStop;
        private RightClickMenuItem      mnuContextAddFile;
        private RightClickMenuItem      mnuContextAddUrl;
        private ConsoleToolBarButton           mnuToolbarForceStart;
        private RightClickMenuItem      mnuContextForceStart;
        private ToolStripSeparator      mnuContextSeparator2;
        private ToolStripSeparator      mnuToolbarSeparator1;
        private ConsoleToolBarButton           mnuToolbarSetLabel;
        private ConsoleToolBarButton           mnuToolbarClearLabel;
        private RightClickMenuItem      mnuContextSetLabel;
        private RightClickMenuItem      mnuContextClearLabel;
        private ConsoleToolBarButton           mnuToolbarRefresh;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container stops the timer, so no tick reaches the list during or after
            // teardown.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            // The shared configuration's handler list holds a reference to this control; without
            // this step it would keep calling Config_PropertyChanged on a disposed list and timer.
            if (disposing) {
                TabConfiguration.Instance.PropertyChanged -=
                    new PropertyChangedEventHandler(Config_PropertyChanged);
            }
            
            // Runs last so the child controls are still alive while the handler above is detached.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabControl));
            this.ofdTorrentFile = new System.Windows.Forms.OpenFileDialog();
            this.mnuContext = new Microsoft.HomeServer.Controls.RightClickMenu();
            this.mnuContextRefresh = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuContextSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuContextAdd = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuContextAddFile = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuContextAddUrl = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuContextRemove = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuContextStart = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuContextPause = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuContextStop = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuContextForceStart = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuContextSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuContextSetLabel = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuContextClearLabel = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this._timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.mnuToolbar = new Microsoft.HomeServer.Controls.ConsoleToolBar();
            this.mnuToolbarRefresh = new Microsoft.HomeServer.Controls.ConsoleToolBarButton();
            this.mnuToolbarAdd = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnuToolbarAddFile = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuToolbarAddUrl = new Microsoft.HomeServer.Controls.RightClickMenuItem();
            this.mnuToolbarRemove = new Microsoft.HomeServer.Controls.ConsoleToolBarButton();
            this.mnuToolbarStart = new Microsoft.HomeServer.Controls.ConsoleToolBarButton();
            this.mnuToolbarPause = new Microsoft.HomeServer.Controls.ConsoleToolBarButton();
            this.mnuToolbarStop = new Microsoft.HomeServer.Controls.ConsoleToolBarButton();
            this.mnuToolbarForceStart = new Microsoft.HomeServer.Controls.ConsoleToolBarButton();
            this.mnuToolbarSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuToolbarSetLabel = new Microsoft.HomeServer.Controls.ConsoleToolBarButton();
            this.mnuToolbarClearLabel = new Microsoft.HomeServer.Controls.ConsoleToolBarButton();
            this.lvTorrents = new Zalmetor.HomeServer.Utorrent.Controls.ListViews.RefreshingTorrentListView();
            this.mnuContext.SuspendLayout();
            this.mnuToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // ofdTorrentFile
            // 
            this.ofdTorrentFile.DefaultExt = "torrent";
            this.ofdTorrentFile.Filter = "Torrent files (*.torrent)|*.torrent";
            this.ofdTorrentFile.RestoreDirectory = true;
            this.ofdTorrentFile.SupportMultiDottedExtensions = true;
            // 
            // mnuContext
            // 
            this.mnuContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuContextRefresh,
            this.mnuContextSeparator1,
            this.mnuContextAdd,
            this.mnuContextRemove,
            this.mnuContextStart,
            this.mnuContextPause,
            this.mnuContextStop,
            this.mnuContextForceStart,
            this.mnuContextSeparator2,
            this.mnuContextSetLabel,
            this.mnuContextClearLabel});
            this.mnuContext.Name = "mnuContext";
            this.mnuContext.Size = new System.Drawing.Size(153, 236);
            this.mnuContext.Opening += new System.ComponentModel.CancelEventHandler(this.mnuContext_Opening);
            // 
            // mnuContextRefresh
            // 
            this.mnuContextRefresh.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Refresh;
            this.mnuContextRefresh.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuContextRefresh.Name = "mnuContextRefresh";
            this.mnuContextRefresh.Size = new System.Drawing.Size(152, 22);
            this.mnuContextRefresh.Text = "R&efresh";
            this.mnuContextRefresh.Click += new System.EventHandler(this.Refresh_Click);
            // 
            // mnuContextSeparator1
            // 
            this.mnuContextSeparator1.Name = "mnuContextSeparator1";
            this.mnuContextSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // mnuContextAdd
            // 
            this.mnuContextAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuContextAddFile,
            this.mnuContextAddUrl});
            this.mnuContextAdd.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Add;
            this.mnuContextAdd.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuContextAdd.Name = "mnuContextAdd";
            this.mnuContextAdd.Size = new System.Drawing.Size(152, 22);
            this.mnuContextAdd.Text = "&Add Torrent";
            this.mnuContextAdd.ToolTipText = "Add Torrent";
            // 
            // mnuContextAddFile
            // 
            this.mnuContextAddFile.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.File;
            this.mnuContextAddFile.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuContextAddFile.Name = "mnuContextAddFile";
            this.mnuContextAddFile.Size = new System.Drawing.Size(174, 22);
            this.mnuContextAddFile.Text = "Add Torrent &File...";
            this.mnuContextAddFile.ToolTipText = "Add Torrent File";
            this.mnuContextAddFile.Click += new System.EventHandler(this.AddFile_Click);
            // 
            // mnuContextAddUrl
            // 
            this.mnuContextAddUrl.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Url;
            this.mnuContextAddUrl.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuContextAddUrl.Name = "mnuContextAddUrl";
            this.mnuContextAddUrl.Size = new System.Drawing.Size(174, 22);
            this.mnuContextAddUrl.Text = "Add Torrent &Url...";
            this.mnuContextAddUrl.ToolTipText = "Add Torrent Url";
            this.mnuContextAddUrl.Click += new System.EventHandler(this.AddUrl_Click);
            // 
            // mnuContextRemove
            // 
            this.mnuContextRemove.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Remove;
            this.mnuContextRemove.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuContextRemove.Name = "mnuContextRemove";
            this.mnuContextRemove.Size = new System.Drawing.Size(152, 22);
            this.mnuContextRemove.Text = "&Remove";
            this.mnuContextRemove.ToolTipText = "Remove";
            this.mnuContextRemove.Click += new System.EventHandler(this.Remove_Click);
            // 
            // mnuContextStart
            // 
            this.mnuContextStart.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Start;
            this.mnuContextStart.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuContextStart.Name = "mnuContextStart";
            this.mnuContextStart.Size = new System.Drawing.Size(152, 22);
            this.mnuContextStart.Text = "&Start";
            this.mnuContextStart.ToolTipText = "Start";
            this.mnuContextStart.Click += new System.EventHandler(this.Start_Click);
            // 
            // mnuContextPause
            // 
            this.mnuContextPause.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Pause;
            this.mnuContextPause.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuContextPause.Name = "mnuContextPause";
            this.mnuContextPause.Size = new System.Drawing.Size(152, 22);
            this.mnuContextPause.Text = "&Pause";
            this.mnuContextPause.ToolTipText = "Pause";
            this.mnuContextPause.Click += new System.EventHandler(this.Pause_Click);
            // 
            // mnuContextStop
            // 
            this.mnuContextStop.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Stop;
            this.mnuContextStop.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuContextStop.Name = "mnuContextStop";
            this.mnuContextStop.Size = new System.Drawing.Size(152, 22);
            this.mnuContextStop.Text = "S&top";
            this.mnuContextStop.ToolTipText = "Stop";
            this.mnuContextStop.Click += new System.EventHandler(this.Stop_Click);
            // 
            // mnuContextForceStart
            // 
            this.mnuContextForceStart.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.ForceStart;
            this.mnuContextForceStart.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuContextForceStart.Name = "mnuContextForceStart";
            this.mnuContextForceStart.Size = new System.Drawing.Size(152, 22);
            this.mnuContextForceStart.Text = "&Force Start";
            this.mnuContextForceStart.ToolTipText = "Force Start";
            this.mnuContextForceStart.Click += new System.EventHandler(this.ForceStart_Click);
            // 
            // mnuContextSeparator2
            // 
            this.mnuContextSeparator2.Name = "mnuContextSeparator2";
            this.mnuContextSeparator2.Size = new System.Drawing.Size(149, 6);
            // 
            // mnuContextSetLabel
            // 
            this.mnuContextSetLabel.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.set_label;
            this.mnuContextSetLabel.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuContextSetLabel.Name = "mnuContextSetLabel";
            this.mnuContextSetLabel.Size = new System.Drawing.Size(152, 22);
            this.mnuContextSetLabel.Text = "Set &Label";
            this.mnuContextSetLabel.ToolTipText = "Set Label";
            this.mnuContextSetLabel.Click += new System.EventHandler(this.SetLabel_Click);
            // 
            // mnuContextClearLabel
            // 
            this.mnuContextClearLabel.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.remove_label;
            this.mnuContextClearLabel.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuContextClearLabel.Name = "mnuContextClearLabel";
            this.mnuContextClearLabel.Size = new System.Drawing.Size(152, 22);
            this.mnuContextClearLabel.Text = "&Clear Label";
            this.mnuContextClearLabel.ToolTipText = "Clear Label";
            this.mnuContextClearLabel.Click += new System.EventHandler(this.ClearLabel_Click);
            // 
            // _timerRefresh
            // 
            this._timerRefresh.Tick += new System.EventHandler(this._timerRefresh_Tick);
            // 
            // mnuToolbar
            // 
            this.mnuToolbar.AutoSize = false;
            this.mnuToolbar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mnuToolbar.BackgroundImage")));
            this.mnuToolbar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.mnuToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mnuToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuToolbarRefresh,
            this.mnuToolbarAdd,
            this.mnuToolbarRemove,
            this.mnuToolbarStart,
            this.mnuToolbarPause,
            this.mnuToolbarStop,
            this.mnuToolbarForceStart,
            this.mnuToolbarSeparator1,
            this.mnuToolbarSetLabel,
            this.mnuToolbarClearLabel});
            this.mnuToolbar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.mnuToolbar.Location = new System.Drawing.Point(0, 0);
            this.mnuToolbar.Name = "mnuToolbar";
            this.mnuToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.mnuToolbar.Size = new System.Drawing.Size(920, 31);
            this.mnuToolbar.TabIndex = 0;
            this.mnuToolbar.Text = "Toolbar";
            // 
            // mnuToolbarRefresh
            // 
            this.mnuToolbarRefresh.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Refresh;
            this.mnuToolbarRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuToolbarRefresh.Name = "mnuToolbarRefresh";
            this.mnuToolbarRefresh.Size = new System.Drawing.Size(65, 22);
            this.mnuToolbarRefresh.Text = "R&efresh";
            this.mnuToolbarRefresh.Click += new System.EventHandler(this.Refresh_Click);
            // 
            // mnuToolbarAdd
            // 
            this.mnuToolbarAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuToolbarAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuToolbarAddFile,
            this.mnuToolbarAddUrl});
            this.mnuToolbarAdd.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Add;
            this.mnuToolbarAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuToolbarAdd.Name = "mnuToolbarAdd";
            this.mnuToolbarAdd.Size = new System.Drawing.Size(29, 28);
            this.mnuToolbarAdd.Text = "&Add Torrent";
            this.mnuToolbarAdd.ToolTipText = "Add Torrent";
            // 
            // mnuToolbarAddFile
            // 
            this.mnuToolbarAddFile.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.File;
            this.mnuToolbarAddFile.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuToolbarAddFile.Name = "mnuToolbarAddFile";
            this.mnuToolbarAddFile.Size = new System.Drawing.Size(174, 22);
            this.mnuToolbarAddFile.Text = "Add Torrent &File...";
            this.mnuToolbarAddFile.ToolTipText = "Add Torrent File...";
            this.mnuToolbarAddFile.Click += new System.EventHandler(this.AddFile_Click);
            // 
            // mnuToolbarAddUrl
            // 
            this.mnuToolbarAddUrl.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Url;
            this.mnuToolbarAddUrl.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.mnuToolbarAddUrl.Name = "mnuToolbarAddUrl";
            this.mnuToolbarAddUrl.Size = new System.Drawing.Size(174, 22);
            this.mnuToolbarAddUrl.Text = "Add Torrent &Url...";
            this.mnuToolbarAddUrl.ToolTipText = "Add Torrent Url...";
            this.mnuToolbarAddUrl.Click += new System.EventHandler(this.AddUrl_Click);
            // 
            // mnuToolbarRemove
            // 
            this.mnuToolbarRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuToolbarRemove.Enabled = false;
            this.mnuToolbarRemove.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.mnuToolbarRemove.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Remove;
            this.mnuToolbarRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuToolbarRemove.Name = "mnuToolbarRemove";
            this.mnuToolbarRemove.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.mnuToolbarRemove.Size = new System.Drawing.Size(40, 28);
            this.mnuToolbarRemove.Text = "&Remove";
            this.mnuToolbarRemove.ToolTipText = "Remove";
            this.mnuToolbarRemove.Click += new System.EventHandler(this.Remove_Click);
            // 
            // mnuToolbarStart
            // 
            this.mnuToolbarStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuToolbarStart.Enabled = false;
            this.mnuToolbarStart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.mnuToolbarStart.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Start;
            this.mnuToolbarStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuToolbarStart.Name = "mnuToolbarStart";
            this.mnuToolbarStart.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.mnuToolbarStart.Size = new System.Drawing.Size(40, 28);
            this.mnuToolbarStart.Text = "&Start";
            this.mnuToolbarStart.ToolTipText = "Start";
            this.mnuToolbarStart.Click += new System.EventHandler(this.Start_Click);
            // 
            // mnuToolbarPause
            // 
            this.mnuToolbarPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuToolbarPause.Enabled = false;
            this.mnuToolbarPause.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.mnuToolbarPause.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Pause;
            this.mnuToolbarPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuToolbarPause.Name = "mnuToolbarPause";
            this.mnuToolbarPause.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.mnuToolbarPause.Size = new System.Drawing.Size(40, 28);
            this.mnuToolbarPause.Text = "&Pause";
            this.mnuToolbarPause.Click += new System.EventHandler(this.Pause_Click);
            // 
            // mnuToolbarStop
            // 
            this.mnuToolbarStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuToolbarStop.Enabled = false;
            this.mnuToolbarStop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.mnuToolbarStop.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Stop;
            this.mnuToolbarStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuToolbarStop.Name = "mnuToolbarStop";
            this.mnuToolbarStop.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.mnuToolbarStop.Size = new System.Drawing.Size(40, 28);
            this.mnuToolbarStop.Text = "S&top";
            this.mnuToolbarStop.Click += new System.EventHandler(this.Stop_Click);
            // 
            // mnuToolbarForceStart
            // 
            this.mnuToolbarForceStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuToolbarForceStart.Enabled = false;
            this.mnuToolbarForceStart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.mnuToolbarForceStart.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.ForceStart;
            this.mnuToolbarForceStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuToolbarForceStart.Name = "mnuToolbarForceStart";
            this.mnuToolbarForceStart.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.mnuToolbarForceStart.Size = new System.Drawing.Size(40, 28);
            this.mnuToolbarForceStart.Text = "&Force Start";
            this.mnuToolbarForceStart.ToolTipText = "Force Start";
            this.mnuToolbarForceStart.Click += new System.EventHandler(this.ForceStart_Click);
            // 
            // mnuToolbarSeparator1
            // 
            this.mnuToolbarSeparator1.Name = "mnuToolbarSeparator1";
            this.mnuToolbarSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // mnuToolbarSetLabel
            // 
            this.mnuToolbarSetLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuToolbarSetLabel.Enabled = false;
            this.mnuToolbarSetLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.mnuToolbarSetLabel.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.set_label;
            this.mnuToolbarSetLabel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuToolbarSetLabel.Name = "mnuToolbarSetLabel";
            this.mnuToolbarSetLabel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.mnuToolbarSetLabel.Size = new System.Drawing.Size(40, 28);
            this.mnuToolbarSetLabel.Text = "Set &Label";
            this.mnuToolbarSetLabel.Click += new System.EventHandler(this.SetLabel_Click);
            // 
            // mnuToolbarClearLabel
            // 
            this.mnuToolbarClearLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mnuToolbarClearLabel.Enabled = false;
            this.mnuToolbarClearLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.mnuToolbarClearLabel.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.remove_label;
            this.mnuToolbarClearLabel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mnuToolbarClearLabel.Name = "mnuToolbarClearLabel";
            this.mnuToolbarClearLabel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.mnuToolbarClearLabel.Size = new System.Drawing.Size(40, 28);
            this.mnuToolbarClearLabel.Text = "&Clear Label";
            this.mnuToolbarClearLabel.Click += new System.EventHandler(this.ClearLabel_Click);
            // 
            // lvTorrents
            // 
            this.lvTorrents.AllowColumnReorder = true;
            this.lvTorrents.BitmapList = null;
            this.lvTorrents.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvTorrents.ContextMenuStrip = this.mnuContext;
            this.lvTorrents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvTorrents.FullRowSelect = true;
            this.lvTorrents.Location = new System.Drawing.Point(0, 31);
            this.lvTorrents.Name = "lvTorrents";
            this.lvTorrents.OwnerDraw = true;
            this.lvTorrents.Size = new System.Drawing.Size(920, 411);
            this.lvTorrents.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvTorrents.TabIndex = 1;
            this.lvTorrents.UseCompatibleStateImageBehavior = false;
            this.lvTorrents.View = System.Windows.Forms.View.Details;
            this.lvTorrents.SelectedIndexChanged += new System.EventHandler(this.lvTorrents_SelectedIndexChanged);
            // 
            // TabControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvTorrents);
            this.Controls.Add(this.mnuToolbar);
            this.Name = "TabControl";
            this.Size = new System.Drawing.Size(920, 442);
            this.mnuContext.ResumeLayout(false);
            this.mnuToolbar.ResumeLayout(false);
            this.mnuToolbar.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The controls are built first and the settings subscription is added second; the timer is
        /// configured later, when the control is created.
        /// </summary>
        public TabControl()
        {
            // Must run before the subscription below, because Config_PropertyChanged uses
            // lvTorrents and _timerRefresh, which are null until this call.
            InitializeComponent();

            // The handler stays attached to the shared instance until Dispose detaches it.
            TabConfiguration.Instance.PropertyChanged +=
                new PropertyChangedEventHandler(Config_PropertyChanged);
        }

        protected override void OnCreateControl()
        {
            // The base call raises the CreateControl event before the timer is configured.
            base.OnCreateControl();

            // The designer also creates the control, and reading the runtime settings there would
            // start a live timer in the designer.
            if (!this.DesignMode) {
                UpdateTimer();
            }
        }

        /// <summary>
        /// Keeps the toolbar in step with the current selection; called on every selection change.
        /// </summary>
        private void UpdateToolbar()
        {
            // Clear Label has its own test, so it stays off when the selection holds only
            // unlabelled torrents while the other actions stay on.
            bool enabled = lvTorrents.SelectedTorrents.Count > 0;
            // Counts only the selected torrents that carry a label; this is never more than the
            // plain selection count above.
            bool labelsEnabled = lvTorrents.SelectedTorrentsWithLabels.Count > 0;

            // Refresh and Add are never changed here, so they stay usable with an empty selection.
            mnuToolbarRemove.Enabled = enabled;
            mnuToolbarStart.Enabled  = enabled;
            mnuToolbarPause.Enabled  = enabled;
            mnuToolbarStop.Enabled   = enabled;
            mnuToolbarForceStart.Enabled = enabled;
            mnuToolbarSetLabel.Enabled   = enabled;

            mnuToolbarClearLabel.Enabled = labelsEnabled;
        }

        /// <summary>
        /// Applies both auto-refresh settings to the timer; used at creation and on each settings
        /// change.
        /// </summary>
        private void UpdateTimer()
        {
            // Both settings are reread on every call, so the timer always reflects the current
            // pair rather than just the setting that changed.
            bool   refreshEnabled   = TabConfiguration.Instance.AutoRefreshEnabled;
            int    refreshInterval  = TabConfiguration.Instance.AutoRefreshInterval;

            // Enabled is set from the setting alone, so a settings change can restart the timer
            // while the tab is hidden, until the next visibility change turns it off again.
            _timerRefresh.Enabled = refreshEnabled;

            // Interval is seconds; 0 or less keeps the previous interval instead of setting a zero
            // Interval, which Timer rejects. Example: 30 gives 30000 ms.
            if (refreshInterval > 0) {
                _timerRefresh.Interval = refreshInterval * 1000;
            }
        }

        /// <summary>
        /// Applies one label to every selected torrent; an empty label clears each one instead.
        /// </summary>
        private void SetLabels(string label)
        {
            // Uses the selection at the moment of the call and issues one request per torrent; an
            // empty selection does nothing.
            foreach (ITorrent torrent in lvTorrents.SelectedTorrents) {
                // A null or empty label means clear, so ClearLabel_Click reuses this path, and an
                // empty entry in the label dialog also clears instead of setting a blank label.
                if (String.IsNullOrEmpty(label)) {
                    AsyncTorrentManager.ClearLabel(torrent);
                }
                else {
                    AsyncTorrentManager.SetLabel(torrent, label);
                }
            }
        }

        #region Event Handlers
        
        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base call first raises VisibleChanged, then the timer state is recomputed from
            // the setting and the current Visible value.
            base.OnVisibleChanged(e);

            // Ticks refresh only while the tab is shown: hiding stops the timer, and showing
            // restarts it only if auto-refresh is on.
            _timerRefresh.Enabled =
                TabConfiguration.Instance.AutoRefreshEnabled && this.Visible;
        }

        /// <summary>
        /// Shared by the toolbar and context-menu Refresh items; it reloads at once, whatever the
        /// timer state.
        /// </summary>
        private void Refresh_Click(object sender, EventArgs e)
        {
            lvTorrents.RefreshTorrents();
        }

        /// <summary>
        /// Shared by the toolbar and context-menu Add File items; Multiselect is left at its
        /// default, so FileName holds a single path.
        /// </summary>
        private void AddFile_Click(object sender, EventArgs e)
        {
            DialogResult result = ofdTorrentFile.ShowDialog(this);

            // Anything but Cancel is taken as a pick, so the dialog must return Cancel on every
            // dismissal path or FileName is used as it stands.
            if (result != DialogResult.Cancel) {
                AsyncTorrentManager.AddFile(ofdTorrentFile.FileName);
            }
        }

        /// <summary>
        /// A new dialog is created for each click and disposed by using, so no URL is carried over
        /// from an earlier click.
        /// </summary>
        private void AddUrl_Click(object sender, EventArgs e)
        {
            using (AddTorrentUrlDialog urlDlg = new AddTorrentUrlDialog()) {
                DialogResult result = urlDlg.ShowDialog(this);

                // As with files, every result but Cancel sends the entered text on unchecked.
                if (result != DialogResult.Cancel) {
                    AsyncTorrentManager.AddUrl(urlDlg.Url);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the whole current selection in one call.
        /// </summary>
        private void Remove_Click(object sender, EventArgs e)
        {
            // The catch covers the confirmation box too; nothing is removed unless the user
            // answers Yes.
            try {
                DialogResult result = QMessageBox.Show(
                    Zalmetor.HomeServer.Utorrent.Controls.Text.RemoveConfirmation,
                    Zalmetor.HomeServer.Utorrent.Controls.Text.Title,
                    MessageBoxButtons.YesNo,
                    CommonImages.WarningImage32x32);

                if (result == DialogResult.Yes) {
                    // The selection is read after the confirmation box closes, so any torrents
                    // selected at that moment are the ones removed.
                    AsyncTorrentManager.Remove(lvTorrents.SelectedTorrents);
                }
            }
            catch (OperationException) {
                QMessageBox.Show(
                    Zalmetor.HomeServer.Utorrent.Controls.Text.OperationException,
                    Zalmetor.HomeServer.Utorrent.Controls.Text.Title,
                    MessageBoxButtons.OK,
                    CommonImages.WarningImage32x32);
            }
        }

        /// <summary>
        /// Start, Pause, Stop and Force Start share one pattern: pass the current selection to the
        /// matching manager call and report an OperationException with a generic warning. Other
        /// exception types are not caught here.
        /// </summary>
        private void Start_Click(object sender, EventArgs e)
        {
            try {
                AsyncTorrentManager.Start(lvTorrents.SelectedTorrents);
            }
            catch (OperationException) {
                // The box shows fixed text only; nothing from the exception itself is shown.
                QMessageBox.Show(
                    Zalmetor.HomeServer.Utorrent.Controls.Text.OperationException,
                    Zalmetor.HomeServer.Utorrent.Controls.Text.Title,
                    MessageBoxButtons.OK,
                    CommonImages.WarningImage32x32);
            }
        }

        /// <summary>
        /// Same pattern as Start_Click; only the manager call differs.
        /// </summary>
        private void Pause_Click(object sender, EventArgs e)
        {
            try {
                AsyncTorrentManager.Pause(lvTorrents.SelectedTorrents);
            }
            catch (OperationException) {
                QMessageBox.Show(
                    Zalmetor.HomeServer.Utorrent.Controls.Text.OperationException,
                    Zalmetor.HomeServer.Utorrent.Controls.Text.Title,
                    MessageBoxButtons.OK,
                    CommonImages.WarningImage32x32);
            }
        }

        /// <summary>
        /// Same pattern as Start_Click; only the manager call differs.
        /// </summary>
        private void Stop_Click(object sender, EventArgs e)
        {
            try {
                AsyncTorrentManager.Stop(lvTorrents.SelectedTorrents);
            }
            catch (OperationException) {
                QMessageBox.Show(
                    Zalmetor.HomeServer.Utorrent.Controls.Text.OperationException,
                    Zalmetor.HomeServer.Utorrent.Controls.Text.Title,
                    MessageBoxButtons.OK,
                    CommonImages.WarningImage32x32);
            }
        }

        /// <summary>
        /// Same pattern as Start_Click; only the manager call differs.
        /// </summary>
        private void ForceStart_Click(object sender, EventArgs e)
        {
            try {
                AsyncTorrentManager.ForceStart(lvTorrents.SelectedTorrents);
            }
            catch (OperationException) {
                QMessageBox.Show(
                    Zalmetor.HomeServer.Utorrent.Controls.Text.OperationException,
                    Zalmetor.HomeServer.Utorrent.Controls.Text.Title,
                    MessageBoxButtons.OK,
                    CommonImages.WarningImage32x32);
            }
        }

        /// <summary>
        /// Shared by the toolbar and context-menu Set Label items; one label is applied to the
        /// whole selection.
        /// </summary>
        private void SetLabel_Click(object sender, EventArgs e)
        {
            using (SetLabelDialog labelDlg = new SetLabelDialog()) {
                // The current label is prefilled only for a single selection; with several
                // torrents their labels may differ, so the dialog starts with its own default.
                if (lvTorrents.SelectedTorrents.Count == 1) {
                    // Index 0 is valid here because the count was just checked to be exactly 1.
                    labelDlg.Label = lvTorrents.SelectedTorrents[0].Label;
                }
                DialogResult result = labelDlg.ShowDialog(this);

                // An empty label returned by the dialog is not rejected; SetLabels turns it into a
                // clear for each selected torrent.
                if (result != DialogResult.Cancel) {
                    SetLabels(labelDlg.Label);
                }
            }
        }

        private void ClearLabel_Click(object sender, EventArgs e)
        {
            // Clears every selected torrent, including those with no label, because SetLabels
            // walks SelectedTorrents rather than SelectedTorrentsWithLabels.
            SetLabels(String.Empty);
        }

        private void _timerRefresh_Tick(object sender, EventArgs e)
        {
            // Windows Forms timers raise Tick on the UI thread, so the list can be reloaded here
            // directly.
            lvTorrents.RefreshTorrents();
        }

        private void lvTorrents_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This is the only path that refreshes toolbar enablement after the buttons start
            // disabled.
            UpdateToolbar();
        }

        /// <summary>
        /// e.Cancel is never set, so the menu opens even with nothing selected, leaving Refresh and
        /// Add reachable.
        /// </summary>
        private void mnuContext_Opening(object sender, CancelEventArgs e)
        {
            // Same rules as UpdateToolbar, checked again when the menu opens because the toolbar
            // is updated only when the selection changes.
            bool enabled       = lvTorrents.SelectedTorrents.Count > 0;
            bool labelsEnabled = lvTorrents.SelectedTorrentsWithLabels.Count > 0;

            mnuContextRemove.Enabled = enabled;
            mnuContextStart.Enabled  = enabled;
            mnuContextPause.Enabled  = enabled;
            mnuContextStop.Enabled   = enabled;
            mnuContextForceStart.Enabled = enabled;
            mnuContextSetLabel.Enabled   = enabled;

            mnuContextClearLabel.Enabled = labelsEnabled;
        }

        private void Config_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names not matched below are ignored.
            switch (e.PropertyName) {
                // A new manager means the listed torrents may no longer match, so the list reloads
                // at once rather than waiting for a tick.
                case "TorrentManager":
                    lvTorrents.RefreshTorrents();
                    break;

                // Both settings feed UpdateTimer, which rereads both, so either change falls
                // through to the same call.
                case "AutoRefreshEnabled":
                case "AutoRefreshInterval":
                    UpdateTimer();
                    break;
            }
        }

        #endregion
    }
}
