namespace AlnoZa.Utils
{
    /// <summary>A row of a custom-drawn list; the program only names the type.</summary>
    public class CustomListItemRow
    {
    }
}
