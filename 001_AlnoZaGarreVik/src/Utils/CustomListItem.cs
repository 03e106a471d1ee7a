namespace AlnoZa.Utils
{
    /// <summary>An entry of a custom-drawn list whose rows are of type T; <see cref="Object"/> is the thing it stands for.</summary>
    public class CustomListItem<T>
    {
        public object Object { get; set; }
    }
}
