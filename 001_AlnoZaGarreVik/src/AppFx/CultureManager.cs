using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.Resources;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// The program's UI culture: applies a culture to the program and its open windows, keeps the
    /// chosen one in the settings for the next start, and looks texts up in it.
    /// </summary>
    public class CultureManager
    {
        const string CultureKey = "UICulture";

        readonly PropsProvider provider;

        /// <summary>
        /// Starts in the culture kept in the settings, or in the system's.
        /// </summary>
        public CultureManager(PropsProvider provider)
        {
            this.provider = provider;
            provider.addStorableValue(CultureKey, "");
            string saved = provider.getString(CultureKey);
            CurrentCulture = CultureInfo.CurrentUICulture.Name;
            if (!string.IsNullOrEmpty(saved))
                ApplyCulture(saved);
        }

        /// <summary>
        /// The name of the culture in use ("de-DE"; "" for the invariant culture).
        /// </summary>
        public string CurrentCulture { get; private set; }

        /// <summary>
        /// Makes the culture the UI culture of the program and lets every open
        /// <see cref="LocalizableForm"/> follow it.
        /// </summary>
        public void ApplyCultureForAll(string culture)
        {
            ApplyCulture(culture);
            foreach (LocalizableForm form in Application.OpenForms.OfType<LocalizableForm>().ToList())
                form.ApplyCulture(culture);
        }

        /// <summary>
        /// Keeps the culture in use for the next start.
        /// </summary>
        public void WriteCurrentCulture()
        {
            provider.set(CultureKey, CurrentCulture);
        }

        /// <summary>
        /// The text under the key in the culture in use; the key itself when there is none.
        /// </summary>
        public string GetString(string key)
        {
            return Res.GetString(key);
        }

        void ApplyCulture(string culture)
        {
            CultureInfo info = CultureInfo.GetCultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = info;
            CultureInfo.DefaultThreadCurrentUICulture = info;
            CurrentCulture = info.Name;
        }
    }
}
