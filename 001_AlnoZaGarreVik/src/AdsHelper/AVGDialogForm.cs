using System.Windows.Forms;
using AlnoZa.Utils;

namespace AlnoZa.AdsHelper
{
    /// <summary>
    /// Warns that a running AVG antivirus may block downloads; the user may have the choice remembered.
    /// </summary>
    public class AVGDialogForm : Form
    {
        private readonly IWin32Window owner;

        public AVGDialogForm(IWin32Window owner)
        {
            this.owner = owner;
        }

        /// <summary>Shows the warning; rememberChoice sets the check box first and receives its state afterwards.</summary>
        public void ShowModal(ref bool rememberChoice)
        {
            DialogLayout.Setup(this, Application.ProductName);
            CheckBox remember = new CheckBox { Text = "Remember my choice and do not show this again", Checked = rememberChoice, AutoSize = true };
            FlowLayoutPanel buttons = DialogLayout.Buttons();
            AcceptButton = CancelButton = DialogLayout.AddButton(buttons, "OK", DialogResult.OK);
            DialogLayout.Stack(this, DialogLayout.Text("AVG antivirus is running. It may slow down or block downloads; "
                + "if downloads fail, allow this program in AVG or turn AVG off for a while."), remember, buttons);
            ShowDialog(owner);
            rememberChoice = remember.Checked;
        }
    }
}
