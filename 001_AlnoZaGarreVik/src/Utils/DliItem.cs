using System;
using System.Drawing;

namespace AlnoZa.Utils
{
    /// <summary>
    /// One row of the download list: a single video, a playlist, or a file to convert. The
    /// detected details and the sub-items of a playlist are in <see cref="UserData"/>, a
    /// <see cref="DliItemInfo"/>.
    /// </summary>
    public class DliItem
    {
        /// <summary>
        /// What a row stands for. Kind 0 is a single item and kind 1 a playlist, the numbers the
        /// saved list uses.
        /// </summary>
        public enum ItemKind
        {
            Single = 0,
            Video = Single,
            Playlist = 1,
            Convert = 2
        }

        /// <summary>The stages a row goes through, from detection to its end.</summary>
        public enum ItemState
        {
            Opening,
            // The states a reset row gets (ResetItemState), so that it can start again: Ready when
            // its items are ready to download, else PreReady. Declared first, so that the row text
            // and the saved list show Ready and PreReady (Mono's Enum.ToString takes those here).
            VideoReady = 2,
            AudioReady = 1,
            PreReady = 1,
            Ready = 2,
            Enqueued,
            Downloading,
            Processing,
            Converting,
            Paused,
            Completed,
            Failed,
            Cancelled
        }

        /// <summary>
        /// Raised by <see cref="EditTitle"/> with the item as sender; the list view showing the
        /// row opens its title editor.
        /// </summary>
        public static event EventHandler TitleEditRequested;

        /// <summary>Creates a single item for the given link.</summary>
        public DliItem(string url)
        {
            Url = url;
        }

        /// <summary>Creates an item of the given kind with no link yet.</summary>
        public DliItem(ItemKind kind)
        {
            Kind = kind;
        }

        public string Url { get; set; }

        public string Title { get; set; } = string.Empty;

        /// <summary>Status text shown in the row, such as an error message.</summary>
        public string Status { get; set; } = string.Empty;

        public string User { get; set; }

        /// <summary>Length in seconds; for a playlist, of its checked videos.</summary>
        public double Duration { get; set; }

        /// <summary>Progress in percent.</summary>
        public float Progress { get; set; }

        public ItemKind Kind { get; set; }

        public ItemState State { get; set; } = ItemState.Opening;

        /// <summary>The row's check box.</summary>
        public bool Checked { get; set; } = true;

        /// <summary>Same as <see cref="Checked"/>.</summary>
        public bool CheckBoxChecked
        {
            get { return Checked; }
        }

        /// <summary>Set when the error cannot be cured by downloading again.</summary>
        public bool IsFailedFatally { get; set; }

        /// <summary>Set while the captcha dialog for this row is open.</summary>
        public bool CaptchaDlgIsShown { get; set; }

        public string SelectedFormat { get; set; }

        public string EstimatedSize { get; set; }

        public Image Thumbnail { get; set; }

        public string ThumbnailUrl { get; set; }

        /// <summary>Thumbnail file kept on disk for the saved list.</summary>
        public string ImagePath { get; set; }

        /// <summary>Artwork file fetched from the video site.</summary>
        public string YTArtworkPath { get; set; }

        public int VideoCount { get; set; }

        public int CheckedVideoCount { get; set; }

        /// <summary>The item's <see cref="DliItemInfo"/>.</summary>
        public object UserData { get; set; }

        /// <summary>True for a playlist, which holds sub-items.</summary>
        public bool IsMultiItem
        {
            get { return Kind == ItemKind.Playlist; }
        }

        /// <summary>True while queued, downloading, processing, converting or paused.</summary>
        public bool IsInProgress
        {
            get
            {
                switch (State)
                {
                    case ItemState.Enqueued:
                    case ItemState.Downloading:
                    case ItemState.Processing:
                    case ItemState.Converting:
                    case ItemState.Paused:
                        return true;
                }
                return false;
            }
        }

        /// <summary>True while queued for download or downloading.</summary>
        public bool IsDownloading
        {
            get { return State == ItemState.Enqueued || State == ItemState.Downloading || State == ItemState.Processing; }
        }

        /// <summary>Records the error on the item's info and shows the message as status.</summary>
        public void SetError(uint code, string message)
        {
            DliItemInfo info = UserData as DliItemInfo;
            if (info != null)
            {
                info.LastError = code;
                info.LastErrorMessage = message;
            }
            Status = message;
        }

        /// <summary>Like <see cref="SetError"/>, and unchecks the row so it is not started again.</summary>
        public void SetNonSelectable(uint code, string message)
        {
            SetError(code, message);
            Checked = false;
        }

        /// <summary>Asks the list view to let the user edit the title.</summary>
        public void EditTitle()
        {
            TitleEditRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
