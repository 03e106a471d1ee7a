// Stand-in for the troubleshooter, a separate company program that checks the connection and the
// proxy settings. It is not here: showing it tells the user so and changes nothing, so
// OnProxyChanged is never raised.
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace AlnoZa.Troubleshooter
{
    public class Troubleshooter
    {
        public Troubleshooter(PropsProvider provider, ILogWriter log)
        {
        }

        public event VoidDelegate OnProxyChanged;

        public DialogResult ShowModal(Form owner)
        {
            MessageBox.Show(owner, "The troubleshooter is not available in this build.", "Troubleshooter",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return DialogResult.Cancel;
        }
    }
}

// The program's files also import the namespace spelled with a capital S; no type lives there.
namespace AlnoZa.TroubleShooter
{
}
