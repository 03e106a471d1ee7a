namespace AlnoZa.AppFx
{
    /// <summary>
    /// Texts for the user interface.
    /// </summary>
    public static class GuiUtils
    {
        /// <summary>
        /// A byte count in MB, or in GB from 1024 MB on, with one decimal where it has one:
        /// 1572864 gives "1.5 MB". An approximate non-zero size starts with "~".
        /// </summary>
        public static string FormatFileSize(ulong size, bool approximate)
        {
            double mb = System.Math.Round(size / 1048576.0, 1);
            string text = mb >= 1024 ? (mb / 1024).ToString("0.#") + " GB" : mb.ToString("0.#") + " MB";
            return approximate && size > 0 ? "~" + text : text;
        }
    }
}
