using System;
using Microsoft.Win32;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Reads and writes values of a registry key. The static helpers open the key in
    /// HKEY_LOCAL_MACHINE when their first argument is true, otherwise in HKEY_CURRENT_USER.
    /// </summary>
    public class Regedit
    {
        private readonly RegistryKey root;
        private readonly string keyName;
        private readonly bool create;
        private RegistryKey key;

        public enum HKEY
        {
            HKEY_CURRENT_USER,
            HKEY_LOCAL_MACHINE
        }

        /// <summary>A key under HKEY_CURRENT_USER.</summary>
        public Regedit(string keyName)
            : this(HKEY.HKEY_CURRENT_USER, keyName, true)
        {
        }

        /// <summary>A key under the given root; with create set, <see cref="Open"/> for writing creates it when missing.</summary>
        public Regedit(HKEY root, string keyName, bool create)
        {
            this.root = root == HKEY.HKEY_LOCAL_MACHINE ? Registry.LocalMachine : Registry.CurrentUser;
            this.keyName = keyName;
            this.create = create;
        }

        /// <summary>Opens the key, for writing when asked.</summary>
        public void Open(bool writable)
        {
            key = writable && create ? root.CreateSubKey(keyName) : root.OpenSubKey(keyName, writable);
        }

        public bool IsValueExists(string name)
        {
            return key != null && key.GetValue(name) != null;
        }

        public void SetValue(object name, string value)
        {
            key.SetValue(Convert.ToString(name), value);
        }

        /// <summary>Deletes the value; a missing value throws only when asked to.</summary>
        public void DeleteValue(object name, bool throwOnMissing)
        {
            if (key != null)
            {
                key.DeleteValue(Convert.ToString(name), throwOnMissing);
            }
        }

        public static int ReadInt(bool localMachine, object keyName, string name, int defaultValue)
        {
            object value = Read(localMachine, keyName, name);
            int result;
            return value != null && int.TryParse(value.ToString(), out result) ? result : defaultValue;
        }

        public static string ReadString(bool localMachine, object keyName, object name, string defaultValue)
        {
            object value = Read(localMachine, keyName, Convert.ToString(name));
            return value == null ? defaultValue : value.ToString();
        }

        /// <summary>Writes the value, creating the key when missing.</summary>
        public static void WriteValue(bool localMachine, object keyName, string name, object value)
        {
            using (RegistryKey key = (localMachine ? Registry.LocalMachine : Registry.CurrentUser).CreateSubKey(Convert.ToString(keyName)))
            {
                key.SetValue(name, value);
            }
        }

        private static object Read(bool localMachine, object keyName, string name)
        {
            using (RegistryKey key = (localMachine ? Registry.LocalMachine : Registry.CurrentUser).OpenSubKey(Convert.ToString(keyName)))
            {
                return key == null ? null : key.GetValue(name);
            }
        }
    }
}
