namespace AlnoZa.AppFxApi
{
    /// <summary>Counts of single items and playlists in the list, all and selected, for the statistics window.</summary>
    public class DownloadStatistics
    {
        public DownloadStatistics(int singleItems, int selectedSingleItems, int multiItems, int selectedMultiItems)
        {
            SingleItems = singleItems;
            SelectedSingleItems = selectedSingleItems;
            MultiItems = multiItems;
            SelectedMultiItems = selectedMultiItems;
        }

        public int SingleItems { get; private set; }

        public int SelectedSingleItems { get; private set; }

        public int MultiItems { get; private set; }

        public int SelectedMultiItems { get; private set; }
    }
}
