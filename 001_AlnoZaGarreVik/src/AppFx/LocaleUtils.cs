using System.Collections.Generic;
using System.Globalization;

namespace AlnoZa.AppFx
{
    /// <summary>Culture conversions and culture-dependent web addresses.</summary>
    public static class LocaleUtils
    {
        /// <summary>
        /// Cultures the company site has own pages for. The program ships English texts only and
        /// the site's default pages are English, so none is listed.
        /// </summary>
        public static ICollection<string> CulturesSupportedOnSite { get; } = new string[0];

        /// <summary>The ANSI code page of the culture with this LCID.</summary>
        public static int LCIDtoCodePage(int lcid)
        {
            return CultureInfo.GetCultureInfo(lcid).TextInfo.ANSICodePage;
        }

        /// <summary>
        /// The .NET language name for a code page: the current UI culture's language when it uses
        /// that code page, else the first neutral culture that does, else "en".
        /// </summary>
        public static string CpLangToCsharpLang(int codePage)
        {
            if (CultureInfo.CurrentUICulture.TextInfo.ANSICodePage == codePage)
            {
                return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            }
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
            {
                if (culture.Name.Length > 0 && culture.TextInfo.ANSICodePage == codePage)
                {
                    return culture.Name;
                }
            }
            return "en";
        }

        /// <summary>The Qt form of a .NET culture name ("pt-BR" gives "pt_BR").</summary>
        public static string csharpLangToQtLang(string lang)
        {
            return lang.Replace('-', '_');
        }

        // The flags and the number of the overloads below select site variants that this build
        // does not have; they do not change the result.

        /// <summary>Puts the current UI culture's LCID into the template's {0}.</summary>
        public static string FormatDvsStringWithCultureID(string template, bool option1, int variant, bool option2)
        {
            return FormatDvsStringWithCultureID(template, CultureInfo.CurrentUICulture.Name, option1, variant, option2);
        }

        /// <summary>Puts the LCID of the named culture into the template's {0}, and its language part into {lang}.</summary>
        public static string FormatDvsStringWithCultureID(string template, string cultureName, bool option1, int variant, bool option2)
        {
            return string.Format(CultureInfo.InvariantCulture, FillLanguagePart(template, cultureName), CultureInfo.GetCultureInfo(cultureName).LCID);
        }

        /// <summary>Puts the current UI culture's name into the template's {0}.</summary>
        public static string FormatDvsStringWithCultureName(string template, bool option, int variant)
        {
            return FormatDvsStringWithCultureName(template, CultureInfo.CurrentUICulture.Name, option, variant);
        }

        /// <summary>Puts the culture name into the template's {0}, and its language part into {lang}.</summary>
        public static string FormatDvsStringWithCultureName(string template, string cultureName, bool option, int variant)
        {
            return string.Format(CultureInfo.InvariantCulture, FillLanguagePart(template, cultureName), cultureName);
        }

        /// <summary>
        /// The language part of a site address (DvsUrls' "{lang}"): the culture's language and a
        /// slash, so "de-DE" gives "de/"; none for the invariant culture.
        /// </summary>
        private static string FillLanguagePart(string template, string cultureName)
        {
            string language = (cultureName ?? "").Split('-')[0].ToLowerInvariant();
            return template.Replace("{lang}", language.Length == 0 ? "" : language + "/");
        }
    }
}
