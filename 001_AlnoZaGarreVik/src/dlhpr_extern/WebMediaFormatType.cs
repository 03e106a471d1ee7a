namespace AlnoZa.dlhpr_extern
{
    /// <summary>
    /// Container format of a stream as the native download helper reports it. Audio-only,
    /// video-only (no sound; downloaded with an audio stream) and still pictures follow the
    /// container formats.
    /// </summary>
    public enum WebMediaFormatType
    {
        MEDIA_FORMAT_TYPE_UNKNOWN = 0,
        MEDIA_FORMAT_TYPE_MP4 = 1,
        MEDIA_FORMAT_TYPE_FLV = 2,
        MEDIA_FORMAT_TYPE_3GP = 3,
        MEDIA_FORMAT_TYPE_WEBM = 4,
        MEDIA_FORMAT_TYPE_AUDIO = 5,
        MEDIA_FORMAT_TYPE_VIDEO_ONLY = 6,
        MEDIA_FORMAT_TYPE_JPEG = 7
    }
}
