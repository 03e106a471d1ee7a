namespace AlnoZa.DialogForms
{
    /// <summary>
    /// The GPU that can speed up encoding.
    /// </summary>
    public enum EGpuTranscoder
    {
        kGpu_None,
        kGpu_CUDA,
        kGpu_ATI
    }
}
