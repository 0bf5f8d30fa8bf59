/*
 * Console form where the user types or picks a torrent label, which the caller reads back through
 * Label. The constructor builds the controls and forces a window handle. It then starts an
 * asynchronous label fetch whose callback fills the combo box list, moving to the UI thread when
 * needed. Those list items are the only source for the combo box's suggest-style autocomplete.
 * Escape gives the form the Cancel button's result.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zalmetor.HomeServer.Utorrent.Controls.Helpers;
using Zalmetor.Interop.Utorrent;
using Microsoft.HomeServer.Controls;

namespace Zalmetor.HomeServer.Utorrent.Controls.Dialogs
{
	internal class SetLabelDialog : ConsoleSubForm
	{
		private System.ComponentModel.IContainer components;
        private ErrorProvider errorProvider;
		private QButton btnCancel;
		private QButton btnSetLabel;
		private WizardPageFieldLabel lblLabel;
		private WizardPageComboBox cmbLabel;

		/// <summary>
		/// The label
		/// </summary>
		public string Label
		{
			get
			{
				return this.cmbLabel.Text;
			}
			set
			{
				this.cmbLabel.Text = value;
			}
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public SetLabelDialog()
		{
			InitializeComponent();
			// The handle must exist before the labels are fetched, or InvokeRequired stays false
			// on the worker thread.
			this.CreateHandle();
			this.InitAutoComplete();
			this.Icon = Images.UtorrentIcon;
			this.cmbLabel.DropDownStyle = ComboBoxStyle.DropDown;
			// ListItems means suggestions come only from entries added by the label callback, so
			// nothing is suggested until it has run.
			this.cmbLabel.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.cmbLabel.AutoCompleteMode = AutoCompleteMode.Suggest;
		}

		/// <summary>
		/// Initializes AutoComplete strings
		/// </summary>
		private void InitAutoComplete()
		{
			// Passes the overload below as the callback, which may run on a worker thread.
			AsyncTorrentManager.GetLabels(this.InitAutoComplete);
		}

		/// <summary>
		/// Initializes AutoComplete strings asynchronously
		/// </summary>
		/// <param name="labels"></param>
		private void InitAutoComplete(ReadOnlyLabelCollection labels)
		{
			// Off the UI thread, it reposts itself with the same labels through BeginInvoke and
			// returns, so only the UI-thread call touches the combo box.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new AsyncTorrentManager.LabelsCallback(InitAutoComplete), labels);
				return;
			}
			List<string> strings = new List<string>(labels);
			// Entries are appended, not replaced, so each call adds to whatever the list already
			// holds.
			cmbLabel.Items.AddRange(strings.ToArray());
		}

		/// <summary>
		/// Processes shortcut keys
		/// </summary>
		/// <param name="keyData"> Keys</param>
		/// <returns>
		/// True if the key was processed, otherwise False
		/// </returns>
		[System.Security.Permissions.UIPermission(System.Security.Permissions.SecurityAction.LinkDemand,
            Window=System.Security.Permissions.UIPermissionWindow.AllWindows)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Escape:
					// Returning true stops any further handling of the key.
					DialogResult = btnCancel.DialogResult;
					return true;
				default:
					return base.ProcessDialogKey(keyData);
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the dialog and optionally
		/// releases the managed resources.
		/// </summary>
		/// <param name="disposing"> 
		/// True to release both managed and unmanaged resources; false to 
		/// release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Register events of controls.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.btnSetLabel = new Microsoft.HomeServer.Controls.QButton();
            this.btnCancel = new Microsoft.HomeServer.Controls.QButton();
            this.lblLabel = new Microsoft.HomeServer.Controls.WizardPageFieldLabel();
            this.cmbLabel = new Microsoft.HomeServer.Controls.WizardPageComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // btnSetLabel
            // 
            this.btnSetLabel.AutoSize = true;
            this.btnSetLabel.BackColor = System.Drawing.Color.Transparent;
            this.btnSetLabel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSetLabel.DisabledForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.btnSetLabel.FlatAppearance.BorderSize = 0;
            this.btnSetLabel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSetLabel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSetLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSetLabel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.btnSetLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnSetLabel.IsHovered = false;
            this.btnSetLabel.IsPressed = false;
            this.btnSetLabel.Location = new System.Drawing.Point(184, 45);
            this.btnSetLabel.Margins = 0;
            this.btnSetLabel.MaximumSize = new System.Drawing.Size(360, 21);
            this.btnSetLabel.MinimumSize = new System.Drawing.Size(72, 21);
            this.btnSetLabel.Name = "btnSetLabel";
            this.btnSetLabel.Size = new System.Drawing.Size(75, 21);
            this.btnSetLabel.TabIndex = 2;
            this.btnSetLabel.Text = "Set Label";
            this.btnSetLabel.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoSize = true;
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.DisabledForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnCancel.IsHovered = false;
            this.btnCancel.IsPressed = false;
            this.btnCancel.Location = new System.Drawing.Point(262, 45);
            this.btnCancel.Margins = 0;
            this.btnCancel.MaximumSize = new System.Drawing.Size(360, 21);
            this.btnCancel.MinimumSize = new System.Drawing.Size(72, 21);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 21);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblLabel
            // 
            this.lblLabel.AutoSize = true;
            this.lblLabel.BackColor = System.Drawing.Color.Transparent;
            this.lblLabel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(42)))), ((int)(((byte)(74)))));
            this.lblLabel.Location = new System.Drawing.Point(12, 15);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Size = new System.Drawing.Size(36, 13);
            this.lblLabel.TabIndex = 0;
            this.lblLabel.Text = "Label:";
            this.lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblLabel.UseMnemonic = false;
            // 
            // cmbLabel
            // 
            this.cmbLabel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbLabel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmbLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.cmbLabel.FormattingEnabled = true;
            this.cmbLabel.Location = new System.Drawing.Point(54, 12);
            this.cmbLabel.Name = "cmbLabel";
            this.cmbLabel.Size = new System.Drawing.Size(280, 21);
            this.cmbLabel.TabIndex = 1;
            // 
            // SetLabelDialog
            // 
            this.AcceptButton = this.btnSetLabel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(346, 78);
            this.Controls.Add(this.cmbLabel);
            this.Controls.Add(this.lblLabel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSetLabel);
            this.Name = "SetLabelDialog";
            this.Text = "Set Label";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
