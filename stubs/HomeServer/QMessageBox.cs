// Stand-in for the Home Server Console's message box: a modal form with the image, the text and
// the buttons asked for, returning the button pressed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.HomeServer.Controls
{
    public static class QMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, Image image)
        {
            using (ConsoleSubForm box = new ConsoleSubForm())
            {
                box.Text = caption;
                box.StartPosition = FormStartPosition.CenterScreen;

                PictureBox picture = new PictureBox { Image = image, Location = new Point(12, 12), Size = new Size(32, 32) };
                Label label = new Label { Text = text, Location = new Point(56, 12), MaximumSize = new Size(360, 0), AutoSize = true };
                Size textSize = label.PreferredSize;
                int top = Math.Max(44, 12 + textSize.Height) + 12;

                DialogResult[] results = buttons == MessageBoxButtons.YesNo ? new[] { DialogResult.Yes, DialogResult.No }
                    : buttons == MessageBoxButtons.OKCancel ? new[] { DialogResult.OK, DialogResult.Cancel }
                    : new[] { DialogResult.OK };
                int width = Math.Max(56 + textSize.Width + 12, 12 + results.Length * 81);
                box.ClientSize = new Size(width, top + 23 + 12);
                for (int i = 0; i < results.Length; i++)
                {
                    QButton button = new QButton { Text = results[i].ToString(), DialogResult = results[i], Size = new Size(75, 23) };
                    button.Location = new Point(width - (results.Length - i) * 81, top);
                    box.Controls.Add(button);
                }
                box.AcceptButton = (IButtonControl)box.Controls[0];
                box.CancelButton = (IButtonControl)box.Controls[results.Length - 1];

                box.Controls.Add(picture);
                box.Controls.Add(label);
                return box.ShowDialog();
            }
        }
    }
}
