// Stand-in for dlforms, the native (Qt) dialogs library. Each dialog is shown as a Windows Forms
// message box with the same text, and returns the code its caller acts on.
using System.Windows.Forms;

namespace AlnoZa.AppFx
{
    public static class dlforms
    {
        /// <summary>
        /// The error report dialog for an error name and its details. Returns 13 to open the
        /// proxy settings (Yes), 8 to send a log report (No), 0 to close (Cancel).
        /// </summary>
        public static int showInfoErrorForm(object language, string errorName, string reportInfo)
        {
            DialogResult answer = MessageBox.Show(reportInfo + "\n\nYes: open the proxy settings. No: send a log report.",
                errorName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error);
            return answer == DialogResult.Yes ? 13 : answer == DialogResult.No ? 8 : 0;
        }

        /// <summary>The premium offer. Returns 4 to open the store (OK), 0 otherwise.</summary>
        public static int showPremiumOfferForm(IWin32Window owner, object language)
        {
            return MessageBox.Show(owner, "Get the premium version in the store?", "Premium",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK ? 4 : 0;
        }

        /// <summary>
        /// Offers an available update. Returns 3 to close the program for the update (Yes), 0
        /// otherwise.
        /// </summary>
        public static int showUpdateAvailable(string whatsNew, string productName)
        {
            return MessageBox.Show("A new version of " + productName + " is available: " + whatsNew +
                "\n\nClose the program to update?", productName, MessageBoxButtons.YesNo,
                MessageBoxIcon.Information) == DialogResult.Yes ? 3 : 0;
        }
    }
}
