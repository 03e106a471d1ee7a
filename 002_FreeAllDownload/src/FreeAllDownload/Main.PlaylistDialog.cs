/*
 * Ties the main window to one cached playlist dialog and its actions. CreatePlaylistView builds
 * the dialog on first use and wires its events to the handlers here. PL_Edit shows the dialog and
 * copies results back, and the short handlers forward to retry, cancel, re-detect, settings and
 * tag-editing code. EditTags opens the tag editor only when every chosen item is finished, and
 * saves the edits on a worker thread.
 */
using System;

using System.Windows.Forms;
using System.Collections.Generic;

using AlnoZa.Utils;
using AlnoZa.Controls;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;

using FreeYouTubeToMP3Converter;

using AlnoZa.TroubleShooter;
using AlnoZa.Resources;
using AlnoZa.Presets;
using DownloadTools;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        #region Update task to Playlist from objPlHelper
        
        /// <summary>
        /// Opens the playlist dialog for an item. On OK it copies the selected duration and the
        /// video counts back onto the row. The dialog is disposed on every path except an early
        /// return after OK, where it stays cached.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void PL_Edit(DliItem item)
        {
            // Passes the current output folder, all presets and the selected one; any result other
            // than OK goes straight to disposal.
            if (CreatePlaylistView().ShowDialog(item, GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.OutputFolder.ToString()), presetCollection.Presets, GetSelectedPreset()) == DialogResult.OK)
            {
                DliItemInfo itemInfo;
                if (!DownloadHelpers.TryGetInfo(item, out itemInfo))
                {
                    return;
                }

                // The cast truncates any fractional duration.
                item.Duration = (int)itemInfo.SelectedVideosDuration;
                // Duration is already written at this point; only the counts and the row refresh
                // are skipped.
                if (itemInfo.SubItems == null)
                {
                    return;
                }

                // A null checked list counts as zero checked videos.
                int checkedCount = itemInfo.CheckedSubItems != null ? itemInfo.CheckedSubItems.Count : 0;
                // Example: 20 sub-items with 5 checked give VideoCount 20 and CheckedVideoCount 5.
                item.VideoCount = itemInfo.SubItems.Count;
                item.CheckedVideoCount = checkedCount;
                RefreshItems();
            }

            playlistForm.Dispose();
            // Clearing the field makes the next CreatePlaylistView build and wire a fresh dialog.
            playlistForm = null;
        }

        #endregion

        #region Choise of Video Stream

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IPlaylist CreatePlaylistView()
        {
            // Handlers are attached only at creation, so a reused dialog never gets them twice.
            if (playlistForm == null)
            {
                playlistForm = new PlaylistForm(GetProvider());
                playlistForm.RedownloadActionClick += new VoidStringDelegate(OnRedownloadAction);

                // The accessibility flag is read once per dialog; a changed setting takes effect
                // after the dialog is rebuilt.
                playlistForm.Blind = GetProvider().getBool(SettingKey.NonVisualAccessSupport.ToString());
                playlistForm.Icon = Icon;

                playlistForm.LearnMoreActionClick += new TaskActionClickDelegate(OnLearnMoreClick);
                playlistForm.CancelActionClick += new TaskActionClickDelegate(OnCancelAction);
                playlistForm.showAllFormatsClick += new TaskActionClickDelegate(ReDetectSubItem);
                playlistForm.setDefaultFormatClick += new VoidDelegate(OnSetDefaultFormatClick);
                playlistForm.TagsButtonClick += new TagsClickDelegate(EditTags);                
            }

            return playlistForm;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void EditTags(IList<DliItem> items)
		{
			// One item not in Completed state refuses editing for the whole selection; an empty
			// list passes the check.
			bool bConvDoneForAll = true;
			foreach (DliItem item in items)
			{
				if (item.State != DliItem.ItemState.Completed)
				{
					bConvDoneForAll = false;
					break;
				}
			}

			if (!bConvDoneForAll)
			{
				MessageBox.Show(CommonData.BeAbleSetTagsAfterDownloadComplete, CommonData.Information);
				return;
			}

			TagsFormStateData dataState;
			// dataState comes back from CollectConversionInfos and is handed to the editor as its
			// starting state.
			IList<AlnoZa.Utils.ConversionInfo> convList = CollectConversionInfos(items, out dataState);

			TagsFormStateData editedTagsData;
			// Only a true return applies editedTagsData; otherwise nothing is assigned or saved.
			if (GetTagEditor().ShowModal(this, convList, out editedTagsData, dataState, true))
			{
				AssignConversionInfos(convList, editedTagsData);

				// The clean-up runs on a separate thread so the UI stays responsive. The items
				// list is passed to that thread as its start argument.
				System.Threading.Thread convWorkThread = new System.Threading.Thread(SaveItemsConversionMetadata);
				// The thread is not joined, so EditTags returns while the metadata is still being
				// saved.
				convWorkThread.Start(items);
			}
		}

		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnLearnMoreClick(DliItem item, ulong nDownloadTaskId)
        {
            HandleDownloadError(item);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnCancelAction(DliItem item, ulong nDownloadTaskId)
        {
            // The task id appears only in this log line; ProcessDownloadItem gets just the item.
            if (Log.IsDebugEnabled)
            {
                Log.Debug(String.Format("Button {0} pressed", nDownloadTaskId));
            }

            ProcessDownloadItem(item, false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnRedownloadAction(string url)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Button 'rescan' has been pressed");
            }

            ProcessUrls(url, false, true, false, false, false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnCheckUpdateClick(object sender, EventArgs e)
        {
			updateChecker.checkForUpdate(true, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnSetDefaultFormatClick()
        {
            // The item list is collected again once the settings dialog has closed.
            ShowSettingsDialog();
            CollectItemsForDownload();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ReDetectSubItem(DliItem item, ulong nDownloadTaskId)
        {
            DliItem subItem = null;
            // Only children of a multi-item are searched, matching each child's DliItemInfo Id
            // against the task id; a single item or no match queues nothing.
            if (item.IsMultiItem)
            {
                foreach (DliItem child in (item.UserData as DliItemInfo).SubItems)
                {
                    if ((child.UserData as DliItemInfo).Id == nDownloadTaskId)
                    {
                        subItem = child;
                        break;
                    }
                }
            }

            if (subItem != null)
            {
                EnsureVideoDownloadHelper().AddTask(subItem, VideoDownloadHelper.Mode.ReDetect, 0);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ResetView()
        {
            ClearHistory();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OpenSelectedConversion()
        {
            // Uses the first selected video of the playlist dialog when it is visible, otherwise
            // the first selected row of the main list. Reading Visible creates the dialog if none
            // is cached.
            ConversionItem item = (CreatePlaylistView() as PlaylistForm).Visible ? ((CreatePlaylistView() as PlaylistForm).GetSelectedVideoItems()[0].UserData as DliItemInfo).ConvItem :
                                                                                (downloadView.SelectedItems[0].UserData as DliItemInfo).ConvItem;
            StartTagLookup(item);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ShowPremiumOffer()
        {
            LaunchPremiumMembershipOffer();
        }

#endregion

        /// <summary>
        /// Null until first needed, and null again after PL_Edit disposes the dialog.
        /// </summary>
        IPlaylist playlistForm;

        /// <summary>The premium membership is offered in the store.</summary>
        void LaunchPremiumMembershipOffer()
        {
            OpenStore(this, EventArgs.Empty);
        }
    }
}
