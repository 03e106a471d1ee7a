using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Turns a caption track in timed-text XML (&lt;transcript&gt;&lt;text start dur&gt;) into SRT.
    /// </summary>
    public static class Google2SRTConverter
    {
        /// <summary>
        /// Reads the XML caption file and writes its lines as an SRT file (UTF-8).
        /// </summary>
        public static void SaveToSrt(string xmlFile, string srtFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlFile);

            StringBuilder srt = new StringBuilder();
            int index = 0;
            foreach (XmlElement text in doc.SelectNodes("//text"))
            {
                double start = ParseSeconds(text.GetAttribute("start"));
                double dur = ParseSeconds(text.GetAttribute("dur"));
                // The site escapes the text once more inside the XML ("&amp;#39;"), so it is decoded twice.
                string line = WebUtility.HtmlDecode(text.InnerText).Replace("\r", "").Trim();

                srt.AppendLine((++index).ToString(CultureInfo.InvariantCulture));
                srt.AppendLine(FormatTime(start) + " --> " + FormatTime(start + dur));
                srt.AppendLine(line);
                srt.AppendLine();
            }

            File.WriteAllText(srtFile, srt.ToString(), new UTF8Encoding(false));
        }

        private static double ParseSeconds(string value)
        {
            double seconds;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) ? seconds : 0;
        }

        /// <summary>Seconds as SRT time, e.g. 3723.5 gives "01:02:03,500".</summary>
        private static string FormatTime(double seconds)
        {
            TimeSpan t = TimeSpan.FromMilliseconds(Math.Round(seconds * 1000));
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00},{3:000}", (int)t.TotalHours, t.Minutes, t.Seconds, t.Milliseconds);
        }
    }
}
