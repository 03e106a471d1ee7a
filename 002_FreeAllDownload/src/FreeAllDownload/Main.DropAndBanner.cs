/*
 * Handles mouse and drag input for the main form and keeps the ad banner sized above the status
 * label. Dropped files go one at a time to ProcessUrl, and dropped text goes to ProcessUrls. While
 * the configuration form is shown, the popular-sites menu is read back into a list for it.
 * UpdateBannerLayout reloads the banner and uses bannerRetryCount to count consecutive show
 * requests, switching to a fallback address after too many. It then gives the download view
 * whatever height the banner leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Presets;
using AlnoZa.RockIdHelper;
using AlnoZa.SlibPinv;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using FreeAllDownload.Properties;
using FreeAllDownload.Resources;
using AlnoZa.AdsHelper;
using AlnoZa.YouTubeResources;
using AlnoZa.AppFxApi;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        #region Main_MouseDown

        private void RestoreWindowOnClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Show makes a hidden form visible again, and setting Normal then undoes
                // minimizing.
                Show();
                WindowState = FormWindowState.Normal;
            }
        }
        #endregion

        #region Popular_list_and_Popular_tags

        private IList<MediaFormatHelper.PopularListItem> GetPopularItems()
        {
            IList<MediaFormatHelper.PopularListItem> popularItems =
                new List<MediaFormatHelper.PopularListItem>();

            // Items keep their menu order; separators and entries with no Tag are skipped.
            foreach (ToolStripItem item in sitesMenu.DropDownItems)
            {
                if (item is ToolStripSeparator || item.Tag == null)
                    continue;

                popularItems.Add(item.Tag as MediaFormatHelper.PopularListItem);
            }

            return popularItems;
        }

        private void RefreshPopularList()
        {
            // The list is rebuilt only while the form is visible.
            if (configurePopularListForm.Visible)
                configurePopularListForm.UpdatePopularList(GetPopularItems());
        }

        #endregion

        #region Drag_n_Drop

        /// <summary>
        /// A file drop takes priority: each path goes through ProcessUrl one by one. Any other drop
        /// is read as text, which may hold several links for ProcessUrls; if no text is present,
        /// null is passed on.
        /// </summary>
        private void HandleDrop(object sender, DragEventArgs e)
        {
            string[] names;

            // FileDrop data is a string array of paths and is null when the drag carries no files,
            // which sends control to the text branch.
            if ((names = (string[]) e.Data.GetData(DataFormats.FileDrop)) != null)
            {
                foreach (string file in names)
                {
                    ProcessUrl(file, true, false);
                }
            }
            else
            {
                ProcessUrls((string) e.Data.GetData(DataFormats.Text), false, false, true, false, false);
            }
        }

        private void OnDragEnterCopy(object sender, DragEventArgs e)
        {
            // Copy is set whatever the data is; left at None, Windows Forms would refuse the drop
            // and never raise DragDrop.
            e.Effect = DragDropEffects.Copy;
        }

        private void OnDragOverCopy(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            HandleDrop(sender, e);
        }

        #endregion

        #region Startup_control

        private void OnStartupMouseMove(object sender, MouseEventArgs e)
        {
            if (startupControl != null && startupControl.Visible)
                startupControl.OnMouseMove();
        }

        #endregion

        #region Ads_support

        private void UpdateBannerLayout(bool bShow = false, bool refresh = false)
        {
            int heightDiff;
            AlnoZa.Utils.AdsHelper.CommonAdsUrl urlArgs;
            string error;
            int result;

            // With no banner, or a hidden one, nothing changes, not even the retry counter.
            if (webBanner == null || !webBanner.Visible)
                return;

            Log.Debug(DebugMessages.StringTable.GetString(26200));

            // The sum is kept so the download view takes back exactly the space the banner gives
            // up: 400 + 90 = 490, and a banner that becomes 60 tall leaves 430.
            heightDiff = downloadView.Height + webBanner.Height;

            // A plain refresh (bShow false) restarts the count, and each show request adds one.
            if (!bShow)
                bannerRetryCount = 0;
            else
                bannerRetryCount += 1;

            error = "";

            // The fourth show in a row (count 4 > 3) uses the fallback address and resets the
            // count to zero.
            if (bShow && bannerRetryCount > 3)
            {
                urlArgs = GetFallbackAdsUrl();
                bannerRetryCount = 0;
                result = webBanner.UpdateBanner(urlArgs, out error, false);
            }
            else
            {
                urlArgs = refresh ? GetRefreshAdsUrl() : GetAdsUrl();

                // A missing address counts as a failure with result -1, so it takes the same
                // logging and retry path as a failed load.
                if (urlArgs == null)
                {
                    result = -1;
                    error = DebugMessages.StringTable.GetString(26242);
                }
                else
                    result = webBanner.UpdateBanner(urlArgs, out error, true);
            }

            if (result != 0)
            {
                Log.Error(DebugMessages.StringTable.GetString(26280) + error);

                // This is one retry with the refresh address; that call has refresh true, so it
                // never retries again. When bShow is true, the retry also adds one to the counter.
                if (!refresh)
                    UpdateBannerLayout(bShow, true);
            }

            // The banner sits directly above the status label; after a retry the outer call
            // repeats this with the heights the retry left.
            webBanner.Location = new Point(0, statusLabel.Top - webBanner.Height);
            downloadView.Height = heightDiff - webBanner.Height;
        }
        
        private void OnBannerRefresh(object sender, EventArgs e)
        {
            UpdateBannerLayout(false, false);
        }

        #endregion Ads_support

        /// <summary>
        /// Passes any event straight to OnExitClick with the same sender and arguments.
        /// </summary>
        private void ForwardEvent(object sender, EventArgs e)
        {
            OnExitClick(sender, e);
        }

        /// <summary>Banner refreshes in a row that gave no banner.</summary>
        int bannerRetryCount;
    }
}
