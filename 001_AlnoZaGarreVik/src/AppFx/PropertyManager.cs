using System.Collections.Generic;
using AlnoZa.AppFxApi;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// The read-only settings bundled with the program: its title and the values of its edition
    /// (slots, feature switches). Keys of hidden names use the string table's token as it is
    /// (<c>s1826SlotsForInfoDownload</c>).
    /// </summary>
    public class PropertyManager
    {
        static readonly Dictionary<string, string> Bundled = new Dictionary<string, string>
        {
            { Defs.PN.AppTitle.ToString(), "FreeAllDownload" },
            { "s1770ForbidITunesOption", "0" },
            { "s1782NeedAccount", "0" },
            { "s1794EnableM3UOption", "1" },
            { "s1806TagsEditingEnabled", "1" },
            { "s1826SlotsForInfoDownload", "3" },
            { "s1848SlotsForConversion", "2" },
            { "s1936", "0" }
        };

        public bool ContainsKey(string key)
        {
            return Bundled.ContainsKey(key);
        }

        /// <summary>
        /// The value of the key; null when the program has no such setting.
        /// </summary>
        public object GetObject(string key)
        {
            string value;
            return Bundled.TryGetValue(key, out value) ? value : null;
        }

        public string this[string key]
        {
            get { return (string)GetObject(key); }
        }

        public string this[Defs.PN key]
        {
            get { return this[key.ToString()]; }
        }
    }
}
