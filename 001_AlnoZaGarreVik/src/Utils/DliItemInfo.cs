using System;
using System.Collections.Generic;

namespace AlnoZa.Utils
{
    /// <summary>
    /// What is known about one download list row: detection results (streams, dates, link type),
    /// the chosen stream, output names, errors and timings, and the sub-items of a playlist.
    /// Hangs in <see cref="DliItem.UserData"/>.
    /// </summary>
    public class DliItemInfo
    {
        private List<DliItem> subItems;

        public DliItemInfo()
        {
        }

        /// <summary>Creates the info with its id and sub-item list (null for none).</summary>
        public DliItemInfo(uint id, List<DliItem> subItems)
        {
            Id = id;
            this.subItems = subItems;
        }

        /// <summary>Task id shared with the download and conversion engines.</summary>
        public uint Id { get; set; }

        /// <summary>Id of the playlist a sub-item belongs to.</summary>
        public ulong ParentId { get; set; }

        /// <summary>Task id of the conversion of this item.</summary>
        public ulong ConversionId { get; set; }

        /// <summary>1-based position of a sub-item in its playlist.</summary>
        public int VideoIndex { get; set; }

        /// <summary>Number put into the output file name when names are enumerated.</summary>
        public int IndexToAddToFileName { get; set; }

        public bool BelongsToPlaylist { get; set; }

        public bool FullDownloadMode { get; set; }

        public bool InfoDetectedSuccessfully { get; set; }

        public bool ItemsReadyToDownload { get; set; }

        /// <summary>Link type code reported by the detector (see <c>dlhpr_extern.UrlType</c>).</summary>
        public int UrlType { get; set; }

        public int UrlSubtype { get; set; }

        public string OriginalUrl { get; set; }

        public int OriginalUrlSubtype { get; set; }

        /// <summary>Streams found for the item.</summary>
        public List<VssHelpers.StreamDef> StreamDefs { get; set; }

        /// <summary>Id of the chosen stream in <see cref="StreamDefs"/>.</summary>
        public ulong SelectedItemFileId { get; set; }

        /// <summary>Preset index chosen for the sub-items of a playlist.</summary>
        public int DefaultFormatForPlaylist { get; set; }

        public MediaFormatHelper.SortType LastSortType { get; set; }

        public string OutputFolder { get; set; }

        public string OutputFileNameAfterDownloading { get; set; }

        public string OutputFileNameAfterConversion { get; set; }

        public ConversionItem ConvItem { get; set; }

        public uint LastError { get; set; }

        public string LastErrorMessage { get; set; }

        /// <summary>Subtitle links found for the item.</summary>
        public string[] CcUrls { get; set; }

        public DateTime UploadDate { get; set; }

        /// <summary>Upload date as text given by the site; used instead of <see cref="UploadDate"/> when set.</summary>
        public string UploadDateStr { get; set; }

        public DateTime DownloadDate { get; set; }

        /// <summary>Set for the first item of each day in the history list.</summary>
        public bool DownloadDateShouldBePainted { get; set; }

        public DateTime StartDownloadTime { get; set; }

        public TimeSpan DownloadTime { get; set; }

        /// <summary>Bytes per second.</summary>
        public double DownloadSpeed { get; set; }

        public DateTime StartConversionTime { get; set; }

        public TimeSpan ConversionTime { get; set; }

        /// <summary>Length of the media in seconds.</summary>
        public double TotalDuration { get; set; }

        /// <summary>Size of the downloaded media in bytes.</summary>
        public ulong TotalSize { get; set; }

        /// <summary>Sub-items of a playlist; null until the first is added.</summary>
        public List<DliItem> SubItems
        {
            get { return subItems; }
        }

        /// <summary>The checked sub-items, in sub-item order; null when there are no sub-items.</summary>
        public List<DliItem> CheckedSubItems
        {
            get { return subItems == null ? null : subItems.FindAll(i => i.Checked); }
        }

        /// <summary>Total length in seconds of the checked sub-items.</summary>
        public double SelectedVideosDuration
        {
            get
            {
                double total = 0;
                if (subItems != null)
                {
                    foreach (DliItem item in CheckedSubItems)
                    {
                        total += item.Duration;
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// Bytes to download: the chosen stream (with the best audio stream for a video-only
        /// one), or the sum over the checked sub-items of a playlist.
        /// </summary>
        public ulong SelectedVideosSize
        {
            get
            {
                if (subItems == null)
                {
                    VssHelpers.StreamDef selected = GetSelectedFormat();
                    if (selected == null)
                    {
                        return 0;
                    }
                    VssHelpers.StreamDef audio = GetBestAudioStream();
                    return selected.Size + (selected.VideoFormat == dlhpr_extern.WebMediaFormatType.MEDIA_FORMAT_TYPE_VIDEO_ONLY && audio != null ? audio.Size : 0);
                }
                ulong total = 0;
                foreach (DliItem item in CheckedSubItems)
                {
                    DliItemInfo info = item.UserData as DliItemInfo;
                    if (info != null)
                    {
                        total += info.SelectedVideosSize;
                    }
                }
                return total;
            }
        }

        /// <summary>True when every checked sub-item has its streams detected.</summary>
        public bool CheckedItemsReadyToDownload
        {
            get
            {
                if (subItems == null)
                {
                    return StreamDefs != null && StreamDefs.Count > 0;
                }
                foreach (DliItem item in CheckedSubItems)
                {
                    DliItemInfo info = item.UserData as DliItemInfo;
                    if (info == null || !info.CheckedItemsReadyToDownload)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Adds a sub-item at the end of the playlist.</summary>
        public void AddSubItem(DliItem item)
        {
            if (subItems == null)
            {
                subItems = new List<DliItem>();
            }
            subItems.Add(item);
        }

        /// <summary>The stream whose id is <see cref="SelectedItemFileId"/>, or null.</summary>
        public VssHelpers.StreamDef GetSelectedFormat()
        {
            return StreamDefs == null ? null : StreamDefs.Find(s => s.Id == SelectedItemFileId);
        }

        /// <summary>The largest audio-only stream, or null when there is none.</summary>
        public VssHelpers.StreamDef GetBestAudioStream()
        {
            VssHelpers.StreamDef best = null;
            if (StreamDefs != null)
            {
                foreach (VssHelpers.StreamDef s in StreamDefs)
                {
                    if (s.VideoFormat == dlhpr_extern.WebMediaFormatType.MEDIA_FORMAT_TYPE_AUDIO && (best == null || s.Size > best.Size))
                    {
                        best = s;
                    }
                }
            }
            return best;
        }
    }
}
