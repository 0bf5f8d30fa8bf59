// Stand-in for the Home Server Console's message box: a modal form with the image, the text and
// the buttons asked for, returning the button pressed.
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
                box.AutoSize = true;
                box.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                box.StartPosition = FormStartPosition.CenterScreen;

                FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(8) };
                row.Controls.Add(new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.AutoSize });
                row.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new Size(360, 0), Margin = new Padding(8) });

                FlowLayoutPanel buttonRow = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft };
                DialogResult[] results = buttons == MessageBoxButtons.YesNo ? new[] { DialogResult.No, DialogResult.Yes }
                    : buttons == MessageBoxButtons.OKCancel ? new[] { DialogResult.Cancel, DialogResult.OK }
                    : new[] { DialogResult.OK };
                foreach (DialogResult result in results)
                {
                    QButton button = new QButton { Text = result.ToString(), DialogResult = result };
                    buttonRow.Controls.Add(button);
                    box.AcceptButton = button;
                }
                box.CancelButton = (IButtonControl)buttonRow.Controls[0];

                box.Controls.Add(row);
                box.Controls.Add(buttonRow);
                return box.ShowDialog();
            }
        }
    }
}
