/*
 * Shows the stream-format menu for a row. Without item info, or with a null or empty format list,
 * nothing appears; otherwise the menu is filled from the item's info and opened at the row.
 */
using System.Windows.Forms;

using AlnoZa.Utils;
using AlnoZa.AppFx;

using FreeYouTubeToMP3Converter;



using DownloadTools;
namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ShowStreamMenu(DliItem item)
        {
            DliItemInfo itemInfo;
            if (DownloadHelpers.TryGetInfo(item, out itemInfo))
            {
                if (itemInfo.StreamDefs == null)
                {
                    return;
                }
                if (itemInfo.StreamDefs.Count != 0)
                {
                    BuildFormatMenu(itemInfo);
                    // The menu opens at a point on the item's row rather than at the cursor.
                    contextMenu.Show(downloadView.GetRowSpecialPoint(item));
                }
            }
        }
    }
}
