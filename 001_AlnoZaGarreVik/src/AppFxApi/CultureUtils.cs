using System.Globalization;

namespace AlnoZa.AppFxApi
{
    /// <summary>The cultures the application runs in.</summary>
    public static class CultureUtils
    {
        /// <summary>The language of the application's UI (the current UI culture).</summary>
        public static UILanguage ApplicationUILanguage()
        {
            return new UILanguage(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
        }

        /// <summary>A UI language.</summary>
        public sealed class UILanguage
        {
            public UILanguage(string langID)
            {
                LangID = langID;
            }

            /// <summary>The two-letter ISO language name, e.g. "en".</summary>
            public string LangID { get; }
        }
    }
}
