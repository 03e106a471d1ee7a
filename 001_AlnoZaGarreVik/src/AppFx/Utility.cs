using AlnoZa.Resources;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Shared helpers of the application framework.
    /// </summary>
    public static class Utility
    {
        /// <summary>The shared texts (CommonData's resources), looked up by name.</summary>
        public static ResourceStrings ResMan { get; } = new ResourceStrings();

        /// <summary>
        /// Looks up shared texts by name.
        /// </summary>
        public sealed class ResourceStrings
        {
            /// <summary>The text named name in the current UI culture, or defaultText when there is none.</summary>
            public string GetString(string name, string defaultText)
            {
                return CommonData.ResourceManager.GetString(name) ?? defaultText;
            }
        }
    }
}
