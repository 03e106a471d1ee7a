using System.Windows.Forms;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// A host program that embeds this one: it is told about the program's actions and answers
    /// questions by setting name.
    /// </summary>
    public interface IAppExtender
    {
        void DoAction(Defs.ACT action, Form form, object arg1, object arg2, object arg3);

        object Get(Defs.PN name);
    }
}
