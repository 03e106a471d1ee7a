using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// A message box made of controls the caller builds and places (labels, links) above a row of buttons.
    /// The caller sets Text and Size or ClientSize before Show.
    /// </summary>
    public class CommonLinkedMsgBox : Form
    {
        /// <summary>One OK button, or OK plus Later.</summary>
        public enum Buttons
        {
            Ok,
            OkLater
        }

        private readonly IWin32Window owner;

        public CommonLinkedMsgBox(IWin32Window owner)
        {
            this.owner = owner;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>Raised when the user presses OK, before the box closes.</summary>
        public event EventHandler onBtnOkClicked;

        public void Show(IList<Control> controls)
        {
            Show(controls, Buttons.Ok);
        }

        /// <summary>Shows the controls at their own locations and waits until the box is closed.</summary>
        public void Show(IList<Control> controls, Buttons buttons)
        {
            Panel content = new Panel { Dock = DockStyle.Fill };
            foreach (Control control in controls)
            {
                content.Controls.Add(control);
            }
            FlowLayoutPanel row = DialogLayout.Buttons();
            row.Dock = DockStyle.Bottom;
            row.Padding = new Padding(6);
            if (buttons == Buttons.OkLater)
            {
                CancelButton = DialogLayout.AddButton(row, "Later", DialogResult.Cancel);
            }
            Button ok = DialogLayout.AddButton(row, "OK", DialogResult.OK);
            ok.Click += (s, e) => onBtnOkClicked?.Invoke(this, e);
            AcceptButton = ok;
            if (buttons == Buttons.Ok)
            {
                CancelButton = ok;
            }
            Controls.Add(content);
            Controls.Add(row);
            ShowDialog(owner);
        }
    }
}
