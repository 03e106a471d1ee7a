/*
 * Handles the main window's menu commands: it shows the download history, opens web pages in the
 * browser, runs the troubleshooter and sends fixed URLs to URL processing. Every navigation entry
 * goes through NavigateTo, which passes the URL and five flags to ProcessUrls unchanged. The
 * history window is created on demand by GetHistoryForm. It shares two fields with the closing
 * handler: historyForm holds the live window and shownHistory holds a copy of the list it was
 * given, and the handler clears both. Proxy changes from the troubleshooter go through
 * ApplyProxySettings, which stores the settings before applying them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using AlnoZa.Troubleshooter;

namespace FreeAllDownload
{
	public partial class Main : DvsMain
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ShowDownloadHistory(object sender, EventArgs e)
		{
			// The playlist store is synced first, so its pending items are read below only after
			// that call has run.
			SyncSelectionState(playlistStore);
			// The history is built in a fixed order: current download items first, then the
			// store's pending items. For example, downloads [A, B] and pending [C] give [A, B, C].
			IList<DliItem> history = new List<DliItem>();
			foreach (DliItem item in downloadItems)
			{
				history.Add(item);
			}
			foreach (DliItem item in playlistStore.PendingItems)
			{
				history.Add(item);
			}
			// The closing handler turns the removals the user makes in the window into RemoveItems
			// calls. Without it, the window's changes would not reach the download list.
			GetHistoryForm().FormClosing += new FormClosingEventHandler(OnHistoryFormClosing);
			// This is a separate list holding the same items, taken before the window gets its
			// list. It stays the baseline that the closing handler compares against, whatever
			// happens to the list given to ShowHistory.
			shownHistory = new List<DliItem>(history);
			GetHistoryForm().ShowHistory(history, GetProvider());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenStartPage(object sender, EventArgs e)
		{
			// Only the fourth argument is true here. The start page and the two top-list handlers
			// below share this flag pattern.
			NavigateTo(DebugMessages.StringTable.GetString(22090), false, false, true, false, false);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenWeeklyTopList(object sender, EventArgs e)
		{
			// The URL is a string-table prefix followed by the date string the helper builds for
			// the weekly top list. It is sent with checkForKnownUrls set to true, like the start
			// page.
			NavigateTo(DebugMessages.StringTable.GetString(22176) + YouTubeHelper.GetYouTubeTopListsDateString(YouTubeHelper.YoutubeTopListType.WeeklyTop), false, false, true, false, false);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenBillboardTopList(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(22264) + YouTubeHelper.GetYouTubeTopListsDateString(YouTubeHelper.YoutubeTopListType.Billboard20), false, false, true, false, false);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RunTroubleshooter(object sender, EventArgs e)
		{
			// The troubleshooter gets the same provider and log as the main window.
			Troubleshooter troubleshooter = new Troubleshooter(GetProvider(), DvsMain.Log);
			// The proxy callback is registered before the modal opens, so proxy changes made
			// during the session call ApplyProxySettings.
			AddProxyChangedHandler(troubleshooter, new VoidDelegate(ApplyProxySettings));
			ShowTroubleshooterModal(troubleshooter, this);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ApplyProxySettings()
		{
			// The settings are written to the registry before UpdateProxySettings runs, so the
			// stored values are in place before they are applied.
			WriteProxySettingsToRegistry();
			UpdateProxySettings();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenCompanyPage(object sender, EventArgs e)
		{
			// The lookup is done twice: lang is the value that may be replaced, and current is the
			// value tested. A null code skips the test and is passed on as it is.
			string lang = GetLanguageCode();
			string current = GetLanguageCode();
			// Three language codes from the string table are all sent to one fourth code, so those
			// languages share one language variant of the site.
			if (current != null
				&& (current == DebugMessages.StringTable.GetString(22346)
					|| current == DebugMessages.StringTable.GetString(22360)
					|| current == DebugMessages.StringTable.GetString(22374)))
			{
				lang = DebugMessages.StringTable.GetString(22388);
			}
			// The company root URL template is filled with the chosen language name.
			string url = LocaleUtils.FormatDvsStringWithCultureName(DvsUrls.CompanyWwwRootUrlLangTemplate, lang, false, 0);
			// The suffix is appended only when it is missing, so the page path added next is never
			// joined without it or after a doubled one.
			if (!url.EndsWith(DebugMessages.StringTable.GetString(22402)))
				url += DebugMessages.StringTable.GetString(22408);
			string fullUrl = url + DebugMessages.StringTable.GetString(22414);
			// A nonzero result from OpenUrlInBrowser counts as failure. Only the full URL is
			// logged, and the user is not told.
			if (NetUtils.OpenUrlInBrowser(fullUrl) != 0)
				DvsMain.Log.Error(DebugMessages.StringTable.GetString(22432) + fullUrl + DebugMessages.StringTable.GetString(22474));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenCompanySupportPage(object sender, EventArgs e)
		{
			// This follows the same steps as OpenCompanyPage but uses its own string-table
			// entries, including the page path added at the end.
			string lang = GetLanguageCode();
			string current = GetLanguageCode();
			if (current != null
				&& (current == DebugMessages.StringTable.GetString(22502)
					|| current == DebugMessages.StringTable.GetString(22516)
					|| current == DebugMessages.StringTable.GetString(22530)))
			{
				lang = DebugMessages.StringTable.GetString(22544);
			}
			string url = LocaleUtils.FormatDvsStringWithCultureName(DvsUrls.CompanyWwwRootUrlLangTemplate, lang, false, 0);
			if (!url.EndsWith(DebugMessages.StringTable.GetString(22558)))
				url += DebugMessages.StringTable.GetString(22564);
			string fullUrl = url + DebugMessages.StringTable.GetString(22570);
			// As with the company page, a nonzero browser result is only logged with the URL.
			if (NetUtils.OpenUrlInBrowser(fullUrl) != 0)
				DvsMain.Log.Error(DebugMessages.StringTable.GetString(22646) + fullUrl + DebugMessages.StringTable.GetString(22688));
		}

		/// <summary>
		/// This needs at least one selected item in downloadView, since index 0 is read without a
		/// check. Only the first selected item is edited, even when several are selected.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private void EditSelectedTitle(object sender, EventArgs e) { downloadView.SelectedItems[0].EditTitle(); }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry01(object sender, EventArgs e)
		{
			// Menu entries 01 to 30 each send one fixed string-table URL, with all five flags
			// false. Unlike the start page and top-list handlers above, checkForKnownUrls is false
			// here.
			NavigateTo(DebugMessages.StringTable.GetString(22716), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenWeeklyTopListInPlace(object sender, EventArgs e)
		{
			// This differs from OpenWeeklyTopList in two ways: its prefix comes from a different
			// string-table entry, and checkForKnownUrls is false.
			NavigateTo(DebugMessages.StringTable.GetString(22802) + YouTubeHelper.GetYouTubeTopListsDateString(YouTubeHelper.YoutubeTopListType.WeeklyTop), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenBillboardTopListInPlace(object sender, EventArgs e)
		{
			// This is the Billboard20 counterpart of the in-place weekly list, again with every
			// flag false.
			NavigateTo(DebugMessages.StringTable.GetString(22890) + YouTubeHelper.GetYouTubeTopListsDateString(YouTubeHelper.YoutubeTopListType.Billboard20), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry02(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(22972), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry03(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(23034), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry04(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(23140), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry05(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(23234), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry06(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(23316), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry07(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(23412), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry08(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(23518), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry09(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(23612), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry10(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(23708), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry11(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(23816), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry12(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(23914), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry13(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(24008), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry14(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(24106), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry15(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(24194), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry16(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(24292), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry17(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(24400), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry18(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(24490), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry19(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(24572), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry20(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(24664), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry21(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(24754), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry22(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(24848), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry23(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(24952), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry24(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(25098), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry25(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(25146), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry26(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(25206), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry27(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(25268), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry28(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(25326), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry29(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(25388), false, false, false, false, false);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void NavigateMenuEntry30(object sender, EventArgs e)
		{
			NavigateTo(DebugMessages.StringTable.GetString(25450), false, false, false, false, false);
		}

		/// <summary>
		/// Holds the live history window between calls. The closing handler sets it to null, so a
		/// closed window is never reused.
		/// </summary>
		HistoryForm historyForm;

		/// <summary>The history window; a new one once the last one was closed.</summary>
		private HistoryForm GetHistoryForm()
		{
			// A window that is disposed but not yet set to null is also replaced, so callers never
			// receive a dead form.
			if (historyForm == null || historyForm.IsDisposed)
			{
				historyForm = new HistoryForm(this);
				// The three handlers are attached only when a window is created, so each window
				// instance gets one subscription for each event.
				historyForm.RedownloadActionClick += new VoidStringDelegate(OnRedownloadAction);
				historyForm.ExportHistory += new VoidDelegate(ExportUrls);
				historyForm.ClearHistory += new VoidDelegate(ClearHistory);
			}
			return historyForm;
		}

		/// <summary>The history as it was shown, to find the items removed from it in the window.</summary>
		List<DliItem> shownHistory;

		/// <summary>The items removed in the history window leave the list and the stored history.</summary>
		private void OnHistoryFormClosing(object sender, FormClosingEventArgs e)
		{
			HistoryForm form = (HistoryForm)sender;
			// Removal happens only when both lists exist. If either is null, nothing is removed,
			// but both fields are still cleared below.
			if (shownHistory != null && form.HistoryItems != null)
				RemoveItems(shownHistory.FindAll(item => !form.HistoryItems.Contains(item)));
			// Clearing both fields makes the next history request start from a new snapshot and a
			// new window.
			shownHistory = null;
			historyForm = null;
		}

		/// <summary>The site and top-list entries add their page like a pasted link.</summary>
		private void NavigateTo(string url, bool bFromUpdater, bool bForceVideo, bool checkForKnownUrls, bool bFromQuickButtons, bool bAppendToEnd)
		{
			// The six arguments are passed through in the same order. NavigateTo adds no behavior
			// of its own, so each entry's flags alone decide how ProcessUrls treats its URL.
			ProcessUrls(url, bFromUpdater, bForceVideo, checkForKnownUrls, bFromQuickButtons, bAppendToEnd);
		}
	}
}
