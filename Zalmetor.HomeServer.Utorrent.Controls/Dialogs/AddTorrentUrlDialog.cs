/*
 * A fixed dialog that asks for one torrent address. OK and Cancel close it with those results, and
 * Url then turns the typed text into an absolute Uri, or null.
 */
using System;
using System.Windows.Forms;
using Microsoft.HomeServer.Controls;

namespace Zalmetor.HomeServer.Utorrent.Controls.Dialogs
{
	/// <summary>
	/// Dialog for entering the URL of a torrent to add.
	/// </summary>
	internal class AddTorrentUrlDialog : ConsoleSubForm
	{
		private QButton btnCancel;
		private QButton btnAdd;
		private WizardPageFieldLabel lblUrl;
		private TextBox txtUrl;

		/// <summary>
		/// The entered absolute URL, or null when the text is not one
		/// </summary>
		public Uri Url
		{
			get
			{
				Uri url;
				// The text is trimmed first so a pasted address with surrounding spaces still
				// parses. A relative text such as "file.torrent" gives null.
				return Uri.TryCreate(this.txtUrl.Text.Trim(), UriKind.Absolute, out url) ? url : null;
			}
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public AddTorrentUrlDialog()
		{
			InitializeComponent();
			this.Icon = Images.UtorrentIcon;
		}

		/// <summary>
		/// Register events of controls.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnAdd = new Microsoft.HomeServer.Controls.QButton();
            this.btnCancel = new Microsoft.HomeServer.Controls.QButton();
            this.lblUrl = new Microsoft.HomeServer.Controls.WizardPageFieldLabel();
            this.txtUrl = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAdd.Font = new System.Drawing.Font("Tahoma", 8F);
            this.btnAdd.Location = new System.Drawing.Point(184, 45);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 21);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.btnCancel.Location = new System.Drawing.Point(262, 45);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 21);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // lblUrl
            // 
            this.lblUrl.AutoSize = true;
            this.lblUrl.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblUrl.Location = new System.Drawing.Point(12, 15);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(30, 13);
            this.lblUrl.TabIndex = 0;
            this.lblUrl.Text = "Url:";
            // 
            // txtUrl
            // 
            this.txtUrl.Font = new System.Drawing.Font("Tahoma", 8F);
            this.txtUrl.Location = new System.Drawing.Point(54, 12);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Size = new System.Drawing.Size(280, 21);
            this.txtUrl.TabIndex = 1;
            // 
            // AddTorrentUrlDialog
            // 
            this.AcceptButton = this.btnAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(346, 78);
            this.Controls.Add(this.txtUrl);
            this.Controls.Add(this.lblUrl);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAdd);
            this.Name = "AddTorrentUrlDialog";
            this.Text = "Add Torrent Url";
            this.ResumeLayout(false);
            this.PerformLayout();
		}
	}
}
