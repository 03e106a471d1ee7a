using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using AlnoZa.AppFx;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// The program's settings: typed values under string keys. Keys registered with
    /// <see cref="addStorableValue"/> are storable: they are kept in an XML file and come back at
    /// the next start (the file is rewritten whenever a storable value changes). Other keys live
    /// only for the run.
    /// </summary>
    public class PropsProvider : IPropsSaveToHelper
    {
        private readonly string filePath;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly List<string> storableKeys = new List<string>();
        private readonly object syncRoot = new object();

        /// <summary>
        /// Opens the settings kept in the file; the values found there are storable and read as
        /// text until a default of their type is registered or they are read typed.
        /// </summary>
        public PropsProvider(string filePath)
        {
            this.filePath = filePath;
            if (!File.Exists(filePath))
            {
                return;
            }
            XmlDocument document = new XmlDocument { XmlResolver = null };
            try
            {
                document.Load(filePath);
            }
            catch (XmlException)
            {
                // A damaged file (say, cut short when the program was killed while saving) gives
                // the defaults.
                return;
            }
            foreach (XmlElement element in document.DocumentElement.ChildNodes)
            {
                string key = element.GetAttribute("key");
                values[key] = element.InnerText;
                storableKeys.Add(key);
            }
        }

        /// <summary>The storable keys, in the order they were registered.</summary>
        public IList<string> StorableKeys
        {
            get
            {
                lock (syncRoot)
                {
                    return storableKeys.AsReadOnly();
                }
            }
        }

        public bool containsKey(string key)
        {
            lock (syncRoot)
            {
                return values.ContainsKey(key);
            }
        }

        /// <summary>
        /// Registers a storable key; a key without a value gets the default, and a value kept in
        /// the file is turned into the default's type.
        /// </summary>
        public void addStorableValue(string key, object defaultValue)
        {
            lock (syncRoot)
            {
                object value;
                if (!values.TryGetValue(key, out value))
                {
                    value = defaultValue;
                }
                else if (value is string && defaultValue != null && !(defaultValue is string))
                {
                    value = ConvertValue(value, defaultValue.GetType(), defaultValue);
                }
                object old;
                bool changed = !storableKeys.Contains(key) || !values.TryGetValue(key, out old) || !Equals(old, value);
                if (!storableKeys.Contains(key))
                {
                    storableKeys.Add(key);
                }
                values[key] = value;
                if (changed)
                {
                    Save();
                }
            }
        }

        /// <summary>Sets a value; a storable one is saved at once.</summary>
        public void set(string key, object value)
        {
            lock (syncRoot)
            {
                object old;
                bool changed = !values.TryGetValue(key, out old) || !Equals(old, value);
                values[key] = value;
                if (changed && storableKeys.Contains(key))
                {
                    Save();
                }
            }
        }

        /// <summary>The value as T, or the default when the key is missing or its value is not a T.</summary>
        public T get<T>(string key, T defaultValue)
        {
            lock (syncRoot)
            {
                object value;
                return values.TryGetValue(key, out value) ? (T)ConvertValue(value, typeof(T), defaultValue) : defaultValue;
            }
        }

        /// <summary>The value as T, or T's default.</summary>
        public T get<T>(string key)
        {
            return get(key, default(T));
        }

        public bool Get(string key, bool defaultValue)
        {
            return get(key, defaultValue);
        }

        public bool getBool(string key)
        {
            return get(key, false);
        }

        public int getInt(string key)
        {
            return get(key, 0);
        }

        /// <summary>The value as text; null when the key is missing.</summary>
        public string getString(string key)
        {
            return get<string>(key, null);
        }

        /// <summary>The value written as the file keeps it (invariant culture); null when missing.</summary>
        public string getAsString(string key)
        {
            lock (syncRoot)
            {
                object value;
                return values.TryGetValue(key, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
            }
        }

        /// <summary>Writes the storable values to the file.</summary>
        public void Save()
        {
            lock (syncRoot)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
                XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
                using (XmlWriter writer = XmlWriter.Create(filePath, settings))
                {
                    writer.WriteStartElement("settings");
                    foreach (string key in storableKeys)
                    {
                        writer.WriteStartElement("value");
                        writer.WriteAttributeString("key", key);
                        writer.WriteString(getAsString(key));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>The current time, for <see cref="calculateTime"/>.</summary>
        public DateTime GetCurrentTimeStamp()
        {
            return DateTime.Now;
        }

        /// <summary>The time passed from start to now.</summary>
        public TimeSpan calculateTime(DateTime now, DateTime start)
        {
            return now - start;
        }

        /// <summary>The system's text for an error code; empty for 0.</summary>
        public string GetLastErrorMessage(uint code)
        {
            return code == 0 ? string.Empty : new Win32Exception((int)code).Message;
        }

        private static object ConvertValue(object value, Type type, object defaultValue)
        {
            if (value == null)
            {
                return defaultValue;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            try
            {
                if (type.IsEnum)
                {
                    return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
                }
                return type == typeof(string)
                    ? Convert.ToString(value, CultureInfo.InvariantCulture)
                    : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
            {
                return defaultValue;
            }
        }
    }
}
