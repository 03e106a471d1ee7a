using System;
using System.Text;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Encoding of secrets kept in the settings, such as a site password.
    /// </summary>
    public static class ecdc
    {
        /// <summary>
        /// Encodes (encode true) or decodes text with key, e.g. a password stored under its
        /// setting's name: the UTF-8 bytes XOR the key's bytes, kept as Base64. Decoding text that
        /// is not such an encoding gives null.
        /// </summary>
        public static string make(string text, string key, bool encode)
        {
            if (text == null)
                return null;
            try
            {
                byte[] data = encode ? Encoding.UTF8.GetBytes(text) : Convert.FromBase64String(text);
                byte[] keyBytes = Encoding.UTF8.GetBytes(string.IsNullOrEmpty(key) ? " " : key);
                for (int i = 0; i < data.Length; i++)
                    data[i] ^= keyBytes[i % keyBytes.Length];
                return encode ? Convert.ToBase64String(data) : Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
