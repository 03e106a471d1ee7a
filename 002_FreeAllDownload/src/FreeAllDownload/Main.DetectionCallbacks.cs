/*
 * Handles the callbacks of a video download helper: detection finished, download progress,
 * download speed and playlist completion. Each handler first re-runs itself on the UI thread
 * through Invoke. It then maps the top and sub ids to list items with TryFindSubItem or
 * TryFindTopItem. It updates the DliItem and the DliItemInfo kept in its UserData. Detection
 * results fill in metadata, pick a stream for the active preset and mark items Ready, and they may
 * start downloads, write test logs or exit the app in command-line runs. Progress and speed calls
 * only refresh numbers on items that already exist.
 */
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Presets;
using AlnoZa.Utils;
using static AlnoZa.Utils.VssHelpers;
using DownloadTools;
using StreamSorting;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace FreeAllDownload
{
	public partial class Main : AlnoZa.AppFx.DvsMain
	{
		/// <summary>
		/// Splits the text on the four separator strings from the string table, then trims each
		/// piece and keeps only non-blank ones. It returns false only when the split yields no
		/// pieces. Text made only of whitespace between separators returns true with an empty list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool TryParseUrlList(string text, out IList<string> urls)
		{
			urls = new List<string>();
			string[] lines = text.Split(new string[4]
			{
				DebugMessages.StringTable.Decrypt(10698),
				DebugMessages.StringTable.Decrypt(10722),
				DebugMessages.StringTable.Decrypt(10736),
				DebugMessages.StringTable.Decrypt(10748)
			}, StringSplitOptions.RemoveEmptyEntries);
			if (lines.Length <= 0)
			{
				return false;
			}
			foreach (string line in lines)
			{
				string url = line.Trim();
				if (!string.IsNullOrEmpty(url))
				{
					urls.Add(url);
				}
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleDetectCompleted(ulong topId, ulong subId, object data)
		{
			// Invoke blocks this worker thread until the UI-thread call has finished, so item
			// updates never race with the list view.
			if (InvokeRequired)
			{
				Invoke(new VideoDownloadHelper.OnDetectCompletedEventHandler(HandleDetectCompleted), new object[3] { topId, subId, data });
				return;
			}
			DliItem detected = (DliItem)data;
			DliItem item;
			DliItem subItem;
			// Ids that no longer map to a listed item are dropped, as is a null payload.
			if (!TryFindSubItem(topId, subId, out item, out subItem) || data == null)
			{
				return;
			}
			WriteExtraDebugLogDBG(DebugMessages.StringTable.Decrypt(10754), item);
			DliItemInfo info = item.UserData as DliItemInfo;
			// Playlist entry: the sub item takes the detected metadata and uses the playlist's
			// default format rather than the global quality setting.
			if (item.IsMultiItem && subItem != null)
			{
				subItem.Duration = detected.Duration;
				if (subItem.Thumbnail == null && detected.Thumbnail != null)
				{
					subItem.Thumbnail = detected.Thumbnail;
				}
				if (!string.IsNullOrEmpty(detected.ThumbnailUrl))
				{
					subItem.ThumbnailUrl = detected.ThumbnailUrl;
					UpdateThumbnail(subItem);
				}
				subItem.Title = detected.Title;
				subItem.User = detected.User;
				subItem.State = DliItem.ItemState.Ready;
				DownloadHelpers.SelectStreamForPreset(presetCollection.Presets, info.DefaultFormatForPlaylist, subItem, GetProvider().getBool(SettingKey.PreferMP4.ToString()));
				item.Duration = (int)info.SelectedVideosDuration;
				if (!CommandLineHelper.AutoDownload)
				{
					WriteTestLog(subItem, TestResult.DetectionSuccess, false);
				}
				// Only detection of the last sub item in SubItems marks the whole playlist ready
				// to download.
				if (info.SubItems.IndexOf(subItem) == info.SubItems.Count - 1)
				{
					info.ItemsReadyToDownload = true;
				}
				DownloadHelpers.UpdateEstimatedSize(item, true);
			}
			else if (!item.IsMultiItem)
			{
				item.Duration = detected.Duration;
				item.ThumbnailUrl = detected.ThumbnailUrl;
				if (item.Thumbnail == null && detected.Thumbnail != null)
				{
					item.Thumbnail = detected.Thumbnail;
				}
				item.Title = detected.Title;
				item.User = detected.User;
				if (!string.IsNullOrEmpty(detected.YTArtworkPath))
				{
					item.YTArtworkPath = detected.YTArtworkPath;
				}
				info.InfoDetectedSuccessfully = true;
				DownloadHelpers.SelectStreamForPreset(presetCollection.Presets, GetProvider().getInt(Defs.PN.DesiredVideoQuality.ToString()), item, GetProvider().getBool(SettingKey.PreferMP4.ToString()));
				// Needs detected.UserData to be a DliItemInfo; its stream list becomes this item's
				// list, ordered by streamDefComparer.
				info.StreamDefs = (detected.UserData as DliItemInfo).StreamDefs;
				info.StreamDefs.Sort(streamDefComparer);
				info.OutputFolder = GetProvider().getString(Defs.PN.OutputFolder.ToString());
				item.State = DliItem.ItemState.Ready;
				RefreshItems();
				UpdateControlStates();
				getBannerParamsAndShowBannerInThread(3000);
				bool hasCommandLineUrls = !string.IsNullOrEmpty(CommandLineHelper.Urls) || !string.IsNullOrEmpty(CommandLineHelper.UrlsFilePath);
				// Download starts by itself if the AutoDownload setting is on, if command-line
				// URLs or a URL file came with the AutoDownload flag, or if autoDownloadEnabled is
				// set.
				if (GetProvider().getBool(SettingKey.AutoDownload.ToString()) || (hasCommandLineUrls && CommandLineHelper.AutoDownload) || autoDownloadEnabled)
				{
					AssignFileNameIndex(item);
					StartDownload(item);
				}
			}
			// Writes the test result once per entry, on each single item and only on the last sub
			// item of a playlist.
			if (!CommandLineHelper.AutoDownload && (!item.IsMultiItem || info.SubItems.IndexOf(subItem) == info.SubItems.Count - 1))
			{
				TestResult result = item.IsMultiItem ? TestResult.PlaylistDetectionSuccess : TestResult.DetectionSuccess;
				// The logged success flag shows whether removing the item threw.
				if (CommandLineHelper.RemoveUrlAfterProcessing)
				{
					try
					{
						RemoveItems(new List<DliItem>
						{
							item
						});
						WriteTestLog(item, result, true);
					}
					catch (Exception)
					{
						WriteTestLog(item, result, false);
					}
				}
				else
				{
					WriteTestLog(item, result, true);
				}
				// In command-line runs with the Exit flag, the app closes once nothing is pending.
				if (!HasPendingItems() && CommandLineHelper.Exit)
				{
					Application.Exit();
				}
			}
			// Statistics count only single items that are not in pendingItems.
			if (CollectStatistics && !pendingItems.Contains(item) && !item.IsMultiItem)
			{
				if (CollectStatisticsExtMethod)
				{
					ReportMediaItemAddedWithName(info.UrlType, info.OriginalUrl);
				}
				else
				{
					ReportMediaItemAdded(info.UrlType);
				}
			}
			if (!(appExtender is DummyExtender))
			{
				// Tells the extender the new estimated total size, unless it is the dummy one.
				appExtender.DoAction(Defs.ACT.UpdateSize, this, EstimateTotalSize(), null, null);
			}
		}

		/// <summary>
		/// Progress arrives either as DownloadProgressData, whose speed is divided by 1024 here
		/// (2048 gives 2.0), or as a boxed double with no speed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleProgress(ulong topId, ulong subId, object data)
		{
			if (InvokeRequired)
			{
				Invoke(new VideoDownloadHelper.OnProgressEventHandler(HandleProgress), new object[3] { topId, subId, data });
				return;
			}
			double progress = 0.0;
			double speed = 0.0;
			if (data is DownloadProgressData)
			{
				progress = (data as DownloadProgressData).dProgress;
				speed = (data as DownloadProgressData).dSpeed / 1024.0;
			}
			else
			{
				progress = (double)data;
			}
			// Only values in (0, 100] go through; 0 and 100.5 are ignored.
			if (progress <= 0.0 || progress > 100.0)
			{
				return;
			}
			// A disposed button means the form is closing, so no controls are touched.
			if (downloadButton.IsDisposed)
			{
				return;
			}
			DliItem item;
			DliItem subItem;
			if (!TryFindSubItem(topId, subId, out item, out subItem))
			{
				return;
			}
			// A paused item keeps its state and progress even while late progress calls arrive.
			if (item.IsMultiItem && subItem != null)
			{
				if (subItem.State != DliItem.ItemState.Paused)
				{
					subItem.State = DliItem.ItemState.Downloading;
					subItem.Progress = (float)progress;
					if (speed > 0.0)
					{
						(subItem.UserData as DliItemInfo).DownloadSpeed = speed;
					}
					// Playlist progress is rebuilt from all sub items by ConvertToFloat, which
					// also takes the ConversionNeeded setting, and is shown in the status text.
					float totalProgress = ConvertToFloat(item, GetProvider().getBool(SettingKey.ConversionNeeded.ToString()));
					item.Progress = totalProgress;
					item.Status = string.Format(DebugMessages.StringTable.Decrypt(10790), totalProgress);
					item.State = DliItem.ItemState.Processing;
				}
			}
			else if (!item.IsMultiItem && item.State != DliItem.ItemState.Paused)
			{
				item.State = DliItem.ItemState.Downloading;
				item.Progress = (float)progress;
				if (speed > 0.0)
				{
					(item.UserData as DliItemInfo).DownloadSpeed = speed;
				}
			}
			RefreshTotalProgress(false);
		}

		/// <summary>
		/// Stores the reported speed as given on the sub item for playlists, or on the item itself
		/// otherwise.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleDownloadSpeed(ulong topId, ulong subId, double speed)
		{
			if (InvokeRequired)
			{
				Invoke(new VideoDownloadHelper.OnCalcDownloadSpeedEventHandler(HandleDownloadSpeed), new object[3] { topId, subId, speed });
				return;
			}
			DliItem item;
			DliItem subItem;
			if (!TryFindSubItem(topId, subId, out item, out subItem))
			{
				return;
			}
			if (item.IsMultiItem && subItem != null)
			{
				DliItemInfo subInfo = subItem.UserData as DliItemInfo;
				subInfo.DownloadSpeed = speed;
			}
			else if (!item.IsMultiItem)
			{
				DliItemInfo info = item.UserData as DliItemInfo;
				info.DownloadSpeed = speed;
			}
		}

		/// <summary>
		/// Off the UI thread, the id goes to ProcessPlaylistItem through Invoke and this method
		/// returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RaisePlaylistCompleted(ulong topId)
		{
			if (InvokeRequired)
			{
				Invoke(new VideoDownloadHelper.OnPlaylistCompletedEventHandler(ProcessPlaylistItem), new object[1] { topId });
				return;
			}
			DliItem item;
			// Only playlist items are handled; unknown ids and single items are ignored.
			if (!TryFindTopItem(topId, out item) || !item.IsMultiItem)
			{
				return;
			}
			DliItemInfo info = item.UserData as DliItemInfo;
			// Marks the playlist ready and recomputes its duration and estimated size from the
			// selected videos.
			item.Duration = (int)info.SelectedVideosDuration;
			info.ItemsReadyToDownload = true;
			DownloadHelpers.UpdateEstimatedSize(item, true);
			if (CollectStatistics && !pendingItems.Contains(item) && !item.IsMultiItem)
			{
				if (CollectStatisticsExtMethod)
				{
					ReportMediaItemAddedWithName(info.UrlType, info.OriginalUrl);
				}
				else
				{
					ReportMediaItemAdded(info.UrlType);
				}
			}
		}

		/// <summary>Items whose detection was started by the user and not yet reported.</summary>
		readonly List<DliItem> pendingItems = new List<DliItem>();
		/// <summary>
		/// Sorts each detected item's StreamDefs before they are stored.
		/// </summary>
		readonly StreamDefComparer streamDefComparer = new StreamDefComparer();

		/// <summary>Loads the playlist entry's thumbnail on a worker thread and shows it when it is there.</summary>
		void UpdateThumbnail(DliItem item)
		{
			System.Threading.ThreadPool.QueueUserWorkItem(delegate
			{
				DownloadHelpers.LoadThumbnail(item);
				// BeginInvoke needs a window handle, so the refresh is skipped while the form has
				// none.
				if (item.Thumbnail != null && IsHandleCreated)
					BeginInvoke(new MethodInvoker(delegate { downloadView.Refresh(true); }));
			});
		}
	}
}
