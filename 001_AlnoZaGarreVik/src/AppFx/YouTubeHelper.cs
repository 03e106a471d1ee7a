using System;
using System.Globalization;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Helpers for YouTube's top lists.
    /// </summary>
    public static class YouTubeHelper
    {
        /// <summary>
        /// The top lists the menus open.
        /// </summary>
        public enum YoutubeTopListType
        {
            WeeklyTop,
            Billboard20
        }

        /// <summary>
        /// The date of the newest list of that kind as "yyyy-MM-dd", added to the list's address:
        /// a weekly top list starts on a Monday, the Billboard chart is dated on a Saturday.
        /// </summary>
        public static string GetYouTubeTopListsDateString(YoutubeTopListType type)
        {
            DayOfWeek day = type == YoutubeTopListType.WeeklyTop ? DayOfWeek.Monday : DayOfWeek.Saturday;
            DateTime date = DateTime.Today;
            while (date.DayOfWeek != day)
                date = date.AddDays(-1);
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
