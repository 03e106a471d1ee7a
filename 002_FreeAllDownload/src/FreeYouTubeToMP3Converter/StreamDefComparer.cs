/*
 * Orders stream definitions for sorting, choosing the key from three flags and the stream kind.
 * Two audio streams are compared by size alone; other pairs are compared by format, size or frame
 * dimensions as the flags allow. The result is then negated because the constructor sets
 * Descending, so larger values sort first.
 */
using AlnoZa;
using AlnoZa.Utils;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FreeYouTubeToMP3Converter
{
internal class StreamDefComparer : IComparer<VssHelpers.StreamDef>
{
    /// <summary>
    /// Set only in the constructor; decides whether Compare returns its result or its negation.
    /// </summary>
    private SortOrder sortOrder;
    
    private bool sortBySize;
    
    public bool SortBySize
    {
        get { return sortBySize; }
        set { sortBySize = value; }
    }
    
    private bool sortByResolution;
    
    public bool SortByResolution
    {
        get { return sortByResolution; }
        set { sortByResolution = value; }
    }
    
    private bool sortByFormat;
    
    public bool SortByFormat
    {
        get { return sortByFormat; }
        set { sortByFormat = value; }
    }

    internal StreamDefComparer()
    {
        sortOrder = SortOrder.Descending;
        SortByResolution = true;
    }

    public int Compare(VssHelpers.StreamDef e, VssHelpers.StreamDef m)
    {
        int result = 0;
        // Audio pairs ignore every flag.
        if (e.VideoFormat == m.VideoFormat && e.VideoFormat == dlhpr_extern.WebMediaFormatType.MEDIA_FORMAT_TYPE_AUDIO)
        {
            result = ((e.Size < m.Size) ? (-1) : ((e.Size > m.Size) ? 1 : 0));
        }
        else if (SortByFormat)
        {
            if (e.VideoFormat != m.VideoFormat)
            {
                if (e.VideoFormat > 0 && m.VideoFormat > 0)
                {
                    // Before the sign flip, the higher format value sorts first.
                    result = ((e.VideoFormat > m.VideoFormat) ? (-1) : 1);
                }
                else
                {
                    // If e's format is zero it sorts first before the flip; otherwise e sorts
                    // after m.
                    result = ((e.VideoFormat == 0) ? (-1) : 1);
                }
            }
            else
            {
                if (SortBySize)
                {
                    result = ((e.Size < m.Size) ? (-1) : ((e.Size > m.Size) ? 1 : 0));
                }
                // With both flags set, resolution overwrites the size result instead of breaking
                // ties.
                if (SortByResolution)
                {
                    result = ((e.FrameHeight < m.FrameHeight) ? (-1) : ((e.FrameHeight > m.FrameHeight) ? 1 : 0));
                }
            }
        }
        else
        {
            if (SortByResolution)
            {
                // Width breaks height ties, so 1920x1080 against 1440x1080 gives 1 before the
                // flip.
                result = ((e.FrameHeight < m.FrameHeight) ? (-1) : ((e.FrameHeight > m.FrameHeight) ? 1 : ((e.FrameWidth < m.FrameWidth) ? (-1) : ((e.FrameWidth > m.FrameWidth) ? 1 : 0))));
            }
            if (SortBySize)
            {
                result = ((e.Size < m.Size) ? (-1) : ((e.Size > m.Size) ? 1 : 0));
            }
        }

        if (sortOrder == SortOrder.Ascending)
        {
            return result;
        }
        if (sortOrder == SortOrder.Descending)
        {
            // Heights 720 and 480 give 1, negated to -1, so the 720 stream goes first.
            return -result;
        }
        return 0;
    }
}
}
