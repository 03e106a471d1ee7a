namespace AlnoZa.YouTubeResources.Properties
{
    /// <summary>
    /// The resource wrapper whose assembly the program searches for images by name. No images are
    /// embedded, so those searches find none.
    /// </summary>
    public class Resources
    {
    }
}
