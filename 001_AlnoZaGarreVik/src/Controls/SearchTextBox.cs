using System.Windows.Forms;

namespace AlnoZa.Controls
{
    /// <summary>
    /// The search box of the history and playlist windows: a text box whose text filters a list.
    /// </summary>
    public class SearchTextBox : TextBox
    {
    }
}
