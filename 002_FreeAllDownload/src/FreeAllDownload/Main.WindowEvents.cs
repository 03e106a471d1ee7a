/*
 * Event handlers and layout helpers for the main download window. Load restores the saved height,
 * starts a background update check and may show a third-party warning. Shown handles command-line
 * input and first-run account and browser-cookie checks. Resize and move fit the download list, an
 * optional banner and the startup controls to the window. Retry queues failed downloads again
 * through a new download helper. Resize sets the download list's height before
 * LayoutStartupControls centres controls against it, so that order must hold.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

using Rsrc = AlnoZa.Resources.Rsrc;
using Controls = AlnoZa.Controls;

namespace FreeAllDownload
{
	public partial class Main : DvsMain
	{
		/// <summary>
		/// Failed items are found the same way for both values of the flag. Only the mode passed to
		/// the helper changes: ReDownloadAll by default, ReDownloadOnlyFailed when bOnlyFailed is
		/// true.
		/// </summary>
		private void RetryFailedDownloads(bool bOnlyFailed = false)
		{
			VideoDownloadHelper.Mode mode = VideoDownloadHelper.Mode.ReDownloadAll;
			if (bOnlyFailed)
				mode = VideoDownloadHelper.Mode.ReDownloadOnlyFailed;

			foreach (DliItem dl2Item in downloadView.Items)
			{
				DliItemInfo info = dl2Item.UserData as DliItemInfo;
				if (dl2Item.IsMultiItem)
				{
					// A multi item is queued as a whole, not sub-item by sub-item. It is queued if
					// any of its sub-items failed with an error other than SignatureNotFound. The
					// break makes sure such an item is queued at most once, however many of its
					// sub-items failed.
					if (info != null && info.SubItems != null && info.SubItems.Count > 0)
					{
						foreach (DliItem subItem in info.SubItems)
						{
							if (subItem.State == DliItem.ItemState.Failed && (subItem.UserData as DliItemInfo).LastError != VssErrCodes.SignatureNotFound)
							{
								// Each queued item gets its own helper from CreateDownloadHelper.
								CreateDownloadHelper().AddTask(dl2Item, mode, -1);
								break;
							}
						}
					}
				}
				else
				{
					// A non-multi item with no DliItemInfo in UserData is not retried.
					if (dl2Item.State == DliItem.ItemState.Failed && info != null && info.LastError != VssErrCodes.SignatureNotFound)
						CreateDownloadHelper().AddTask(dl2Item, mode, -1);
				}
			}
		}

		private void OnRetryRequested(object sender, EventArgs e)
		{
			// Passing false makes the retry use the ReDownloadAll mode.
			RetryFailedDownloads(false);
		}

		private void OnMainFormLoad(object sender, System.EventArgs e)
		{
			ReadProxySettingsFromRegistry();

			// The update check runs on its own thread so loading goes on without waiting. The
			// thread is kept in the backgroundThread field.
			backgroundThread = new Thread(new ParameterizedThreadStart(CheckForUpdates));
			backgroundThread.Start(true);

			refreshTimer2.Start();

			BrowserHelper.SetLogger(Log);

			bool dontShowWarning = GetProvider().getBool(SettingKey.DontShow3rdPartyWarning.ToString());
			// The warning appears only in the FreeYTVDownloader variant. It also needs the user
			// not to have suppressed it and a third-party program to be running. The splash is
			// closed and the window restored before the modal box opens.
			if (ProgramId == Programs.ID.FreeYTVDownloader && !dontShowWarning && ProcUtils.Is3rdPartyRunning())
			{
				CloseSplash();
				RestoreWindow();

				CheckedMessageBox messageBox = new CheckedMessageBox(this);
				messageBox.Show(Rsrc.THIRD_PARTY_WARNING_TITLE,
					Rsrc.THIRD_PARTY_WARNING_TEXT.Replace(DebugMessages.StringTable.GetString(13614), DebugMessages.StringTable.GetString(13622)),
					Rsrc.DO_NOT_SHOW_AGAIN, ref dontShowWarning, CheckedMessageBox.BtnsMode.SingleBtn);

				// The box writes its checkbox state back through the ref argument, and that state
				// is stored, so ticking it suppresses later warnings.
				GetProvider().set(SettingKey.DontShow3rdPartyWarning.ToString(), dontShowWarning);
			}

			// Only the parsed height is applied. Seeding formHeight with the current height means
			// a setting that leaves it unchanged moves nothing.
			int formWidth = 0;
			int formHeight = this.Height;
			// Any exception ends this block silently. The form then keeps its designed size, and
			// the history-window location is not stored either.
			try
			{
				FormattingFunctions.ParseSizeString(GetProvider().getString(Defs.PN.FormSize.ToString()), ref formWidth, ref formHeight);
				if (formHeight != this.Height)
				{
					this.Height = formHeight;

					Rectangle screenBounds = Screen.GetBounds(this.Location);
					// The window is re-centred vertically on the screen that holds its location.
					// For example, on a 1080-pixel screen at top 0 a 600-pixel form gets a top of 240.
					SetLocation(new Point(this.Left, screenBounds.Top + (screenBounds.Height - formHeight) / 2));
				}

				((IPropsSaveToHelper) GetProvider()).addStorableValue(SettingKey.HistoryFormLocation.ToString(),
					string.Format(DebugMessages.StringTable.GetString(13628), this.Left + 50, this.Top + 120));
			}
			catch
			{
			}

			sitesMenu.Checked = GetProvider().getBool(SettingKey.ShowPopularMenu.ToString());
		}

		private void HandleHelpRequested(object sender, HelpEventArgs hlpEvent)
		{
			OnHelpRequested();
		}

		private void UpdateProgramUi()
		{
			// A program that is none of these four site variants counts as generic. It gets the
			// YouTube title, the info link and, unless activated, the donate button.
			bool isFreeDailymotionDownload = AlnoZa.Utils.Programs.GetProgramID(this.Id) == AlnoZa.Utils.Programs.ID.FreeDailymotionDownload;
			bool isNicoVideoDownload = AlnoZa.Utils.Programs.GetProgramID(this.Id) == AlnoZa.Utils.Programs.ID.FreeNicoVideoDownload;
			bool isInstagramDownload = AlnoZa.Utils.Programs.GetProgramID(this.Id) == AlnoZa.Utils.Programs.ID.FreeInstagramDownload;
			bool isCoubDownload = AlnoZa.Utils.Programs.GetProgramID(this.Id) == AlnoZa.Utils.Programs.ID.FreeCoubDownload;

			bool isGenericDownload = !isFreeDailymotionDownload && !isNicoVideoDownload && !isInstagramDownload && !isCoubDownload;

			siteLabel.Text = string.Format(Rsrc.DOWNLOAD_FROM_SITE_FORMAT, isFreeDailymotionDownload ? dailymotionTitle : (isNicoVideoDownload ? nicoVideoTitle : (isInstagramDownload ? instagramTitle : (isCoubDownload ? coubTitle : defaultTitle))));

			if (isNicoVideoDownload)
				accountLinkLabel.Text = DebugMessages.StringTable.GetString(13646);

			// The account link shows only for the Dailymotion and NicoVideo variants. For those
			// two, the content panel is moved 20 pixels below it.
			accountLinkLabel.Visible = !isGenericDownload && !isInstagramDownload && !isCoubDownload;
			infoLinkLabel.Visible = isGenericDownload;
			donateButton.Visible = isGenericDownload && !m_bActivated;

			if (!isGenericDownload && !isCoubDownload && !isInstagramDownload)
				contentPanel2.Top = accountLinkLabel.Top + accountLinkLabel.Height + 20;

			if (isInstagramDownload && locMgr.CurrentCulture == DebugMessages.StringTable.GetString(13680))
				siteLabel.Text = siteLabel.Text.Replace(DebugMessages.StringTable.GetString(13694), DebugMessages.StringTable.GetString(13704));
		}

		private void OnMainFormShown(object sender, System.EventArgs e)
		{
			if (Log.IsTraceEnabled)
				Log.Trace("Main form was shown");

			downloadView.NotifyParentEvent(AlnoZa.Controls.Dl2View.ParentEvent.Activated);

			appExtender.DoAction(Defs.ACT.OnShown, this, null, null, null);

			// Command-line processing comes after the view and the app extender have been told the
			// form is shown. Any URL left in m_sUrlFromTheCommandLine is handled as the last step.
			ProcessCommandLine();

			if (m_bRunningFirstTimeAfterInstallation && GetProvider().getBool(SettingKey.NeedAccount.ToString()))
			{
				MessageBox.Show(Rsrc.NEED_ACCOUNT_MESSAGE, Rsrc.NEED_ACCOUNT_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				// The Accounts tab is chosen on the settings dialog before ApplySettings runs with
				// null event args.
				GetSettingsDialog().SetNecessaryTab(OptionsForm.TabType.Accounts);
				ApplySettings(this, null);
			}

			CheckBrowserCookies();

			this.ShowPrerequisiteForm();

			if (!string.IsNullOrEmpty(m_sUrlFromTheCommandLine))
				ProcessUrls(m_sUrlFromTheCommandLine, true, false, true, false, false);
		}

		private void CheckBrowserCookies()
		{
			// Only the selected browser is checked, so at most one warning is logged. Nothing is
			// shown to the user.
			if (AlnoZa.Utils.FirefoxBrowser.CookiesEnabled == false && selectedBrowser == BrowserType.Firefox)
				Log.Warning(Rsrc.FRX_CHANGE_ENABLE_COOKIES_ON + "\r\n: " + selectedBrowser);

			else if (AlnoZa.Utils.ChromeBrowser.CookiesEnabled == false && selectedBrowser == BrowserType.Chrome)
				Log.Warning(Rsrc.FRX_CHANGE_ENABLE_COOKIES_ON + "\r\n: " + selectedBrowser);

			else if (AlnoZa.Utils.IEBrowser.CookiesEnabled == false && selectedBrowser == BrowserType.IEBrowser)
				Log.Warning(Rsrc.FRX_CHANGE_ENABLE_COOKIES_ON + "\r\n: " + selectedBrowser);
		}

		private void LayoutStartupControls()
		{
			// The panel is centred in the list using downloadView.Top. For example, list top 100
			// and height 400 with a 100-pixel panel give a top of 250.
			contentPanel2.Top = downloadView.Top + (downloadView.Height - contentPanel2.Height) / 2;

			// The startup control is centred without adding downloadView.Top, so it sits in the
			// list's own coordinates.
			startupControl.Top = (downloadView.Height - startupControl.Height) / 2;
			startupControl.Left = (downloadView.Width - startupControl.Width) / 2;

			// While contentPanel shows and the progress bar does not, the startup control drops by
			// the panel's height.
			if (contentPanel.Visible && !downloadProgressBar.Visible)
			{
				startupControl.Top = startupControl.Top + contentPanel.Height;
			}

			// The form location plus the list's offset gives the list's screen position.
			startupControl.UpdateGlobalControlsLocation(this.Location.X + downloadView.Left, this.Location.Y + downloadView.Top);
		}

		private void OnMainFormResize(object sender, EventArgs e)
		{
			if (WindowState != FormWindowState.Minimized)
			{
				// The list reaches down to the status label. If a banner shows, the list gives up
				// the banner's height. For example, status top 500, list top 60 and a 90-pixel
				// banner give a list 350 high, with the banner at y 410.
				downloadView.Height = statusLabel.Top - downloadView.Top;

				if (webBanner != null && webBanner.Visible)
				{
					webBanner.Location = new Point(0, statusLabel.Top - webBanner.Height);
					downloadView.Height -= webBanner.Height;
					contentPanel2.Top = contentPanel2.Top - webBanner.Height / 2;
					startupControl.Top = startupControl.Top - webBanner.Height / 2;
				}
			}

			// This runs even while minimized, unlike the sizing above.
			LayoutStartupControls();
		}

		private void OnMainFormActivated(object sender, EventArgs e)
		{
			// The list gets the same Activated notice as on first showing, now on every
			// activation.
			downloadView.NotifyParentEvent(AlnoZa.Controls.Dl2View.ParentEvent.Activated);

			if (pendingActivation)
				pendingActivation = false;
		}

		private void OnMainFormMove(object sender, EventArgs e)
		{
			if (WindowState != FormWindowState.Minimized)
			{
				Rectangle screenBounds = Screen.PrimaryScreen.Bounds;
				// The remainder keeps the left edge within one primary-screen width. A left of
				// 2000 on a 1920-wide screen stores 80, and a negative left gives a negative
				// remainder. Skipping the minimized state keeps the position of a minimized window
				// out of it.
				Math.DivRem(this.Left, screenBounds.Width, out MaximizedModeLeft);
			}

			startupControl.UpdateGlobalControlsLocation(this.Location.X + downloadView.Left, this.Location.Y + downloadView.Top);
		}

		// Site names shown in the "download from" label of each program variant.
		const string defaultTitle = "YouTube";
		const string dailymotionTitle = "Dailymotion";
		const string nicoVideoTitle = "NicoVideo";
		const string instagramTitle = "Instagram";
		const string coubTitle = "Coub";

		/// <summary>Left edge of the maximized window; HistoryForm places itself by it.</summary>
		internal static int MaximizedModeLeft;
		/// <summary>True when the settings held nothing yet at start (the first run after installation).</summary>
		bool m_bRunningFirstTimeAfterInstallation;
		/// <summary>
		/// Cleared each time the form is activated.
		/// </summary>
		bool pendingActivation;
		/// <summary>The browser whose cookies are used for sites that need a sign-in.</summary>
		BrowserType selectedBrowser;

		private void SetLocation(Point location)
		{
			Location = location;
		}

		/// <summary>
		/// Nothing has to be installed before this build runs (the helpers it needs come with it),
		/// so no prerequisite form is shown.
		/// </summary>
		private void ShowPrerequisiteForm()
		{
		}

		/// <summary>F1 opens the online guide.</summary>
		private void OnHelpRequested()
		{
			OpenOnlineGuide();
		}
	}
}
