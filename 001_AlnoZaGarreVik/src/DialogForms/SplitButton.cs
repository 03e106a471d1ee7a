using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.DialogForms
{
    /// <summary>
    /// A button with a drop-down part on its right: clicking the arrow opens <see cref="SplitMenuStrip"/>,
    /// clicking the rest is a normal click.
    /// </summary>
    public class SplitButton : Button
    {
        private const int SplitWidth = 18;

        public ContextMenuStrip SplitMenuStrip { get; set; }

        private bool InSplit(Point p)
        {
            return SplitMenuStrip != null && p.X >= Width - SplitWidth;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && InSplit(e.Location))
            {
                SplitMenuStrip.Show(this, new Point(0, Height));
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && InSplit(e.Location))
            {
                return;
            }
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (SplitMenuStrip == null)
            {
                return;
            }
            Graphics g = pevent.Graphics;
            int x = Width - SplitWidth;
            g.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
            int ax = x + (SplitWidth - 7) / 2, ay = Height / 2 - 2;
            g.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                new[] { new Point(ax, ay), new Point(ax + 7, ay), new Point(ax + 3, ay + 4) });
        }
    }
}
