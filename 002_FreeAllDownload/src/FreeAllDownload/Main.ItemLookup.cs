/*
 * Part of the main form that asks the user for proxy credentials on the UI thread, looks up rows
 * in downloadView by id or conversion id, and estimates total duration and output size. Each row's
 * UserData is read as a DliItemInfo, which holds the ids, checked sub-items and selected-video
 * duration these methods use. EstimateTotalSize sums the durations from GetActiveItems and passes
 * them, with the selected preset's bitrates, to GetEstimatedSize. GetSelectedDuration instead sums
 * rows that are checked or being processed, counting only the selected videos of multi-item rows.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

using AlnoZa.AdsHelper;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Controls;
using AlnoZa.RockIdHelper;
using AlnoZa.Presets;
using AlnoZa.SubscriptionMgr2;
using AlnoZa.TroubleShooter;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.Resources;
using AlnoZa.YouTubeResources;
using TagAdapter;
using DownloadTools;

using Button = System.Windows.Forms.Button;
using ListViewItem = System.Windows.Forms.ListViewItem;
using ComboBox = System.Windows.Forms.ComboBox;
using ToolTip = System.Windows.Forms.ToolTip;
using SubscriptionData = System.String;

#endregion

namespace FreeAllDownload
{
    #region FreeYouTubeToMP3Converter Main class

    public partial class Main : DvsMain
    {
        #region AskAboutProxyLogin

        #region AskAboutProxyLogin()

        [MethodImpl( MethodImplOptions.NoInlining )]
        protected override bool AskAboutProxyLogin(ref bool bRememberPasswd, ref string userName, ref string passwd,
                                                   string proxyServer)
        {
            bool res;
            // The ref arguments are packed into an array so the values written by the marshalled
            // call can be read back after Invoke returns.
            object[] prms = new object[] { bRememberPasswd, userName, passwd, proxyServer };

            Log.Debug( DebugMessages.StringTable.GetString( 9080 ) );
            if ( InvokeRequired )
            {
                // Re-enters this same method on the thread that owns the form, where
                // InvokeRequired is false and the dialog branch runs; the updated ref values are
                // then copied back from the array.
                res = (bool)Invoke( new AskAboutProxyLoginDelegate( AskAboutProxyLogin ), prms );
                bRememberPasswd = (bool)prms[0];
                userName = prms[1] as string;
                passwd = prms[2] as string;
            }
            else
            {
                AuthenticationForm af = new AuthenticationForm( this );
                // Any dialog result other than Cancel counts as accepted, so the method returns
                // true.
                res = ( af.ShowAuthenticationForm( ref userName, ref passwd, proxyServer, ref bRememberPasswd ) !=
                        DialogResult.Cancel );
            }
            Log.Debug( DebugMessages.StringTable.GetString( 9128 ) );
            return res;
        }

        #endregion

        #endregion

        #region Methods

        #region Private methods

        #region TryFindItemById()

        [MethodImpl( MethodImplOptions.NoInlining )]
        private bool TryFindItemById( ulong id, out DliItem item )
        {
            if ( Log.IsDebugEnabled )
                Log.Debug( DebugMessages.StringTable.GetString( 9176 ) );

            item = null;
            bool bRes = false;

            // Only top-level rows are scanned and the first matching Id wins; sub-items of
            // multi-item rows are not searched. Each row is expected to carry a DliItemInfo in
            // UserData.
            foreach ( DliItem cur in downloadView.Items )
            {
                if ( ( cur.UserData as DliItemInfo ).Id == id )
                {
                    item = cur;
                    bRes = true;
                    break;
                }
            }
            return bRes;
        }

        #endregion

        #region TryFindTopItem()

        [MethodImpl( MethodImplOptions.NoInlining )]
        private bool TryFindTopItem( ulong id, out DliItem item )
        {
            // Same lookup as TryFindItemById without the debug log; it returns as soon as the
            // first top-level row with a matching Id is found.
            item = null;
            foreach ( DliItem cur in downloadView.Items )
            {
                if ( ( cur.UserData as DliItemInfo ).Id == id )
                {
                    item = cur;
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region TryFindConversionItem()

        [MethodImpl( MethodImplOptions.NoInlining )]
        private bool TryFindConversionItem( ulong conversionId, out DliItem parentItem, out DliItem item )
        {
            DliItemInfo info;

            parentItem = null;
            item = null;
            foreach ( DliItem current in downloadView.Items )
            {
                info = current.UserData as DliItemInfo;
                // Rows without a DliItemInfo are skipped.
                if ( null != info )
                {
                    // A multi-item row with no SubItems list falls through to the else branch and
                    // is matched on its own ConversionId.
                    if ( current.IsMultiItem && null != info.SubItems )
                    {
                        foreach ( DliItem sub in info.SubItems )
                        {
                            DliItemInfo subInfo = sub.UserData as DliItemInfo;
                            if ( subInfo.ConversionId == conversionId )
                            {
                                item = sub;
                                parentItem = current;
                                break;
                            }
                        }
                    }
                    else if ( info.ConversionId == conversionId )
                    {
                        // For a single row, parentItem is set and item stays null, so callers must
                        // check item before using it.
                        parentItem = current;
                        break;
                    }
                }
            }
            // Success depends only on a parent being found.
            return (null != parentItem);
        }

        #endregion

        #region TryFindSubItem()

        [MethodImpl( MethodImplOptions.NoInlining )]
        private bool TryFindSubItem( ulong conversionId, ulong itemId, out DliItem parentItem, out DliItem item )
        {
            parentItem = null;
            item = null;
            foreach ( DliItem cur in downloadView.Items )
            {
                DliItemInfo info = cur.UserData as DliItemInfo;
                // The parent row is matched on its Id against conversionId, not on its
                // ConversionId.
                if ( info.Id == conversionId )
                {
                    parentItem = cur;
                    // With itemId 0 or a non-multi parent no sub-item search happens; for example
                    // (5, 0) returns true with the row whose Id is 5 and item null.
                    if ( parentItem.IsMultiItem && itemId > 0 )
                    {
                        foreach ( DliItem sub in ( parentItem.UserData as DliItemInfo ).SubItems )
                        {
                            DliItemInfo sinfo = sub.UserData as DliItemInfo;
                            if ( sinfo.Id == itemId )
                            {
                                item = sub;
                                break;
                            }
                        }
                    }
                    // Returns true once the parent is found, even if no sub-item matched.
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region GetActiveItems()

        [MethodImpl( MethodImplOptions.NoInlining )]
        private IList<DliItem> GetActiveItems()
        {
            IList<DliItem> result = new List<DliItem>();

            foreach ( DliItem item in downloadView.Items )
            {
                // Every state except Failed, Cancelled and Opening counts as active, and a new
                // list is built on each call.
                if ( item.State != DliItem.ItemState.Failed &&
                     item.State != DliItem.ItemState.Cancelled &&
                     item.State != DliItem.ItemState.Opening )
                {
                    result.Add( item );
                }
            }
            return result;
        }

        #endregion

        #region EstimateTotalSize()

        [MethodImpl( MethodImplOptions.NoInlining )]
        private float EstimateTotalSize()
        {
            float result;

            // Without a selected preset there are no bitrates to use, so the estimate is 0.
            if ( null == GetSelectedPreset() )
            {
                result = 0;
            }
            else
            {
                double totalDuration;
                double estimatedSize = 0;

                {
                    totalDuration = 0;
                    foreach ( DliItem item in GetActiveItems() )
                        totalDuration += item.Duration;
                }

                // GetSelectedPreset is called again here; the null check above only covered the
                // first call.
                int audioBitrate = GetSelectedPreset().AudioBitrate;
                int videoBitrate = GetSelectedPreset().VideoBitrate;

                estimatedSize = GetEstimatedSize( totalDuration, audioBitrate, videoBitrate );

                // The byte-based estimate is divided by 1024 to move up one unit.
                result = (float)( estimatedSize / ( 1024.0 ) );
            }
            return result;
        }
        #endregion

        #region GetEstimatedSize()

        [MethodImpl( MethodImplOptions.NoInlining )]
        public static double GetEstimatedSize( double commonDuration, int audioBitrate, int videoBitrate )
        {
            // Each bitrate is divided by 8 to turn bits into bytes, and 1 is added per stream for
            // every unit of duration, even when a bitrate is 0. Example: duration 60, audio 128,
            // video 0 gives 60 * (16 + 1 + 0 + 1) = 1080, which EstimateTotalSize turns into about
            // 1.05.
            return
                ( commonDuration * ( audioBitrate / 8.0 + 1 + videoBitrate / 8.0 + 1 ) );
        }

        #endregion

        #region LogItemDebugInfo()

        [MethodImpl( MethodImplOptions.NoInlining )]
        private void LogItemDebugInfo( string where, DliItem item )
        {
            StringBuilder sb;

            sb = null;
            // The message is built only when debug logging is on, so nothing is allocated
            // otherwise.
            if ( Log.IsDebugEnabled )
            {
                sb = new StringBuilder();
                sb.AppendFormat( DebugMessages.StringTable.GetString( 9214 ), where );
                if ( null == item )
                {
                    // A null item gets its own message instead of an Id, which avoids reading
                    // UserData from a null item.
                    sb.AppendFormat( DebugMessages.StringTable.GetString( 9252 ) );
                }
                else
                {
                    sb.AppendFormat( DebugMessages.StringTable.GetString( 9274 ), ( item.UserData as DliItemInfo ).Id );
                }
                Log.Debug( sb.ToString() );
                // The builder's buffer is cleared and released once the line has been logged.
                sb.Length = 0;
                sb.Capacity = 0;
                sb = null;
            }
        }

        #endregion

        #region LogCurrentPreset()

        [MethodImpl( MethodImplOptions.NoInlining )]
        private void LogCurrentPreset()
        {
            Preset preset;

            if ( Log.IsDebugEnabled )
            {
                preset = GetSelectedPreset();
                // Nothing is logged when no preset is selected.
                if ( null != preset )
                {
                    Log.Debug( DebugMessages.StringTable.GetString( 9304 ) + preset.AsString() );
                }
            }
        }

        #endregion

        #region CanStartItem()

        [MethodImpl( MethodImplOptions.NoInlining )]
        private bool CanStartItem( DliItem item, bool showMessage )
        {
            DliItemInfo info;
            DliItem.ItemState state = item.State;

            // Only Ready, Paused and PreReady items can be started; any other state returns false
            // at once.
            if( DliItem.ItemState.Ready != state
                 && DliItem.ItemState.Paused != state
                 && DliItem.ItemState.PreReady != state )
            {
                return false;
            }

            // The item must also yield a DliItemInfo through DownloadHelpers.TryGetInfo.
            if( false == DownloadHelpers.TryGetInfo( item, out info ) )
            {
                return false;
            }

            // A single item needs no further checks.
            if( false == item.IsMultiItem )
            {
                return true;
            }

            // A multi-item with no checked sub-items has nothing to download, so it is refused,
            // with an information box only when showMessage is true.
            if( 0 == info.CheckedSubItems.Count )
            {
                if( showMessage )
                {
                    // The string-table format is filled with the product version and a newline.
                    MessageBoxEx.Show( this,
                        String.Format( DebugMessages.StringTable.GetString( 9324 ),
                                    Application.ProductVersion,
                                    Environment.NewLine ),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information );
                }
                return false;
            }

            return true;
        }

        #endregion

        #region GetSelectedDuration()

        [MethodImpl( MethodImplOptions.NoInlining )]
        private double GetSelectedDuration()
        {
            DliItemInfo info;

            double totalDuration = 0;
            foreach ( DliItem item in downloadView.Items )
            {
                // An item counts if its checkbox is checked or it is contained in processingItems.
                if ( false == item.CheckBoxChecked && false == processingItems.Contains( item ) )
                    continue;

                info = item.UserData as DliItemInfo;
                // Multi-item rows add only the duration of their selected videos rather than the
                // row's own Duration.
                if ( item.IsMultiItem )
                {
                    totalDuration += info.SelectedVideosDuration;
                }
                else
                {
                    totalDuration += item.Duration;
                }
            }
            return totalDuration;
        }

        #endregion

        #endregion

        #endregion
    }

    #endregion
}
