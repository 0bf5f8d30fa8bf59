/*
 * Multi-select torrent list built on the column-hiding list view, with fifteen columns and one
 * TorrentListViewItem per torrent. When the control is created it loads the status image strip
 * and, outside the designer, asks AsyncTorrentManager for the torrents. The callback,
 * InitTorrents, rebuilds every row on the UI thread between the OnBeforeRefreshTorrents and
 * OnAfterRefreshTorrents hooks. The selection getters turn the selected rows back into read-only
 * torrent collections, and dragging of the first and last columns is vetoed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zalmetor.HomeServer.Utorrent.Controls.Helpers;
using Zalmetor.Interop.Utorrent;

namespace Zalmetor.HomeServer.Utorrent.Controls.ListViews
{
	/// <summary>
	/// Custom <see cref="T:System.Windows.Forms.ListView"/>
	/// </summary>
	internal class TorrentListView : HidingColumnListView
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColumnHeader clmName;
        private System.Windows.Forms.ColumnHeader clmStatus;
        private System.Windows.Forms.ColumnHeader clmSize;
        private System.Windows.Forms.ColumnHeader clmProgress;
        private System.Windows.Forms.ColumnHeader clmDownloaded;
        private System.Windows.Forms.ColumnHeader clmUploaded;
        private System.Windows.Forms.ColumnHeader clmDownloadSpeed;
        private System.Windows.Forms.ColumnHeader clmUploadSpeed;
        private System.Windows.Forms.ColumnHeader clmETA;
        private System.Windows.Forms.ColumnHeader clmLabel;
        private System.Windows.Forms.ColumnHeader clmRatio;
        private System.Windows.Forms.ColumnHeader clmPeers;
        private System.Windows.Forms.ColumnHeader clmSeeds;				
		private System.Windows.Forms.ColumnHeader clmAvailability;
		private System.Windows.Forms.ColumnHeader clmRemaining;

		#region Properties
		/// <summary>
		/// Get all selected torrents
		/// </summary>        
		[System.ComponentModel.Browsable(false)]
		public ReadOnlyTorrentCollection SelectedTorrents
		{
			get
			{
				List<ITorrent> torrents = new List<ITorrent>(this.SelectedItems.Count);
				// The foreach cast throws if a selected row is not a TorrentListViewItem, and
				// InitTorrents adds only that type.
				foreach (TorrentListViewItem item in this.SelectedItems)
				{
					torrents.Add(item.Torrent);
				}
				return new ReadOnlyTorrentCollection(torrents);
			}
		}

		/// <summary>
		/// Get all selected torrents that have labels
		/// </summary>        
		[System.ComponentModel.Browsable(false)]
		public ReadOnlyTorrentCollection SelectedTorrentsWithLabels
		{
			get
			{
				List<ITorrent> torrents = new List<ITorrent>(this.SelectedItems.Count);
				foreach (TorrentListViewItem item in this.SelectedItems)
				{
					// Null and empty labels both count as no label.
					if (String.IsNullOrEmpty(item.Torrent.Label) == false)
					{
						torrents.Add(item.Torrent);
					}
				}
				return new ReadOnlyTorrentCollection(torrents);
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Basic initialization.
		/// </summary>
		public TorrentListView()
		{
			InitializeComponent();

			// Double buffering cuts flicker while all rows are rebuilt.
			this.DoubleBuffered = true;
		}
		#endregion

		#region Methods
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			
			this.InitImageList();

            // In the designer no torrents are fetched, but the image list is still set.
            if (!DesignMode)
            {
			    this.RefreshTorrents();
            }
		}

		private void InitImageList()
		{
			ImageList lstImages = new ImageList();            
			lstImages.ColorDepth = ColorDepth.Depth32Bit;
			lstImages.ImageSize = new System.Drawing.Size(16, 16);
			// AddStrip cuts the strip into 16x16 images, so the strip must be 16 pixels high and
			// its width a multiple of 16.
			lstImages.Images.AddStrip(Images.Status);
			this.SmallImageList = lstImages;            
		}

		private void InitTorrents(ReadOnlyTorrentCollection torrents)
		{
			// Reposts itself on the UI thread with the same collection and returns, so only the
			// UI-thread call changes Items.
			if (this.InvokeRequired)
			{
				// we are trying to access cross-thread control.
				this.BeginInvoke(new AsyncTorrentManager.TorrentsCallback(InitTorrents), torrents);
				return;
			}

			try
			{
				this.OnBeforeRefreshTorrents(EventArgs.Empty);
				this.BeginUpdate();
				ClearItems();
				// With a null collection the list stays empty, and the finally block still runs
				// the after hook and EndUpdate.
				if (torrents == null) { return; }

				foreach (ITorrent torrent in torrents)
				{
					TorrentListViewItem item = new TorrentListViewItem(torrent);
					this.Items.Add(item);
				}
			}
			finally
			{
				// Runs on the early return and on exceptions too, so a failure after BeginUpdate
				// still reaches EndUpdate.
				this.OnAfterRefreshTorrents(EventArgs.Empty);
				this.EndUpdate();
			}
		}

		private void ClearItems()
		{
			while (this.Items.Count > 0)
			{
				this.Items.RemoveAt(0);
			}
		}

		/// <summary>
		/// Refreshes the torrents
		/// </summary>
		public void RefreshTorrents()
		{
			// Returns at once; the rows change later, when InitTorrents is called back.
			AsyncTorrentManager.List(this.InitTorrents);
		}

        /// <summary>
        /// Empty hook for subclasses, run before BeginUpdate and before the old rows are cleared.
        /// </summary>
        protected virtual void OnBeforeRefreshTorrents(EventArgs e)
        {
        }

        /// <summary>
        /// Empty hook for subclasses, run before EndUpdate even if filling the list failed.
        /// </summary>
        protected virtual void OnAfterRefreshTorrents(EventArgs e)
        {
        }

		private void TorrentListView_ColumnReordered(object sender, ColumnReorderedEventArgs e)
		{			
			int firstColumnIndex = 0; /* Treated as unsorted */
			int lastColumnIndex = this.Columns.Count - 1; /* Reserved for the listview empty column */

			// With 15 columns the last index is 14. Moving column 0 or 14, or dropping any column
			// on display slot 0 or 14, is cancelled; moving column 3 to display slot 5 is allowed.
			// This matches the header menu, which disables hiding these two columns.
			bool firstColumnBeingMoved = e.Header.Index == firstColumnIndex || (e.Header.Index != firstColumnIndex && e.NewDisplayIndex == firstColumnIndex);
			bool lastColumnBeingMoved = e.Header.Index == lastColumnIndex || (e.Header.Index != lastColumnIndex && e.NewDisplayIndex == lastColumnIndex);
			e.Cancel = firstColumnBeingMoved || lastColumnBeingMoved;
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Indexes follow the AddRange order, not the field order: Ratio is index 6 and Remaining
		/// is index 14.
		/// </summary>
		private void InitializeComponent()
		{
			this.clmName = new System.Windows.Forms.ColumnHeader();
			this.clmStatus = new System.Windows.Forms.ColumnHeader();
			this.clmSize = new System.Windows.Forms.ColumnHeader();
			this.clmProgress = new System.Windows.Forms.ColumnHeader();
			this.clmDownloaded = new System.Windows.Forms.ColumnHeader();
			this.clmUploaded = new System.Windows.Forms.ColumnHeader();
			this.clmDownloadSpeed = new System.Windows.Forms.ColumnHeader();
			this.clmUploadSpeed = new System.Windows.Forms.ColumnHeader();
			this.clmETA = new System.Windows.Forms.ColumnHeader();
			this.clmLabel = new System.Windows.Forms.ColumnHeader();
			this.clmRatio = new System.Windows.Forms.ColumnHeader();			
			this.clmPeers = new System.Windows.Forms.ColumnHeader();
			this.clmSeeds = new System.Windows.Forms.ColumnHeader();
			this.clmAvailability = new System.Windows.Forms.ColumnHeader();
			this.clmRemaining = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// clmName
			// 
			this.clmName.Text = "Name";
			this.clmName.Width = 200;
			// 
			// clmStatus
			// 
			this.clmStatus.Text = "Status";
			this.clmStatus.Width = 90;
			// 
			// clmSize
			// 
			this.clmSize.Text = "Size";
			this.clmSize.Width = 75;
			// 
			// clmProgress
			// 
			this.clmProgress.Text = "Progress";
			this.clmProgress.Width = 160;
			// 
			// clmDownloaded
			// 
			this.clmDownloaded.Text = "Downloaded";
			this.clmDownloaded.Width = 75;
			// 
			// clmUploaded
			// 
			this.clmUploaded.Text = "Uploaded";
			this.clmUploaded.Width = 75;			
			// 
			// clmDownloadSpeed
			// 
			this.clmDownloadSpeed.Text = "DL";
			this.clmDownloadSpeed.Width = 90;			
			// 
			// clmUploadSpeed
			// 
			this.clmUploadSpeed.Text = "UL";
			this.clmUploadSpeed.Width = 90;			
			// 
			// clmETA
			// 
			this.clmETA.Text = "ETA";			
			// 
			// clmLabel
			// 
			this.clmLabel.Text = "Label";					
			// 
			// clmRatio
			// 
			this.clmRatio.Text = "Ratio";
			// 
			// clmPeers
			// 
			this.clmPeers.Text = "Peers";			
			// 
			// clmSeeds
			// 
			this.clmSeeds.Text = "Seeds";			
			// 
			// clmAvailability
			// 
			this.clmAvailability.Text = "Availability";			
			// 
			// clmRemaining
			// 
			this.clmRemaining.Text = "Remaining";			
			// 
			// TorrentListView
			// 
			this.AllowColumnReorder = true;
			this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmName,
            this.clmStatus,
            this.clmSize,
            this.clmProgress,
            this.clmDownloaded,
            this.clmUploaded,
			this.clmRatio,
            this.clmDownloadSpeed,
            this.clmUploadSpeed,
            this.clmETA,
            this.clmLabel,            
            this.clmPeers,
            this.clmSeeds,
            this.clmAvailability,
            this.clmRemaining});
			this.MultiSelect = true;
			this.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.ColumnReordered += new System.Windows.Forms.ColumnReorderedEventHandler(this.TorrentListView_ColumnReordered);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
