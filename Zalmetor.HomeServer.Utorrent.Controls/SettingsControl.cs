/*
 * Edits the WebUI address, user name, password and auto refresh settings held by
 * TabConfiguration.Instance. The constructor loads the current values into the fields. Commit
 * builds a torrent manager from the fields and, only when the address is an http or https URL,
 * writes every setting back and saves. The Test button builds the same kind of manager without
 * storing it, and shows on the result bar whether a list request succeeds.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.HomeServer.Controls;
using Microsoft.HomeServer.Extensibility;
using Zalmetor.HomeServer.Utorrent.Controls.LineBoxes;
using Zalmetor.Interop.Utorrent;

namespace Zalmetor.HomeServer.Utorrent.Controls
{
    /// <summary>
    /// Settings page: the WebUI address and credentials and the auto refresh, as TabConfiguration
    /// keeps them, with a test of the WebUI and a donation part.
    /// </summary>
    public class SettingsControl : UserControl
    {
        private WizardPageFieldLabel lblUrl;
        private TextBox txtUrl;
        private WizardPageFieldLabel lblUserName;
        private TextBox txtUserName;
        private WizardPageFieldLabel lblPassword;
        private TextBox txtPassword;
        private CheckBox chkAutoRefresh;
        private WizardPageFieldLabel lblInterval;
        private NumericUpDown numInterval;
        private QButton btnTest;
        private ResultBar resultBar;
        private PaypalLineBox lineBoxPaypal;
        private PictureBox picPaypal;

        /// <summary>
        /// Get or set the console's services
        /// </summary>
        public IConsoleServices ConsoleServices { get; set; }

        public SettingsControl()
        {
            InitializeComponent();

            TabConfiguration config = TabConfiguration.Instance;
            // With no manager stored yet, the three text fields stay empty.
            if (config.TorrentManager != null)
            {
                txtUrl.Text = config.TorrentManager.Url.AbsoluteUri;
                txtUserName.Text = config.TorrentManager.UserName;
                txtPassword.Text = config.TorrentManager.Password;
            }
            chkAutoRefresh.Checked = config.AutoRefreshEnabled;
            // NumericUpDown throws when Value is set outside Minimum to Maximum (1 to 3600 here),
            // so the stored interval is clamped first: 0 becomes 1 and 7200 becomes 3600.
            numInterval.Value = Math.Max(numInterval.Minimum, Math.Min(numInterval.Maximum, config.AutoRefreshInterval));
        }

        /// <summary>
        /// Stores the entered settings in TabConfiguration and saves its file.
        /// </summary>
        /// <returns>False, with nothing changed, when the address is not an absolute http URL</returns>
        public bool Commit()
        {
            ITorrentManager manager = CreateTorrentManager();
            if (manager == null)
            {
                return false;
            }

            // All values are assigned before Save so the saved file holds the new set together.
            TabConfiguration.Instance.AutoRefreshInterval = (int)numInterval.Value;
            TabConfiguration.Instance.AutoRefreshEnabled = chkAutoRefresh.Checked;
            TabConfiguration.Instance.TorrentManager = manager;
            TabConfiguration.Instance.Save();
            return true;
        }

        /// <summary>
        /// Makes a manager for the entered address and credentials, or null for an address that is
        /// not an absolute http URL.
        /// </summary>
        private ITorrentManager CreateTorrentManager()
        {
            Uri url;
            if (!Uri.TryCreate(txtUrl.Text.Trim(), UriKind.Absolute, out url)
                || (url.Scheme != Uri.UriSchemeHttp && url.Scheme != Uri.UriSchemeHttps))
            {
                return null;
            }

            ITorrentManager manager = TorrentManager.CreateTorrentManager(url);
            // Credentials are passed as typed; unlike the address, they are not trimmed.
            manager.SetCredentials(txtUserName.Text, txtPassword.Text);
            return manager;
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            ITorrentManager manager = CreateTorrentManager();
            bool success = false;
            if (manager != null)
            {
                try
                {
                    // The list itself is discarded; only whether the request completes matters. An
                    // OperationException counts as a failed test, while any other exception is not
                    // caught here.
                    manager.List();
                    success = true;
                }
                catch (OperationException)
                {
                }
            }

            // The bar starts hidden and shows only after the first test; later tests only switch
            // its state.
            resultBar.State = success ? ResultBar.ResultState.Success : ResultBar.ResultState.Failure;
            resultBar.Visible = true;
        }

        private void picPaypal_Click(object sender, EventArgs e)
        {
            try
            {
                // The URL is handed to the shell, which opens it with the registered handler.
                Process.Start(Zalmetor.HomeServer.Utorrent.Controls.Text.PaypalUrl);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // No browser is registered to open the page.
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblUrl = new Microsoft.HomeServer.Controls.WizardPageFieldLabel();
            this.txtUrl = new System.Windows.Forms.TextBox();
            this.lblUserName = new Microsoft.HomeServer.Controls.WizardPageFieldLabel();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new Microsoft.HomeServer.Controls.WizardPageFieldLabel();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkAutoRefresh = new System.Windows.Forms.CheckBox();
            this.lblInterval = new Microsoft.HomeServer.Controls.WizardPageFieldLabel();
            this.numInterval = new System.Windows.Forms.NumericUpDown();
            this.btnTest = new Microsoft.HomeServer.Controls.QButton();
            this.resultBar = new Zalmetor.HomeServer.Utorrent.Controls.ResultBar();
            this.lineBoxPaypal = new Zalmetor.HomeServer.Utorrent.Controls.LineBoxes.PaypalLineBox();
            this.picPaypal = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPaypal)).BeginInit();
            this.SuspendLayout();
            // 
            // lblUrl
            // 
            this.lblUrl.AutoSize = true;
            this.lblUrl.Location = new System.Drawing.Point(12, 15);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Text = "WebUI address:";
            // 
            // txtUrl
            // 
            this.txtUrl.Location = new System.Drawing.Point(130, 12);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Size = new System.Drawing.Size(260, 20);
            this.txtUrl.TabIndex = 0;
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(12, 41);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Text = "User name:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(130, 38);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(160, 20);
            this.txtUserName.TabIndex = 1;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 67);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(130, 64);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(160, 20);
            this.txtPassword.TabIndex = 2;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(300, 63);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(90, 22);
            this.btnTest.TabIndex = 3;
            this.btnTest.Text = "Test";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // resultBar
            // 
            this.resultBar.Location = new System.Drawing.Point(300, 90);
            this.resultBar.Name = "resultBar";
            this.resultBar.Size = new System.Drawing.Size(90, 6);
            this.resultBar.Visible = false;
            // 
            // chkAutoRefresh
            // 
            this.chkAutoRefresh.AutoSize = true;
            this.chkAutoRefresh.Location = new System.Drawing.Point(12, 106);
            this.chkAutoRefresh.Name = "chkAutoRefresh";
            this.chkAutoRefresh.TabIndex = 4;
            this.chkAutoRefresh.Text = "Refresh automatically";
            // 
            // lblInterval
            // 
            this.lblInterval.AutoSize = true;
            this.lblInterval.Location = new System.Drawing.Point(12, 133);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.Text = "Every (seconds):";
            // 
            // numInterval
            // 
            this.numInterval.Location = new System.Drawing.Point(130, 131);
            this.numInterval.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.numInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numInterval.Name = "numInterval";
            this.numInterval.Size = new System.Drawing.Size(60, 20);
            this.numInterval.TabIndex = 5;
            this.numInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lineBoxPaypal
            // 
            this.lineBoxPaypal.Location = new System.Drawing.Point(12, 170);
            this.lineBoxPaypal.Name = "lineBoxPaypal";
            this.lineBoxPaypal.Size = new System.Drawing.Size(378, 16);
            // 
            // picPaypal
            // 
            this.picPaypal.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picPaypal.Image = global::Zalmetor.HomeServer.Utorrent.Controls.Images.Paypal;
            this.picPaypal.Location = new System.Drawing.Point(12, 194);
            this.picPaypal.Name = "picPaypal";
            this.picPaypal.Size = new System.Drawing.Size(92, 26);
            this.picPaypal.Click += new System.EventHandler(this.picPaypal_Click);
            // 
            // SettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblUrl);
            this.Controls.Add(this.txtUrl);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.resultBar);
            this.Controls.Add(this.chkAutoRefresh);
            this.Controls.Add(this.lblInterval);
            this.Controls.Add(this.numInterval);
            this.Controls.Add(this.lineBoxPaypal);
            this.Controls.Add(this.picPaypal);
            this.Name = "SettingsControl";
            this.Size = new System.Drawing.Size(400, 230);
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPaypal)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
