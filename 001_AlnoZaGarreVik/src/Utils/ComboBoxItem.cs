namespace AlnoZa.Utils
{
    /// <summary>An entry of a combo box: a value and the text shown for it.</summary>
    public class ComboBoxItem<T>
    {
        private readonly object text;

        public ComboBoxItem(T value, object text)
        {
            Value = value;
            this.text = text;
        }

        public T Value { get; set; }

        /// <summary>The shown text.</summary>
        public override string ToString()
        {
            return text == null ? string.Empty : text.ToString();
        }
    }
}
