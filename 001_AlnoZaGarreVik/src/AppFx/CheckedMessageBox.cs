using System.Windows.Forms;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// A question or notice with a check box (typically "don't ask again") whose state goes back to the caller.
    /// </summary>
    public class CheckedMessageBox : Form
    {
        /// <summary>Yes and No buttons, or a single OK button.</summary>
        public enum BtnsMode
        {
            YesNo,
            SingleBtn
        }

        private readonly IWin32Window owner;

        public CheckedMessageBox(IWin32Window owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Shows the box; isChecked sets the check box first and receives its state afterwards.
        /// Returns Yes/No, or OK in single-button mode.
        /// </summary>
        public DialogResult Show(string caption, string text, string checkText, ref bool isChecked, BtnsMode mode = BtnsMode.YesNo)
        {
            Controls.Clear();
            DialogLayout.Setup(this, caption);
            CheckBox check = new CheckBox { Text = checkText, Checked = isChecked, AutoSize = true };
            FlowLayoutPanel buttons = DialogLayout.Buttons();
            if (mode == BtnsMode.SingleBtn)
            {
                AcceptButton = CancelButton = DialogLayout.AddButton(buttons, "OK", DialogResult.OK);
            }
            else
            {
                CancelButton = DialogLayout.AddButton(buttons, "No", DialogResult.No);
                AcceptButton = DialogLayout.AddButton(buttons, "Yes", DialogResult.Yes);
            }
            DialogLayout.Stack(this, DialogLayout.Text(text), check, buttons);
            DialogResult result = ShowDialog(owner);
            isChecked = check.Checked;
            if (result == DialogResult.Cancel)
            {
                result = mode == BtnsMode.SingleBtn ? DialogResult.OK : DialogResult.No;
            }
            return result;
        }
    }
}
