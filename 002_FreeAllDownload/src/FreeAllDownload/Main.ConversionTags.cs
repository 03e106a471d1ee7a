/*
 * Applies user tag settings to the conversion data attached to download items and keeps that data
 * in step with the download view. Each item in downloadView carries a DliItemInfo in UserData, and
 * a multi-item holds sub-items with their own ConvItem. CollectConversionInfos gathers
 * ConversionInfo objects in view order, AssignTrackNumbers numbers them, and AssignConversionInfos
 * writes a list back onto the selected items in the same order, so the two walks must visit items
 * alike. The rest syncs the startup registry entry, counts items for statistics, creates output
 * folders, reads a cancel flag from the app extender and limits the maximized window size.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using DownloadTools;

namespace FreeAllDownload
{
	public partial class Main : AlnoZa.AppFx.DvsMain
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

		private void ApplyTagSettingsToItems()
		{
			// A multi-item with a non-null SubItems list updates only its sub-items and then skips
			// its own ConvItem. A multi-item whose SubItems is null falls through and updates its
			// own ConvItem.
			foreach (DliItem item in downloadView.Items)
			{
				if (item.IsMultiItem && (item.UserData as DliItemInfo).SubItems != null)
				{
					foreach (DliItem subItem in (item.UserData as DliItemInfo).SubItems)
					{
						if ((subItem.UserData as DliItemInfo).ConvItem == null)
							continue;
						ConversionInfo info = (subItem.UserData as DliItemInfo).ConvItem.Info as ConversionInfo;
						if (info == null)
							continue;
						// Each setting is read again for every sub-item. When UseYTTitle is off
						// the title becomes an empty string rather than staying unchanged.
						info.Title = GetProvider().getBool(Main.SettingKey.UseYTTitle.ToString()) ? subItem.Title : "";
						info.Year = GetProvider().getBool(Defs.PN.WriteCurrentYearToTags.ToString()) ? DateTime.Now.Year.ToString() : "";
						info.AttachPicture = GetProvider().getBool(Defs.PN.AddArtwork.ToString());
					}
					continue;
				}
				if ((item.UserData as DliItemInfo).ConvItem != null)
				{
					ConversionInfo info = (item.UserData as DliItemInfo).ConvItem.Info as ConversionInfo;
					if (info != null)
					{
						info.Title = GetProvider().getBool(Main.SettingKey.UseYTTitle.ToString()) ? item.Title : "";
						info.Year = GetProvider().getBool(Defs.PN.WriteCurrentYearToTags.ToString()) ? DateTime.Now.Year.ToString() : "";
						info.AttachPicture = GetProvider().getBool(Defs.PN.AddArtwork.ToString());
					}
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

		private void AssignTrackNumbers()
		{
			// Copies every view item, not just the selected ones, so all Completed or Ready items
			// in the view are numbered together.
			IList<DliItem> convItems = new List<DliItem>();
			foreach (DliItem item in downloadView.Items)
			{
				convItems.Add(item);
			}

			TagsFormStateData stateData;
			IList<ConversionInfo> infos = CollectConversionInfos(convItems, out stateData);
			int track = 1;
			foreach (ConversionInfo info in infos)
			{
				// With AutoNumberTracks on, three infos get tracks 1, 2 and 3. With it off, track
				// never advances and every info gets 1.
				info.Track = GetProvider().getBool(Defs.PN.AutoNumberTracks.ToString()) ? track++ : 1;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IList<ConversionInfo> CollectConversionInfos(IList<DliItem> convItems, out TagsFormStateData stateData)
		{
			if (Log.IsDebugEnabled) Log.Debug(DebugMessages.StringTable.GetString(20524));
			List<ConversionInfo> infos = new List<ConversionInfo>();

			stateData = null;
			// State data is taken only when exactly one multi-item is passed in. The stored object
			// itself is changed, so the three setting flags land in that item's
			// ConvItem.StateData.
			if (convItems.Count == 1 && convItems[0].IsMultiItem && (convItems[0].UserData as DliItemInfo).ConvItem != null)
			{
				stateData = (convItems[0].UserData as DliItemInfo).ConvItem.StateData;
				stateData.AutoNumberTracks = GetProvider().getBool(Defs.PN.AutoNumberTracks.ToString());
				stateData.UseYear = GetProvider().getBool(Defs.PN.WriteCurrentYearToTags.ToString());
				stateData.UseTitle = GetProvider().getBool(Main.SettingKey.UseYTTitle.ToString());
			}

			foreach (DliItem item in convItems)
			{
				// Only Completed or Ready items contribute. Multi-items add only their
				// CheckedSubItems, and unchecked sub-items are left out of the list.
				if ((item.State == DliItem.ItemState.Completed) || (item.State == DliItem.ItemState.Ready))
				{
					if (item.IsMultiItem)
					{
						foreach (DliItem subItem in (item.UserData as DliItemInfo).CheckedSubItems)
						{
							if ((subItem.UserData as DliItemInfo).ConvItem != null)
							{
								ConversionInfo info = (subItem.UserData as DliItemInfo).ConvItem.Info as ConversionInfo;
								if (info != null)
									infos.Add(info);
							}
						}
					}
					else if ((item.UserData as DliItemInfo).ConvItem != null)
					{
						ConversionInfo info = (item.UserData as DliItemInfo).ConvItem.Info as ConversionInfo;
						if (info != null)
							infos.Add(info);
					}
				}
			}

			return infos;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

		private void AssignConversionInfos(IList<ConversionInfo> infos, TagsFormStateData stateData = null)
		{
			if (Log.IsDebugEnabled) Log.Debug(DebugMessages.StringTable.GetString(20576));
			int infosIdx = 0;

			// Reads infos[0], so an empty list throws ArgumentOutOfRangeException before any item
			// is touched. The first info's AttachPicture becomes the stored artwork setting.
			GetProvider().set(Main.SettingKey.AddArtWork.ToString(), infos[0].AttachPicture);

			// Infos are consumed in order across the selected items. A multi-item hands them to
			// all of its SubItems, not only the checked ones. With two infos and one selected
			// multi-item of three sub-items, the third sub-item keeps its old Info.
			foreach (DliItem item in downloadView.SelectedItems)
			{
				if (item.IsMultiItem)
				{
					foreach (DliItem subItem in (item.UserData as DliItemInfo).SubItems)
					{
						if (infosIdx < infos.Count)
							(subItem.UserData as DliItemInfo).ConvItem.Info = infos[infosIdx++];
					}
					// Each multi-item gets a new TagsFormStateData built from stateData rather
					// than a shared reference.
					if (stateData != null)
						(item.UserData as DliItemInfo).ConvItem.StateData = new TagsFormStateData(stateData);
				}
				else
				{
					if (infosIdx < infos.Count)
					{
						(item.UserData as DliItemInfo).ConvItem.Info = infos[infosIdx++];
					}
				}
			}
		}


		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

		private void ReadCancelState(out bool cancel)
		{
			object cancelResult = null;
			cancel = false;
			// The action runs first in every case. With a DummyExtender, cancel stays false and
			// Get is not called.
			appExtender.DoAction(Defs.ACT.OnMainAction, this, null, null, null);
			if (appExtender is DummyExtender)
			{
				return;
			}
			cancelResult = appExtender.Get(Defs.PN.Cancel);
			// A null result means not cancelled. A non-bool value would throw InvalidCastException
			// on the unboxing cast.
			cancel = cancelResult != null && (bool)cancelResult;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

		private void UpdateAutoStartRegistry()
		{
			// An empty or missing value is treated as no startup entry. The entry is added only
			// when autorun is on and none exists, and deleted only when one exists and autorun is
			// off.
			string exePath = Regedit.ReadString(false, Programs.STARTUP_REG_KEY, appAsmName, "");

			bool autorun = GetProvider().Get(Defs.PN.AutoStart.ToString(), false);
			if (string.IsNullOrEmpty(exePath))
			{
				if (autorun)
				{
					Regedit reg = new Regedit(Programs.STARTUP_REG_KEY);
					reg.Open(true);
					// The value stored is the first command-line argument, which is the path of
					// the running program.
					reg.SetValue(Id, Environment.GetCommandLineArgs()[0]);
				}
			}
			else if (!autorun)
			{
				Regedit reg = new Regedit(Programs.STARTUP_REG_KEY);
				reg.Open(true);
				reg.DeleteValue(Id, false);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

		private DownloadStatistics ComputeDownloadStatistics()
		{
			if (Log.IsDebugEnabled) Log.Debug(DebugMessages.StringTable.GetString(20628));
			int singleItems = 0;
			int selectedSingleItems = 0;
			int multiItems = 0;
			int selectedMultiItems = 0;
			// View items that are also in playlistStore are skipped here. The second loop counts
			// the playlistStore items by kind as the selected ones.
			foreach (DliItem item in downloadView.Items)
			{
				if (playlistStore.Items.Contains(item))
					continue;
				if (item.IsMultiItem)
					multiItems++;
				else
					singleItems++;
			}

			foreach (DliItem checkedItem in playlistStore.Items)
			{
				if (checkedItem.IsMultiItem)
				{
					selectedMultiItems++;
					continue;
				}
				selectedSingleItems++;
			}
			return new DownloadStatistics(singleItems, selectedSingleItems, multiItems, selectedMultiItems);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

		private void PrepareOutputFolder(DliItem item, string appFolderPath)
		{
			if (Log.IsDebugEnabled) Log.Debug(DebugMessages.StringTable.GetString(20678));
			// Only Ready items whose DliItemInfo can be fetched get a folder; other items keep
			// their OutputFolder.
			if (item.State != DliItem.ItemState.Ready)
				return;
			DliItemInfo diItemInfo;
			if (!DownloadHelpers.TryGetInfo(item, out diItemInfo))
				return;

			string playlistFolderName = FileUtils.MakeSafeName(item.Title);
			// The title is made safe for the file system and then stripped of trailing characters
			// from a string-table entry.
			playlistFolderName = (string)TrimEndChars(playlistFolderName, DebugMessages.StringTable.GetString(20730).ToCharArray());

			string outputFolder = appFolderPath;
			// The playlist subfolder is used only for a multi-item with CreateFolderForPlaylist
			// on. Otherwise the item writes straight into appFolderPath. CreateDirectory does
			// nothing if the folder exists.
			if (item.IsMultiItem && GetProvider().getBool(Main.SettingKey.CreateFolderForPlaylist.ToString()))
				outputFolder = System.IO.Path.Combine(appFolderPath, playlistFolderName);

			if (item.IsMultiItem && GetProvider().getBool(Main.SettingKey.CreateFolderForPlaylist.ToString()))
				System.IO.Directory.CreateDirectory(System.IO.Path.Combine(appFolderPath, playlistFolderName));
			else
				System.IO.Directory.CreateDirectory(appFolderPath);

			diItemInfo.OutputFolder = outputFolder;
			if (!item.IsMultiItem)
				return;

			// Sub-items whose info was not detected successfully keep their previous OutputFolder.
			foreach (DliItem subItem in diItemInfo.SubItems)
			{
				DliItemInfo subDliInfo;
				if (DownloadHelpers.TryGetInfo(subItem, out subDliInfo) && subDliInfo.InfoDetectedSuccessfully)
				{
					subDliInfo.OutputFolder = diItemInfo.OutputFolder;
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

		private static void HandleGetMinMaxInfo(nint hwnd, nint lParam)
		{
			// Copies the MINMAXINFO that Windows passes at lParam, changes the copy, and writes it
			// back at the end.
			MINMAXINFO minMaxInfo = (MINMAXINFO)(Marshal.PtrToStructure(lParam, typeof(MINMAXINFO)));
			nint hMonitor = WinApiGraphics.MonitorFromWindow(hwnd, WinApiGraphics.MONITOR_DEFAULTTONEAREST);
			// If no monitor handle is returned, the structure is written back unchanged.
			if (hMonitor != IntPtr.Zero)
			{
				WinApiGraphics.MONITORINFO monInfo = new WinApiGraphics.MONITORINFO();
				WinApiGraphics.GetMonitorInfo(hMonitor, ref monInfo);
				minMaxInfo.ptMaxPosition.X = MaximizedModeLeft;
				minMaxInfo.ptMaxPosition.Y = 0;
				minMaxInfo.ptMaxSize.X = MaximizedModeMaxWidth;
				// Leaves 36 pixels of the height that GetScreenBounds returns uncovered by a
				// maximized window. The maximized width is always MaximizedModeMaxWidth, and the
				// window is placed at MaximizedModeLeft with its top at 0.
				minMaxInfo.ptMaxSize.Y = GetScreenBounds(System.Windows.Forms.Cursor.Position).Height - 36;
				// Minimum and maximum track widths are both MaximizedModeMaxWidth, so the width
				// cannot be resized. The height is limited to between 530 and 1280 pixels.
				minMaxInfo.ptMaxTrackSize = new POINT(MaximizedModeMaxWidth, 1280);
				minMaxInfo.ptMinTrackSize = new POINT(MaximizedModeMaxWidth, 530);
			}
			Marshal.StructureToPtr(minMaxInfo, lParam, true);
		}

		/// <summary>Width of the maximized window; HistoryForm and the layout adjuster read it.</summary>
		internal static int MaximizedModeMaxWidth;
	}
}
