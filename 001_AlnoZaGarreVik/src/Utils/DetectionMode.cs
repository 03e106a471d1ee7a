namespace AlnoZa.Utils
{
    /// <summary>How thoroughly links are detected; read as a number from the bundled settings.</summary>
    public enum DetectionMode
    {
        Full = 0,
        Fast = 1
    }
}
