namespace AlnoZa.AppFx
{
    /// <summary>
    /// Constants shared by the programs.
    /// </summary>
    public static class DvsConstants
    {
        /// <summary>
        /// The caption of a message that links to further help.
        /// </summary>
        public const string LINKED_MESSAGE = "Message";
    }
}
