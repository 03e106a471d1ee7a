namespace AlnoZa.AppFx
{
    /// <summary>
    /// Checks on other running programs.
    /// </summary>
    public static class ProcUtils
    {
        /// <summary>
        /// Whether a third-party program known to conflict with the downloader is running. The
        /// list of such programs is not part of this build, so none is known and the answer is
        /// false.
        /// </summary>
        public static bool Is3rdPartyRunning()
        {
            return false;
        }
    }
}
