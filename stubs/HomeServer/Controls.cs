// Stand-in for the Home Server Console's control library on plain Windows Forms: only the types
// and members that the add-in uses.
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.HomeServer.Controls
{
    public class ConsoleSubForm : Form
    {
        public ConsoleSubForm()
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
        }
    }

    public class QButton : Button
    {
        public Color DisabledForeColor { get; set; }
        public bool IsHovered { get; set; }
        public bool IsPressed { get; set; }
        public int Margins { get; set; }
    }

    public class WizardPageFieldLabel : Label
    {
    }

    public class WizardPageComboBox : ComboBox
    {
    }

    public class FancyListView : ListView
    {
        public ImageList BitmapList { get; set; }
    }

    public class ConsoleToolBar : ToolStrip
    {
    }

    public class ConsoleToolBarButton : ToolStripButton
    {
    }

    public class RightClickMenu : ContextMenuStrip
    {
    }

    public class RightClickMenuItem : ToolStripMenuItem
    {
    }

    /// <summary>
    /// Paints FillColor over Percentage (0 to 100) of its width.
    /// </summary>
    public class FilledBar : Control
    {
        private Color _fillColor;
        private int _percentage;

        public FilledBar()
        {
            this.DoubleBuffered = true;
        }

        public Color FillColor
        {
            get { return _fillColor; }
            set { _fillColor = value; Invalidate(); }
        }

        public int Percentage
        {
            get { return _percentage; }
            set { _percentage = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Brush brush = new SolidBrush(_fillColor))
            {
                e.Graphics.FillRectangle(brush, 0, 0, Width * _percentage / 100, Height);
            }
        }
    }

    /// <summary>
    /// A separator: its title followed by a horizontal line.
    /// </summary>
    public class LineBox : Control
    {
        public LineBox(string title)
        {
            base.Text = title;
            this.Height = 16;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Size size = TextRenderer.MeasureText(base.Text, Font);
            TextRenderer.DrawText(e.Graphics, base.Text, Font, Point.Empty, ForeColor);
            e.Graphics.DrawLine(SystemPens.ControlDark, size.Width + 4, Height / 2, Width, Height / 2);
        }
    }
}
