/*
 * Static helpers for download list items (DliItem) and the dialogs around them: they check pasted
 * text as links, turn codes into user messages and item status, weight a multi item's progress by
 * the duration of each checked sub-item, format sizes, pick a file for a preset and open browser
 * pages or Yes/No questions. The static constructor fills three fields once, and CheckUrl reads
 * two of them (the markers through HasTextAfterMarker). GetProgress, UpdateEstimatedSize and
 * SelectFormatByPreset all reach an item's DliItemInfo through TryGetItemInfo, so each does
 * nothing, or returns -1, when UserData holds no such info.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using AlnoZa.Utils;
using AlnoZa.MediaDownloaderEngine;
using AlnoZa.GarreVik;

using FreeAllDownload;

namespace FreeYouTubeToMP3Converter.Helpers
{
	class YoutubeHelper
	{
		/// <summary>
		/// Filled once by the static constructor from a looked-up string.
		/// </summary>
		internal static object defaultText;
		/// <summary>
		/// Typed as object but holds a two-element string array; HasTextAfterMarker casts it back
		/// and reads both slots, so any other value throws there.
		/// </summary>
		internal static object urlMarkers;
		/// <summary>
		/// Prefix list for CheckUrl: text starting with any entry is rejected, so the order of
		/// entries has no effect on the result.
		/// </summary>
		internal static IList<string> supportedHosts;

		/// <summary>
		/// Runs once, before any static member is first used, and loads every string by id from the
		/// same lookup call.
		/// </summary>
		static YoutubeHelper()
		{
			defaultText = Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34564);

			string[] markers = new string[2];
			markers[0] = Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34612); 
			markers[1] = Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34638); 
			urlMarkers = markers;

			List<string> listUrls = new List<string>();

			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34658)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34736)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34796)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34858)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34926)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34984)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35044)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35106)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35178)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35238)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35300)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35376)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35434)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35496)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35556)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35622)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35684)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35742)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35806)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35878)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(35940)); 
			listUrls.Add(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(36002)); 

			supportedHosts = listUrls;
		}

		/// <summary>
		/// Returns true only if more than one character follows a marker, the text starts with no
		/// listed prefix, and at least one of two fixed substrings is absent. A null text throws
		/// NullReferenceException inside HasTextAfterMarker.
		/// </summary>
		internal static bool CheckUrl(object text)
		{
			if (!HasTextAfterMarker(text))
				return false;

			foreach (string url in supportedHosts)
			{
				// An index of 0 means the entry is a prefix of the text; a match anywhere else
				// does not reject it.
				if (((string)text).IndexOf(url) == 0)
				{
					return false;
				}
			}

			// Either substring being absent is enough for true; false comes only when both are
			// present.
			if (((string)text).IndexOf(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(33776)) == -1) 
				return true;

			if (((string)text).IndexOf(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(33792)) == -1) 
				return true;

			return false;
		}

		/// <summary>
		/// Finds the offset just past the first marker, or past the second if the first is absent,
		/// or 0 if neither is found, and requires at least two characters from there. Example:
		/// length 20, first marker at 5 with length 8, so the offset is 13 and 20 - 13 = 7, which
		/// gives true.
		/// </summary>
		internal static bool HasTextAfterMarker(object text)
		{
			string[] markers = (string[])urlMarkers;

			int iFirstIndex = ((string)text).IndexOf(markers[0]);

			// The first marker wins even when the second one occurs earlier in the text.
			if (iFirstIndex > -1)
			{
				iFirstIndex += markers[0].Length;
			}
			else
			{
				iFirstIndex = ((string)text).IndexOf(markers[1]);

				if (iFirstIndex > -1)
					iFirstIndex += markers[1].Length;
				else 
					iFirstIndex = 0;
			}

			// With no marker found, any text of two or more characters passes.
			return ((string)text).Length - iFirstIndex > 1;
		}

		/// <summary>
		/// Returns -1 for single items, inactive items, items without info and items with no
		/// checked sub-items. Otherwise it sums each sub-item's percentage times its share of
		/// SelectedVideosDuration. Example, not in download mode: a 60 s item completed and a 120 s
		/// item at Progress 30, total 180, give 100/3 + 30*2/3 ≈ 53.3.
		/// </summary>
		internal static float GetProgress(object item, bool calculateDownload)
		{
			float fProgress = 0;

			if ( !((DliItem)item).IsMultiItem )
				return -1;

			if ( !IsItemActive(item) )
				return -1;

			DliItemInfo itemInfo;
			if ( !TryGetItemInfo(item, out itemInfo) )
				return -1;

			if ( itemInfo.CheckedSubItems == null )
				return -1;

			foreach( DliItem subitem in itemInfo.CheckedSubItems )
			{
				// This runs before the state test, so a Completed sub-item whose Progress is 0 or
				// less adds nothing.
				if ( subitem.Progress <= 0 )
					continue;

				double nItemDuration;
				try
				{
					// A null or unparsable Duration throws and the sub-item is skipped. Division
					// by a zero total does not throw, because the division is done in floating
					// point.
					nItemDuration = TimeSpan.Parse( subitem.Duration ).TotalSeconds;
					nItemDuration /= itemInfo.SelectedVideosDuration;
				}
				catch ( Exception )
				{
					continue;
				}

				float cntProgress = 0;

				if ( subitem.State == DliItem.ItemState.Completed )
					cntProgress = 100;
				else if ( calculateDownload )
				{
					// In download mode, downloading fills 0–50 and converting fills 50–100 of that
					// sub-item's share.
					cntProgress = 50 * ( ( subitem.State == DliItem.ItemState.Converting ? 1 : 0 ) + subitem.Progress / 100 );
				}
				else
					cntProgress = subitem.Progress;

				fProgress += cntProgress * (float)nItemDuration;
			}

			return fProgress;
		}

		/// <summary>
		/// Returns null when no message matches, so callers must handle null. A code at or above
		/// the network base with no case falls through to the second switch.
		/// </summary>
		internal static string GetErrorMessage(uint errorCode)
		{
			if( errorCode >= DownloadErrorCodes.WinInetErrorCodeBase )
			{
				switch( errorCode )
				{
				case 12002: return Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(33822);
				case 12007: return Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(33870);
				case 12015: return Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(33938);
				case 12029: return Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(33998);
				case 12030: return Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34060);
				}
			}

			switch( errorCode )
			{
			case 1111:
			case 1112:
			case 1113:
				// Joins two resource strings with a looked-up format string.
				return string.Format( Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34188), StringResources.CantDetectVideo, StringResources.SendThisLinkToSupport );

			case 1119:
				return StringResources.URLNotSupported;

			case 1120:
				return (string)AlnoZa.Resources.CommonData.NotEnoughSpace;

			case 1121:
			case 1122:
			case 1700:
			case 1701:
				return StringResources.ChangeOutputFolder;

			case 1901:
				return StringResources.RTMPNotSupported;

			case 5021: return string.Format( Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34206), StringResources.VideoRequiresVerification, StringResources.SignInTouTubeAndPasteLinkAgain );
			case 5024: return string.Format( Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34224), StringResources.TryProxyFromOtherCountries, StringResources.ConfigureProxyServer ); 
			case 5025: return StringResources.PleaseLoginToYouTube;

			case 5127:
				return StringResources.VerificationCodeShallBeEnteredInTheBrowser;
			}

			return null;
		}

		/// <summary>
		/// Resets IsFailedFatally, then maps the code by range; the HTTP range is tested first.
		/// Codes that match no case keep the caller's description. They become fatal only in the
		/// last branch, so for example 1121 is fatal and 5022 is not.
		/// </summary>
		internal static void SetErrorStatus(object item, ulong errorCode, object statusDescr)
		{
			string status = (string)statusDescr;
			((DliItem)item).IsFailedFatally = false;

			if( errorCode >= DownloadErrorCodes.HttpErrorCodeBase && errorCode < DownloadErrorCodes.DvsErrorCodeBase )
			{
				// Only 404 replaces the description in this range.
				if( errorCode == 404 )
					status = Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34242);
			}
			else if( errorCode >= DownloadErrorCodes.WinInetErrorCodeBase )
			{
				switch( errorCode )
				{
				case 12002:
				case 12029:
					status = StringResources.InternetConnectionError;
					break;
				case 12007:
				case 12015:
				case 12030:
					status = StringResources.NetworkConnectionRefused;
					break;
				}
			}
			else
			{
				switch( errorCode )
				{
				case 1120:
					status = (string)AlnoZa.Resources.CommonData.NotEnoughSpace;
					break;
				case 1121:
				case 1700:
				case 1701:
					status = StringResources.CantAccessOutputFolder;
					((DliItem)item).IsFailedFatally = true;
					break;
				case 1901:
					status = StringResources.RTMPNotSupported;
					break;
				case 5021:
				case 5025:
					status = StringResources.YouTubeLoginIsRequired;
					break;
				case 5022:
					status = StringResources.RequesetedVideoNotAvailable;
					break;
				case 5024:
					status = StringResources.VideoNotAvailableInCountry;
					break;
				case 5026:
					status = StringResources.VideoHasBeenRemovedByUser;
					break;
				case 5027:
					status = StringResources.ThisVideoIsPrivate;
					break;
				case 5127:
					status = StringResources.VerificationCodeShallBeEnteredInTheBrowser;
					break;
				case 5128:
					status = StringResources.VideoHasAgeRestrictions;
					break;
				// Codes outside both ranges that have no case here are marked as fatal failures.
				default:
					((DliItem)item).IsFailedFatally = true;
					break;
				}
			}

			((DliItem)item).Status = status;
		}

		/// <summary>
		/// Converts bytes to MB rounded to one decimal and switches to GB at 1024 MB or more; the
		/// GB value is not rounded again. Example: 1,610,612,736 bytes gives 1536 MB, which is 1.5
		/// GB shown with one digit, and 2 GB shows with zero digits.
		/// </summary>
		internal static string FormatSize(ulong size, bool calculateDownload)
		{
			double val = Math.Round( size / (1024.0*1024.0), 1 );
			double valGb = val / 1024;
			bool bGb = valGb >= 1;

			// The digit count (0 or 1) comes from the value shown. The extra prefix is added only
			// when still downloading and size is non-zero.
			string format = string.Format( Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34318), calculateDownload && size > 0 ? Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34360) : "", (bGb ? valGb : val) % 1 == 0 ? 0 : 1 );

			// The value and the unit chosen here match the bGb decision.
			return string.Format( format, bGb ? valGb : val, bGb ? Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34376) : Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34368) );
		}

		/// <summary>
		/// Only multi items that have info are updated. With forFullList set, a zero total leaves
		/// EstimatedSize as it was; the prefix mode is on while checked items are not ready to
		/// download.
		/// </summary>
		internal static void UpdateEstimatedSize(object item, bool forFullList = false)
		{
			DliItemInfo itemInfo;
			if (!TryGetItemInfo(item, out itemInfo))
				return;

			if (!((DliItem)item).IsMultiItem)
				return;

			if (itemInfo.SelectedVideosSize == 0 && forFullList)
				return;

			((DliItem)item).EstimatedSize = FormatSize(itemInfo.SelectedVideosSize, !itemInfo.CheckedItemsReadyToDownload);
		}

		/// <summary>
		/// Appends each word and puts the separator only between words, so three words give word,
		/// sep, word, sep, word, with nothing after the last; the page is then opened with OpenUrl.
		/// </summary>
		internal static void OpenForumSearch(object text)
		{
			string url = string.Concat(DvsUrls.CompanyRootUrl, DvsUrls.ForumsUrlPart, Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34384)); 

			List<string> list = SplitWords(text);
			int count = 0;

			foreach(string word in list)
			{
				url += word;

				if (++count < list.Count)
					url += Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34414);
			}

			OpenUrl(url);
		}

		private static List<string> SplitWords(object text)
		{
			string sSeparator = Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34420); 
			// Each character of the separator string splits on its own, and RemoveEmptyEntries
			// drops the empty pieces left by runs of separators.
			return new List<string>( ((string)text).Split( sSeparator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries ) );
		}

		internal static void OpenUrl(object path)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo( (string)path );

			startInfo.WindowStyle = ProcessWindowStyle.Maximized;
			try
			{
				// Any start failure is swallowed, so a bad path fails with no message.
				Process.Start( startInfo );
			}
			catch
			{
			}
		}

		internal static bool AskQuestion(object owner, object text)
		{
			DialogResult rRes = MessageBoxEx.Show((IWin32Window)owner, (string)text, AlnoZa.Resources.CommonData.Information, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			
			// Only Yes counts; every other result gives false.
			if (rRes != DialogResult.Yes)
				return false;

			return true;
		}

		/// <summary>
		/// False for a null item or when UserData is not a DliItemInfo; an item that is not a
		/// DliItem throws InvalidCastException instead.
		/// </summary>
		internal static bool TryGetItemInfo(object item, out DliItemInfo itemInfo)
		{
			if (item == null)
			{
				itemInfo = null;
				return false;
			}

			itemInfo = ((DliItem)item).UserData as DliItemInfo;

			return itemInfo != null;
		}

		/// <summary>
		/// Only these five states count as active; any other state gives false.
		/// </summary>
		internal static bool IsItemActive(object item)
		{
			if (((DliItem)item).State == DliItem.ItemState.Enqueued)
				return true;

			if (((DliItem)item).State == DliItem.ItemState.Paused)
				return true;

			if (((DliItem)item).State == DliItem.ItemState.Converting)
				return true;

			if (((DliItem)item).State == DliItem.ItemState.Downloading)
				return true;

			if (((DliItem)item).State == DliItem.ItemState.Processing)
				return true;

			return false;
		}

		/// <summary>
		/// Reads seven positional values: url, title, duration, status, an int type, image and
		/// format list. Fewer values, or a non-int in slot 4, throws before the try block. A
		/// failure inside the try returns a null or half-filled item; for example, a null list
		/// leaves SelectedFormat and Image unset.
		/// </summary>
		internal static object CreateItem(params object[] values)
		{
			string url = values[0] as string;
			string title = values[1] as string;
			string duration = values[2] as string;
			string status = values[3] as string;
			int type = (int)values[4];
			System.Drawing.Image image = values[5] as System.Drawing.Image;
			List<string> list = values[6] as List<string>;

			DliItem item = null;

			try
			{
				item = new DliItem(url);
				item.Title = title;
				item.Duration = duration;
				item.Status = status;
				item.SelectedFormat = list.Count > 0 ? list[0] : string.Empty;
				item.Image = image;
			}
			catch
			{
			}

			return item;
		}

		/// <summary>
		/// Multi items recurse into every sub-item. For a single item, an out-of-range presetId
		/// selects the first file. Otherwise the first file is the default, a file in the preset's
		/// format that fits the preset size replaces it, and failing that the file closest in both
		/// dimensions replaces it.
		/// </summary>
		internal static void SelectFormatByPreset(IList<AlnoZa.Presets.Preset> presets, int presetId, object e)
		{
			DliItemInfo itemInfo;
			if (!TryGetItemInfo(e, out itemInfo))
				return;

			if (((DliItem)e).IsMultiItem)
			{
				if (itemInfo.SubItems != null)
				{
					foreach (DliItem item in itemInfo.SubItems)
					{
						SelectFormatByPreset(presets, presetId, item);
					}
				}
			}
			else
			{
				if (presetId < 0 || presetId >= presets.Count)
				{
					if (itemInfo.ItemFiles != null && itemInfo.ItemFiles.Count > 0)
					{
						itemInfo.SelectedItemFileId = itemInfo.ItemFiles[0].Id;
						((DliItem)e).SelectedFormat = itemInfo.GetSelectedFormat().ToString();
					}
					return;
				}

				AlnoZa.Presets.Preset preset = presets[presetId];

				if (itemInfo.ItemFiles == null || itemInfo.ItemFiles.Count == 0)
					return;

				uint nCurVideoWidth = 0;
				uint nCurVideoHeight = 0;
				bool bPerfectFormat = false;
				// The starting deltas come from the first file, which is already selected as the
				// fallback.
				int nCurBestDeltaY = (int)Math.Abs(itemInfo.ItemFiles[0].FrameHeight - preset.VideoHeight);
				int nCurBestDeltaX = (int)Math.Abs(itemInfo.ItemFiles[0].FrameWidth - preset.VideoWidth);
				itemInfo.SelectedItemFileId = itemInfo.ItemFiles[0].Id;

				foreach (AlnoZa.Utils.YoutubeRelatedTypes.VideoFileInfo fileInfo in itemInfo.ItemFiles)
				{
					if (fileInfo.VideoFormat == AlnoZa.Utils.YoutubeRelatedTypes.GetFormatByExt(preset.Extension))
					{
						// Must fit within the preset and be strictly larger than the current pick
						// in both dimensions; a file that is only wider does not replace it.
						if (fileInfo.FrameWidth <= preset.VideoWidth && fileInfo.FrameHeight <= preset.VideoHeight
						    && fileInfo.FrameWidth > nCurVideoWidth && fileInfo.FrameHeight > nCurVideoHeight)
						{
							nCurVideoWidth = fileInfo.FrameWidth;
							nCurVideoHeight = fileInfo.FrameHeight;
							itemInfo.SelectedItemFileId = fileInfo.Id;
							// Once a file in the preset's format is chosen, the nearest-size
							// search in the else branch stops for the rest of the loop.
							bPerfectFormat = true;
						}
					}
					else
					{
						if (!bPerfectFormat)
						{
							int nDeltaY = (int)Math.Abs(fileInfo.FrameHeight - preset.VideoHeight);
							int nDeltaX = (int)Math.Abs(fileInfo.FrameWidth - preset.VideoWidth);

							// Both deltas must shrink strictly; a gain in one dimension alone is
							// ignored.
							if (nDeltaY < nCurBestDeltaY && nDeltaX < nCurBestDeltaX)
							{
								nCurBestDeltaY = nDeltaY;
								nCurBestDeltaX = nDeltaX;
								itemInfo.SelectedItemFileId = fileInfo.Id;
							}
						}
					}

				}

				((DliItem)e).SelectedFormat = itemInfo.GetSelectedFormat().ToString();
				((DliItem)e).EstimatedSize = itemInfo.GetSelectedFormat().GetSizeStr();
			}
		}

		/// <summary>
		/// A linear scan that returns the first match. A null collection gives false, and an
		/// element whose UserData is not a DliItemInfo throws NullReferenceException.
		/// </summary>
		internal static bool FindItemById(ulong id, List<DliItem> itemsCollection, out DliItem item)
		{
			item = null;

			if (itemsCollection == null)
				return false;

			foreach (DliItem it in itemsCollection)
			{
				if ((it.UserData as DliItemInfo).Id == id)
				{
					item = it;
					return true;
				}
					
			}
			return false;
		}

		internal static int GetOrder(aHsKTkETnypXFFTqAH.RjgCn76phR7bHarEWK value)
		{
			int result;
			// Only the default value maps to 2; every other value maps to 0.
			if (value == default(aHsKTkETnypXFFTqAH.RjgCn76phR7bHarEWK))
			{
				result = 2;
			}
			else
			{
				result = 0;
			}
			return result;
		}

		internal static bool IsSupportedLink(object link)
		{
			// Lowercasing makes every substring test below case-insensitive.
			string authorLink = ((string)link).ToLower();

			// Requires one of two substrings, then a third one, and then none of three excluded
			// ones.
			if (!authorLink.Contains(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34452))
				&& !authorLink.Contains(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34480)))
				return false;

			if (!authorLink.Contains(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34502)))
				return false;

			return !authorLink.Contains(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34518))
				&& !authorLink.Contains(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34536))
				&& !authorLink.Contains(Vn2OrMGWGW2Dc0ZLrg.Cg4IN9Q69rommVDl3I.KJOfLk2OhO(34550));
		}

		internal static bool IsUserUrlType(AlnoZa.GarreVik.URLType urlType)
		{
			// Compares the values as ints, so values with no enum name can also match.
			return (int)urlType == -2
				   || (int)urlType == -1
				   || (int)urlType == 0
				   || (int)urlType == 2
				   || (int)urlType == 50
				   || (int)urlType == 8192;
		}
	}
}
