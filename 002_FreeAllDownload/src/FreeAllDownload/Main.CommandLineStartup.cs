/*
 * Runs the main window's startup. ProcessCommandLine keeps paste and download disabled while saved
 * lists and the command-line presets, output folder and URLs are applied, then restores settings
 * and re-enables them. CheckForUpdates takes its flag as an object, parses a version answer,
 * records a changed update tag in the registry, compares versions and may download and move a new
 * executable, posting UI work through Invoke or BeginInvoke. SelectPreset and GetPresetsInCategory
 * turn a flat preset index into a category and an index within it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Net;
using System.IO;
using System.Threading;
using AlnoZa.Utils;
using AlnoZa.Presets;
using AlnoZa.AppFxApi;
using AlnoZa.AppFx;
using HashTableDictionary = System.Collections.Generic.Dictionary<string, object>;

namespace FreeAllDownload
{
	public partial class Main : DvsMain
	{
		// --------------------------------------------------------------------
		private void CheckForUpdates(object silent) {
			DynUpdateNotifier notifier = new DynUpdateNotifier();
			notifier.mainForm = this;
			if (Log != null) Log.Debug ("runCheckingAVG: start");
			notifier.silent = (bool)silent;

			String sUpdateDirectory = DownloadUpdateDirectory ();
			// Leaving here, or at any later version that fails to parse, skips stopSignal.Set
			// below, so the signal is set only after every version has been read.
			if (string.IsNullOrEmpty (sUpdateDirectory))
				return;

			// An answer without '#' holds only the versions.
			String sVersionsToCheck = sUpdateDirectory;
			// Example: "1.2|3.4#abc" gives versions "1.2|3.4" and tag "abc".
			int iHashIndex = sUpdateDirectory.IndexOf ('#');
			if (iHashIndex != -1) {
				sVersionsToCheck = sUpdateDirectory.Substring (0, iHashIndex);
				String sSavedDynUpdate = null;
				try {
					// A failed read leaves the saved tag null, so any received tag then counts as
					// new.
					sSavedDynUpdate = Regedit.ReadString (false, "SOFTWARE\\AlnoZa\\FreeAllDownload", "DynUpdate", null);
				} catch {
				}
				String sDynUpdate = sUpdateDirectory.Substring (iHashIndex + 1);
				if (sDynUpdate != sSavedDynUpdate) {
					// BeginInvoke only queues the message, so this thread does not wait for the
					// user while it holds the lock.
					lock (stateHandle) {
						Regedit.WriteValue (false, "SOFTWARE\\AlnoZa\\FreeAllDownload", "DynUpdate", sDynUpdate);
						this.BeginInvoke (new MethodInvoker (notifier.ShowDynUpdateMessage));
					}
				}
			}

			// Example: "1.2|3.4" gives iSepIndex 3, minimum "1.2" and new version "3.4". IndexOf
			// never reaches the length, so the second test always passes; without '|' the whole
			// text becomes the new version.
			int iSepIndex = sVersionsToCheck.IndexOf ("|");
			String sMinVersion = null;
			String sNewAvgVersion = null;
			if (iSepIndex != -1)
				sMinVersion = sVersionsToCheck.Substring (0, iSepIndex);
			if (iSepIndex < sVersionsToCheck.Length)
				sNewAvgVersion = sVersionsToCheck.Substring (iSepIndex + 1);

			String sCurAvgVersion = Regedit.ReadString(true, Programs.BRARENIA_REG_ROOT, "" + Programs.RVN.Version, "");
			Version curAvgVersion = ParseVersion (sCurAvgVersion);
			if (curAvgVersion == null)
				return;
			Version minSupportingVersion = ParseVersion (sMinVersion);
			if (minSupportingVersion == null)
				return;
			// Below zero means the recorded version is older than the minimum, for example 1.1
			// against 1.2.
			bool isBelowMinVersion = curAvgVersion.CompareTo (minSupportingVersion) < 0;
			if (Log != null) {
				Log.Debug ("runCheckingAVG: cur version is " + sCurAvgVersion);
				Log.Debug ("runCheckingAVG: minSupportingVersion is " + sMinVersion);
			}

			String sSharedDir = Regedit.ReadString (true, Programs.BRARENIA_REG_ROOT, "" + Programs.RVN.SharedDir, "");
			// The stored folder is joined by plain concatenation, so it has to end with a
			// backslash for the path to hold.
			String runningExePath = sSharedDir + "FreeYT\\FreeYT.exe";
			String sRunningExeVersion = null;
			try {
				sRunningExeVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo (runningExePath).FileVersion;
			} catch (Exception ex) {
				Log.Error("startDownloadButton_Click: error: " + ex.ToString());
			}
			Version runningExeVersion = ParseVersion (sRunningExeVersion);
			if (runningExeVersion == null)
				return;
			Version newAvgVersion = ParseVersion (sNewAvgVersion);
			if (newAvgVersion == null)
				return;
			bool isOutdated = runningExeVersion.CompareTo (newAvgVersion) < 0;
			if (Log != null) {
				Log.Debug ("runCheckingAVG: runningExeVersion is " + sRunningExeVersion);
				Log.Debug ("runCheckingAVG: versDl: " + sNewAvgVersion);
			}

			// Invoke waits until OpenUpdatePage has returned on the UI thread, so the signal is
			// set only afterwards.
			if (isBelowMinVersion)
				this.Invoke (new MethodInvoker (OpenUpdatePage));
			stopSignal.Set ();

			if (string.IsNullOrEmpty (sNewAvgVersion))
				return;
			if (!isOutdated)
				return;

			ExitPromptHandler exitPrompt = new ExitPromptHandler();
			exitPrompt.notifier = notifier;
			// The installer is first saved under updateFileName in the program's data folder and
			// is moved over the executable only after the download completes.
			String sDownloadPath = Path.Combine (FileUtils.GetBrareniaPath (FileUtils.BrareniaFolderType.AppData), updateFileName);
			try {
				using (WebClient wc = new WebClient ()) {
					WebProxy wp = GetWebProxy ();
					if (wp != null)
						wc.Proxy = wp;
					wc.DownloadFile (BrareniaUrls.UpdateDirectoryUrl + "FreeYT-21.exe", sDownloadPath);
				}
			} catch (Exception ex) {
				Log.Error("CheckVersions.CheckNewVersion: error: " + ex.ToString());
				return;
			}
			// Only a nonzero result from MoveFileReplacing shows the exit prompt, and it does so
			// on the UI thread.
			exitPrompt.retCode = MoveFileReplacing (sDownloadPath, runningExePath, true);
			if (exitPrompt.retCode != 0)
				this.Invoke (new MethodInvoker (exitPrompt.Run));
		}

		/// <summary>
		/// Takes an index into presets.Presets. With a DummyExtender it only selects that combo
		/// item, or item 0 when the combo is shorter. Otherwise it stores the category index and
		/// the index inside that category, then tells the extender.
		/// </summary>
		private void SelectPreset(int sortedComboPresetIdx)
		{
			Preset curComboPreset = presets.Presets[sortedComboPresetIdx];
			if (appExtender is DummyExtender)
			{
				presetComboBox.SelectedIndex = presetComboBox.Items.Count > sortedComboPresetIdx ? sortedComboPresetIdx : 0;
				return;
			}

			// Example: Categories X, Y; presets A in X, B and C in Y. Index 2 (C) gives category
			// index 1 and index 1 within Y.
			int categoryIndex = presets.Categories.IndexOf(curComboPreset.Category);
			// A category missing from Categories stores neither index, yet OnPresetChanged still
			// fires.
			if (categoryIndex >= 0)
			{
				int presetIndex = GetPresetsInCategory(categoryIndex).IndexOf(curComboPreset);
				GetProvider().set(AlnoZa.AppFxApi.Defs.PN.LastCategoryIndex.ToString(), categoryIndex);
				if (presetIndex >= 0)
				{
					GetProvider().set(AlnoZa.AppFxApi.Defs.PN.LastPresetIndex.ToString(), presetIndex);
				}
			}

			appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnPresetChanged, this, presets, null, null);
		}

		/// <summary>
		/// Collects, in the order of presets.Presets, every preset whose Category equals the name
		/// at categoryIndex; a new list is built on each call.
		/// </summary>
		private IList<Preset> GetPresetsInCategory(int categoryIndex) 
		{
			if (DvsMain.Log.IsTraceEnabled)
			{
				DvsMain.Log.Trace("Main.filterPresetsByCategory:");
			}
			
			IList<Preset> categoryPresets = new List<Preset>();
			
			string categoryName = presets.Categories[categoryIndex];
			foreach (Preset preset in presets.Presets)
			{
				if (preset.Category == categoryName)
				{
					categoryPresets.Add(preset);
				}
			}
			
			return categoryPresets;
		}

		private void ProcessCommandLine()
		{
			pasteButton.Enabled = false;
			downloadButton.Enabled = false;
			SysUtils.DisableClickSounds();

			UpdateProxySettings();

			Thread adsThread = new Thread(AdsHelper.getAdsParams);
			adsThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			adsThread.Start();

			playlistStore.Load();
			// A missing saved list leaves PopularItems null, so a default list is built and kept
			// in the store.
			if (playlistStore.PopularItems == null)
			{
				playlistStore.PopularItems = CreateTopsList();
			}
			PopulatePopularMenu(playlistStore.PopularItems);

			downloadView.Refresh();

			if (CommandLineHelper.ReadCmdArgs())
			{
				// PresetDIndex is one-based: 1 to Length picks presets 0 to Length-1. A value of 0
				// or one out of range keeps a stored quality, or falls back to DefaultPreset when
				// none is stored.
				if (CommandLineHelper.PresetDIndex > 0 && CommandLineHelper.PresetDIndex <= presetCollection.Presets.Length)
				{
					GetProvider().set(AlnoZa.AppFxApi.Defs.PN.DesiredVideoQuality.ToString(), CommandLineHelper.PresetDIndex-1);
				}
				else if (!GetProvider().containsKey(AlnoZa.AppFxApi.Defs.PN.DesiredVideoQuality.ToString()))
				{
					GetProvider().set(AlnoZa.AppFxApi.Defs.PN.DesiredVideoQuality.ToString(), presetCollection.DefaultPreset);
				}

				// PresetCIndex is one-based as well; a value above the preset count is ignored.
				if (CommandLineHelper.PresetCIndex > 0)
				{
					if (CommandLineHelper.PresetCIndex <= presets.Presets.Length)
					{
						SelectPreset(CommandLineHelper.PresetCIndex-1);
					}
				}
				else if (CommandLineHelper.PresetCIndex == 0 && appExtender is DummyExtender)
				{
					presetComboBox.SelectedIndex = 0;
				}

				if (!string.IsNullOrEmpty(CommandLineHelper.OutputDir))
				{
					GetProvider().set(AlnoZa.AppFxApi.Defs.PN.OutputFolder.ToString(), CommandLineHelper.OutputDir);
					DvsMain.Log.Debug("Main: output folder from command line: " + CommandLineHelper.OutputDir);
				}
			}

			// The paste-as-playlist question is switched off while command-line URLs are added,
			// and the saved choice is written back afterwards.
			bool askToPastePlaylist = GetProvider().getBool(SettingKey.AskToPastePlaylist.ToString());
			GetProvider().set(SettingKey.AskToPastePlaylist.ToString(), false);
			if (!string.IsNullOrEmpty(CommandLineHelper.Urls))
			{
				ProcessUrls(CommandLineHelper.Urls, true, false, true, false, false);
			}
			if (!string.IsNullOrEmpty(CommandLineHelper.UrlsFilePath))
			{
				ProcessUrl(CommandLineHelper.UrlsFilePath, true, false);
			}
			GetProvider().set(SettingKey.AskToPastePlaylist.ToString(), askToPastePlaylist);

			if (GetProvider().getBool(SettingKey.SaveHistory.ToString()))
			{
				// The argument is true only when no URLs and no URL file came from the command
				// line.
				ApplyRefreshState(string.IsNullOrEmpty(CommandLineHelper.Urls) && string.IsNullOrEmpty(CommandLineHelper.UrlsFilePath));
			}

			pasteButton.Enabled = true;
			pasteButton.Focus();
			UpdateEmptyState();
			ApplySavedSettings();

			if (GetProvider().getBool(AlnoZa.AppFxApi.Defs.PN.AutoPasteUrl.ToString()) && Clipboard.ContainsText())
			{
				ProcessUrls(Clipboard.GetText(), true, false, true, false, false);
			}

			if (GetProvider().getBool(SettingKey.NotifyAboutRunningAvg.ToString()) && AlnoZa.Utils.Functions.checkForAVG())
			{
				// The prompt's answer is not used; the connection limit below depends only on the
				// stored option.
				ShowRunningAvgPrompt();
				if (GetProvider().getBool(SettingKey.LimitDownloadTo3threads.ToString()))
				{
					GetProvider().set(SettingKey.NumberOfConnections.ToString(), NR_OF_CONNECTIONS_IF_AVG_RUNNING);
				}
			}
		}

		/// <summary>The presets of the format list (the same collection as the quality menu's).</summary>
		PresetCollection presets
		{
			get { return presetCollection; }
		}

		/// <summary>Set once the update check has read the version directory.</summary>
		readonly ManualResetEvent stopSignal = new ManualResetEvent(false);
		/// <summary>The new version's installer is saved under this name in the program's data folder.</summary>
		const string updateFileName = "FreeYT-21.exe";

		/// <summary>
		/// The stored settings that the window shows: the output folder (the user's video folder
		/// when none is set), the tray icon, the popular menu, the Options-menu ticks, the history
		/// timer and the site login.
		/// </summary>
		private void ApplySavedSettings()
		{
			if (string.IsNullOrEmpty(GetProvider().getString(Defs.PN.OutputFolder.ToString())))
				GetProvider().set(Defs.PN.OutputFolder.ToString(), defaultOutputFolder);
			TrayIcon.Icon = Properties.Resources.main_icon;
			MinimizeToTray = TrayIcon.Visible = GetProvider().getBool(SettingKey.MinimizeToSystemTray.ToString());
			sitesMenu.Visible = GetProvider().getBool(SettingKey.ShowPopularMenu.ToString());
			UpdateMenuChecks(this, EventArgs.Empty);
			ConfigureHistoryTimer();
			ApplyNicoVideoCredentials();
		}
	}
}
