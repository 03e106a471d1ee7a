namespace AlnoZa.Resources
{
    /// <summary>Titles of the bundled presets.</summary>
    public static class PresetsTitle
    {
        /// <summary>The name part that marks the audio presets.</summary>
        public static string preset_name => "MP3";
    }
}
