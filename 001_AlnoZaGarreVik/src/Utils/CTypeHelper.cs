namespace AlnoZa.Utils
{
    /// <summary>Conversions of setting texts.</summary>
    public static class CTypeHelper
    {
        /// <summary>The number in the text, or 0 when there is none.</summary>
        public static int StringAsInt(string value)
        {
            int result;
            int.TryParse(value, out result);
            return result;
        }
    }
}
