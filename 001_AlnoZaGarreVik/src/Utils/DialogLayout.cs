using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Builds the plain layout shared by the library's small dialogs: rows stacked top to bottom and
    /// a row of buttons at the right.
    /// </summary>
    internal static class DialogLayout
    {
        /// <summary>Makes the form a fixed, auto-sized dialog centred on its owner.</summary>
        public static void Setup(Form form, string caption)
        {
            form.Text = caption;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.AutoSize = true;
            form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            form.Padding = new Padding(10);
        }

        /// <summary>A wrapping text label.</summary>
        public static Label Text(string text)
        {
            return new Label { AutoSize = true, MaximumSize = new Size(440, 0), Text = text, Margin = new Padding(3, 3, 3, 9) };
        }

        /// <summary>An empty right-aligned button row.</summary>
        public static FlowLayoutPanel Buttons()
        {
            return new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill, Margin = new Padding(0, 6, 0, 0) };
        }

        /// <summary>Adds a button (rightmost first) that closes the form with the given result.</summary>
        public static Button AddButton(FlowLayoutPanel row, string text, DialogResult result)
        {
            Button button = new Button { Text = text, DialogResult = result, AutoSize = true, MinimumSize = new Size(80, 25) };
            row.Controls.Add(button);
            return button;
        }

        /// <summary>Stacks the rows in a one-column table filling the form.</summary>
        public static TableLayoutPanel Stack(Form form, params Control[] rows)
        {
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Fill };
            foreach (Control row in rows)
            {
                table.Controls.Add(row);
            }
            form.Controls.Add(table);
            return table;
        }
    }
}
