namespace AlnoZa.Utils
{
    /// <summary>Outcomes written to the test log of an automatic run.</summary>
    public enum TestResult
    {
        DetectionSuccess,
        DetectionFailed,
        NoStreamsDetected,
        PlaylistDetectionSuccess,
        MultipleItems,
        MultiItemFailed,
        DownloadingSuccess,
        PlaylistDownloadingSuccess,
        ConversionSuccess,
        ConversionFailed,
        RecordingInProgress
    }
}
