using System.Windows.Forms;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// The extender of a program that runs on its own: no host listens, and no host has answers.
    /// </summary>
    public class DummyExtender : IAppExtender
    {
        /// <summary>
        /// No host is told anything.
        /// </summary>
        public void DoAction(Defs.ACT action, Form form, object arg1, object arg2, object arg3)
        {
        }

        /// <summary>
        /// No host answers: always null.
        /// </summary>
        public object Get(Defs.PN name)
        {
            return null;
        }
    }
}
