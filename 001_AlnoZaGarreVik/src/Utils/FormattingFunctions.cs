using System.Text;
using System.Text.RegularExpressions;

namespace AlnoZa.Utils
{
    /// <summary>Parsing and rewriting of setting and file-name texts.</summary>
    public static class FormattingFunctions
    {
        /// <summary>True for "1", "true", "yes" and "on", in any case.</summary>
        public static bool IsTrueValue(string value)
        {
            switch ((value ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "1":
                case "true":
                case "yes":
                case "on":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads a pair of numbers, such as a size "{Width=800, Height=600}" or a point "20, 30",
        /// from the last two numbers in the text. With fewer than two numbers the values stay.
        /// </summary>
        public static void ParseSizeString(string text, ref int first, ref int second)
        {
            MatchCollection numbers = Regex.Matches(text ?? string.Empty, @"-?\d+");
            if (numbers.Count < 2)
            {
                return;
            }
            first = int.Parse(numbers[numbers.Count - 2].Value);
            second = int.Parse(numbers[numbers.Count - 1].Value);
        }

        /// <summary>Writes German umlauts and sharp s as two letters: "Müßig" gives "Muessig".</summary>
        public static string ReplaceUmlauts(string text)
        {
            StringBuilder result = new StringBuilder(text);
            result.Replace("ä", "ae").Replace("ö", "oe").Replace("ü", "ue").Replace("ß", "ss");
            result.Replace("Ä", "Ae").Replace("Ö", "Oe").Replace("Ü", "Ue");
            return result.ToString();
        }

        /// <summary>The number in the text, or the default when it is not one.</summary>
        public static int StrToIntDef(string text, int defaultValue)
        {
            int result;
            return int.TryParse(text, out result) ? result : defaultValue;
        }
    }
}
