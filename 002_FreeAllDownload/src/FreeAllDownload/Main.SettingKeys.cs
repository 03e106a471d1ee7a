/*
 * Declares part of the main form: delegate signatures, the SettingKey list of option names, and
 * three nested helpers. DpiLayoutAdjuster moves two of the form's controls on high-DPI screens and
 * returns size values chosen by index. DynUpdateNotifier and ExitPromptHandler show message boxes
 * owned by the main form. ExitPromptHandler reaches that form through its notifier, so the
 * notifier and its mainForm must be set before Run is called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Utils;



namespace FreeAllDownload {
	public partial class Main: DvsMain {

		private delegate void PlainCallback ();
		private delegate void LookupTagsCallback (TagsInfo tagsInfo, int errId, AlnoZa.RockIdHelper.DictHelper dict, bool silence);

		private delegate void DliErrorHandler (DliItem it, string sError);

		/// <summary>
		/// Members take implicit values from 0 in declaration order, so inserting or reordering a
		/// member changes the number of every member after it.
		/// </summary>
		public enum SettingKey {
			AddArtWork
			,AddToFFCtxMenu
			,AddToIECtxMenu
			,AskAboutItunesUnsupportedFiles
			,AskToPasteAddedUrls
			,AskToPastePlaylist
			,AudioOnlyOptimizedDetection
			,AutoDownload
			,AutoPasteUrl
			,AutoRedownloadFailedVideos
			,ConversionNeeded
			,ConversionTaskCount
			,ClearHistoryIndex
			,CreateFolderForPlaylist
			,ConversionAfterDownload
			,ConversionPriority
			,DateFormat
			,DontShow3rdPartyWarning
			,DownloadSubtitles
			,EnableAcceleratedDownload
			,EnableExtraDebugLogs
			,EnableTestLogs
			,EnumerateOutputFileNames
			,FIFOProcessing
			,FullDetection
			,HistoryFormHeight
			,HistoryFormLocation
			,IncludeAuthorName
			,IncludeResolutionStandard
			,MaxVideoCountForPlaylist
			,MinimizeToSystemTray
			,MoreYTPrograms
			,NameFormatOrder
			,NeedAccount
			,NicoVideoLogin
			,NicoVideoPasswd
			,NonVisualAccessSupport
			,NotifyAboutRunningAvg
			,NumberOfConnections
			,NumberOfConnectionsThroughProxy
			,OverrideExistingFiles
			,ParseDMPlaylists
			,PasteAddedUrls
			,PasteVideoAsPlaylist
			,PreferMP4
			,Reserved
			,ReverseEnumeration
			,ReplaceUmlauts
			,SaveDownloadList
			,SaveHistory
			,SaveCover
			,SeparateEnumeration
			,Show3DFormats
			,ShowPopularMenu
			,SkipDownloading
			,SlotsForContentDownload
			,SlotsForConversion
			,SlotsForInfoDownload
			,SimplifiedPlaylist
			,StartViewMode
			,LastClearHistoryTme
			,LimitDownloadTo3threads
			,LimitTitleSize
			,MaxTitleLength
			,UseYTTitle
			,CollectStatistics
			,CollectStatisticsExtMethod
			,DownloadMaxSpeed
		};

		private partial class DpiLayoutAdjuster: LayoutAdjusterBase {

			public override void AdjustOnDpiChange (string sProgId) {
				// Only a horizontal DPI above 96 goes on; at exactly 96 or below nothing is moved.
				if (!(((LocalizableForm) owner).dpiX > 96f))
					return;

				// Only these two program IDs get the shift: the preset combo box goes 1 pixel
				// above its upper origin and the paste button 1 pixel below its lower origin.
				if (Programs.GetProgramID (sProgId) != Programs.ID.FreeYouTubeToMP3Converter
					&& Programs.GetProgramID (sProgId) != Programs.ID.FreeYouTubeToDVDConverter)
					return;

				((Main) owner).presetComboBox.Location = new Point (upperOriginLocation.X, upperOriginLocation.Y - 1);
				((Main) owner).pasteButton.Location = new Point (lowerOriginLocation.X, lowerOriginLocation.Y + 1);
			}

			/// <summary>
			/// Index 0 and 1 read the designed size, 2 yields a stored height; any other index returns
			/// -1.
			/// </summary>
			public override object Get (int n) {
				switch (n) {
					case 0:
						return designedSize [0];
					case 1:
						// IsThemeActive returning 0 means no visual theme, and the height is then
						// cut by 8. For example, a designed height of 120 gives 112. The cast
						// needs designedSize[1] to hold a boxed int.
						if (NativeMethods.IsThemeActive () != 0)
							return designedSize [1];
						return (int) designedSize [1] - 8;
					case 2:
						// The first call caches the owner's current height under
						// MaximizedModeMaxWidth's text. Later calls return that cached value even
						// if the form has since been resized, minus 8 when no theme is active.
						if (!initialHeights.ContainsKey (Main.MaximizedModeMaxWidth.ToString ()))
							initialHeights [Main.MaximizedModeMaxWidth.ToString ()] = ((Control) owner).Height;

						return initialHeights [Main.MaximizedModeMaxWidth.ToString ()] - (NativeMethods.IsThemeActive () != 0 ? 0 : 8);
					default:
						return -1;
				}
			}
		}

		private sealed class DynUpdateNotifier {
			public Boolean silent;
			public Main mainForm;

			public void ShowDynUpdateMessage () {
				// Nothing is shown while the download view is empty or when silent is set.
				if (this.mainForm.downloadView.Items.Count <= 0 || silent)
					return;

				MessageBox.Show (this.mainForm, AlnoZa.YouTubeResources.Strings.DynUpdateApplied, DebugMessages.StringTable.GetString (75808));
			}
		}

		private delegate void ParameterlessAction ();

		private sealed class ExitPromptHandler {
			public DynUpdateNotifier notifier;
			public int retCode;

			public void Run () {
				// A retCode of 2 skips the message. Any other value shows it, and the application
				// exits in both cases.
				if (2 != retCode) {
					string txt = DebugMessages.StringTable.GetString (75842);
					string cap = DebugMessages.StringTable.GetString (75964);
					MessageBox.Show (notifier.mainForm, txt, cap);
				}

				Application.Exit ();
			}
		}

		private delegate void AdShowHandler (AlnoZa.Utils.AdsHelper.CommonAdsUrl lnk, int delayInMs);

		private delegate void NoArgCallback ();

		private delegate AlnoZa.SubscriptionMgr2.ActivationResult ActivationHandler (AlnoZa.SubscriptionMgr2.ActivationData data);
	}
}
