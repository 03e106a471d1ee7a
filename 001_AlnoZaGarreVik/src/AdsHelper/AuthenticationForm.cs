using System.Windows.Forms;
using AlnoZa.Utils;

namespace AlnoZa.AdsHelper
{
    /// <summary>
    /// Asks for the user name and password of a proxy server.
    /// </summary>
    public class AuthenticationForm : Form
    {
        private readonly IWin32Window owner;

        public AuthenticationForm(IWin32Window owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Shows the form filled with the given values; on OK the ref values take what the user entered.
        /// </summary>
        public DialogResult ShowAuthenticationForm(ref string userName, ref string password, string proxyServer, ref bool rememberPassword)
        {
            DialogLayout.Setup(this, "Proxy authentication");
            TableLayoutPanel fields = new TableLayoutPanel { ColumnCount = 2, AutoSize = true };
            TextBox user = new TextBox { Text = userName, Width = 220 };
            TextBox pass = new TextBox { Text = password, Width = 220, UseSystemPasswordChar = true };
            fields.Controls.Add(new Label { Text = "User name:", AutoSize = true, Anchor = AnchorStyles.Left });
            fields.Controls.Add(user);
            fields.Controls.Add(new Label { Text = "Password:", AutoSize = true, Anchor = AnchorStyles.Left });
            fields.Controls.Add(pass);
            CheckBox remember = new CheckBox { Text = "Remember password", Checked = rememberPassword, AutoSize = true };
            FlowLayoutPanel buttons = DialogLayout.Buttons();
            CancelButton = DialogLayout.AddButton(buttons, "Cancel", DialogResult.Cancel);
            AcceptButton = DialogLayout.AddButton(buttons, "OK", DialogResult.OK);
            DialogLayout.Stack(this, DialogLayout.Text("The proxy server " + proxyServer + " requires a user name and password."),
                fields, remember, buttons);
            DialogResult result = ShowDialog(owner);
            if (result == DialogResult.OK)
            {
                userName = user.Text;
                password = pass.Text;
                rememberPassword = remember.Checked;
            }
            return result;
        }
    }
}
