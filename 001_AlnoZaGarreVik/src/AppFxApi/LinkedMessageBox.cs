using System;
using System.Windows.Forms;
using AlnoZa.Utils;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// An error or notice box; the linked form has a second button that opens a help page in the browser.
    /// </summary>
    public class LinkedMessageBox : Form
    {
        private readonly IWin32Window owner;

        public LinkedMessageBox(IWin32Window owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Shows the message with OK and a button labelled linkText that opens url.
        /// Returns OK, or Yes when the page was opened.
        /// </summary>
        public DialogResult Show(string caption, string text, string linkText, string url)
        {
            FlowLayoutPanel buttons = Build(caption, text, System.Drawing.SystemIcons.Error);
            Button link = DialogLayout.AddButton(buttons, linkText, DialogResult.Yes);
            link.Click += (s, e) => NetUtils.OpenUrlInBrowser(url);
            return Run();
        }

        /// <summary>Shows the message with an OK button only; infoOnly shows it as a notice rather than an error.</summary>
        public DialogResult Show(string caption, string text, bool infoOnly)
        {
            Build(caption, text, infoOnly ? System.Drawing.SystemIcons.Information : System.Drawing.SystemIcons.Error);
            return Run();
        }

        private FlowLayoutPanel Build(string caption, string text, System.Drawing.Icon icon)
        {
            Controls.Clear();
            DialogLayout.Setup(this, caption);
            PictureBox picture = new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize };
            FlowLayoutPanel message = new FlowLayoutPanel { AutoSize = true };
            message.Controls.Add(picture);
            message.Controls.Add(DialogLayout.Text(text));
            FlowLayoutPanel buttons = DialogLayout.Buttons();
            AcceptButton = CancelButton = DialogLayout.AddButton(buttons, "OK", DialogResult.OK);
            DialogLayout.Stack(this, message, buttons);
            return buttons;
        }

        private DialogResult Run()
        {
            DialogResult result = ShowDialog(owner);
            return result == DialogResult.Cancel ? DialogResult.OK : result;
        }
    }
}
