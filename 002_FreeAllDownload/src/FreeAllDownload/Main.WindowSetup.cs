/*
 * Sets up the main window once at startup and keeps its preset combo box and launcher menu in step
 * with stored settings. InitializeMainWindow does the one-time work: it takes layout values from
 * the screen and layoutSettings, creates a hidden StartupControl inside downloadView, joins the
 * clipboard viewer chain, loads images and captions from resources, and then builds the menus and
 * lays out the controls. HandleClose is the way back from the startup control to the main content.
 * LoadPresets rebuilds the three fixed preset entries and restores a selection, and
 * BuildMoreProgramsMenu adds a launcher entry for each installed program named in a stored list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

using Microsoft.Win32;
using System.Windows.Forms;

using DialogForms;

using AlnoZa;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AppFxApi.VideoDescriptor;
using AlnoZa.AppFxApi.Yt;
using AlnoZa.AdsHelper;
using AlnoZa.Controls;
using AlnoZa.Localization;
using AlnoZa.MiniControls;
using AlnoZa.Presets;
using AlnoZa.ProviderUtils;
using AlnoZa.RingBufferLib;
using AlnoZa.SubscriptionMgr2;
using AlnoZa.Utils;
using AlnoZa.Utils.Hp;
using AlnoZa.WebClient.Brarenia;
using AlnoZa.YouTubeResources;
using AlnoZa.YouTubeResources.OvrRes;
using AlnoZa.VideoUtils.WindowsApi;
using AlnoZa.VideoUtils.FileDownload;
using AlnoZa.VideoUtils.AudioHelper;
using AlnoZa.VideoUtils.VideoPostProc;
using AlnoZa.VideoUtils.VideoUrl;
using AlnoZa.VideoUtils.YouTubeApis;
using AlnoZa.VideoUtils.YouTubeTabs;
using AlnoZa.WebClient.iTunes;
using YoutubeProvider;
using AlnoZa.WebClient.Twitter;
using AlnoZa.WebClient.Soundcloud;
using AlnoZa.WebClient.Dailymotion;
using System.IO.Compression;

namespace FreeAllDownload
{
	public partial class Main : DvsMain
	{
		#region [privates]

		private void ApplyMaximizedState(bool maximized)
		{
			// The width is read again from layoutSettings, and the state is then set to Minimized
			// and back to what it was, so Windows Forms applies that state to the form a second
			// time.
			MaximizedModeMaxWidth = (int)layoutSettings.Get(1);
			FormWindowState state = WindowState;
			WindowState = FormWindowState.Minimized;
			WindowState = state;
		}

		private void InitializeMainWindow()
		{
			if (Log.IsDebugEnabled)
				Log.Debug(DebugMessages.StringTable.Get(1984));

			MaximizedModeMaxWidth = (int)layoutSettings.Get(1);
			Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
			// Centres the form on the primary working area using integer halves: a 1920-pixel area
			// and an 800-pixel form give 960 - 400 = 560.
			MaximizedModeLeft = workingArea.Width / 2 - Width / 2;
			DefaultHeight = Height;

			// The control starts hidden under downloadView, and its onClose event is routed to
			// HandleClose, which hides it again and shows contentPanel2.
			startupControl = new StartupControl(StartupControl.ViewMode.OnlyPremium);
			startupControl.Parent = downloadView;
			startupControl.onClose += new VoidDelegate(HandleClose);
			startupControl.Visible = false;
			LayoutStartupControls();

			Text = controller.PropMan[DvsMain.App_Title_PN];
			infoLinkLabel.Visible = false;
			companyLink.Visible = false;
			siteLabel.Visible = false;

			downloadView.SetLogger(AlnoZa.AppFx.Logger.GetLogger(typeof(Dl2View).FullName));
			// Reading Handle creates the window handle if it does not exist yet. The value
			// returned is the next viewer in the chain, and it is kept in nextClipboardViewer.
			nextClipboardViewer = WinApi.SetClipboardViewer(Handle);

			facebookButton.ImageNorm = (Image)GetResource(DebugMessages.StringTable.Get(2010));
			googlePlusButton.ImageNorm = (Image)GetResource(DebugMessages.StringTable.Get(2030));
			twitterButton.ImageNorm = (Image)GetResource(DebugMessages.StringTable.Get(2046));
			donateButton.ImageNorm = (Image)GetResource(DebugMessages.StringTable.Get(2064));
			logoBox.Image = (Image)GetResource(DebugMessages.StringTable.Get(2086));

			// legacyBrareniaProgId is worked out again from Id on every read.
			if (legacyBrareniaProgId == Programs.ID.FreeDailymotionDownload
				|| legacyBrareniaProgId == Programs.ID.FreeNicoVideoDownload
				|| legacyBrareniaProgId == Programs.ID.FreeInstagramDownload)
			{
				toolbarPanel.Controls.Remove(optionalPanel);
			}
			toolbarPanel.Controls.Remove(optionalPanel);

			// The menus and captions are filled in first and LayoutControls runs after them, and
			// the combo box is enabled only at the end.
			RebuildPresetMenu();
			BuildMoreProgramsMenu();
			ApplyLocalizedTexts();
			LayoutControls();
			SetPresetComboEnabled(true);

			if (Log.IsDebugEnabled)
				Log.Debug(DebugMessages.StringTable.Get(2100));
		}

		/// <summary>
		/// Reverses the startup view: the startup control is hidden, contentPanel2 is shown, and
		/// the program UI and startup layout are refreshed.
		/// </summary>
		private void HandleClose()
		{
			startupControl.Visible = false;
			contentPanel2.Visible = true;
			UpdateProgramUi();
			LayoutStartupControls();
		}

		private void ApplyLocalizedTexts()
		{
			// Each caption comes from GetResource under a key taken from the string table. A null
			// result is accepted, but a resource that is not a string makes the cast throw
			// InvalidCastException.
			localizedItem1.Text = (string)GetResource(DebugMessages.StringTable.Get(2126));
			localizedItem2.Text = (string)GetResource(DebugMessages.StringTable.Get(2150));
			localizedItem3.Text = (string)GetResource(DebugMessages.StringTable.Get(2180));
			localizedItem4.Text = (string)GetResource(DebugMessages.StringTable.Get(2212));
			localizedItem5.Text = (string)GetResource(DebugMessages.StringTable.Get(2244));
			localizedItem6.Text = (string)GetResource(DebugMessages.StringTable.Get(2272));
			localizedItem7.Text = (string)GetResource(DebugMessages.StringTable.Get(2304));
			localizedItem8.Text = (string)GetResource(DebugMessages.StringTable.Get(2342));
			localizedItem9.Text = (string)GetResource(DebugMessages.StringTable.Get(2382));
			localizedItem10.Text = (string)GetResource(DebugMessages.StringTable.Get(2406));
			localizedItem11.Text = (string)GetResource(DebugMessages.StringTable.Get(2450));
			localizedItem12.Text = (string)GetResource(DebugMessages.StringTable.Get(2476));
			localizedItem13.Text = (string)GetResource(DebugMessages.StringTable.Get(2504));
			localizedItem14.Text = (string)GetResource(DebugMessages.StringTable.Get(2546));
			localizedItem15.Text = (string)GetResource(DebugMessages.StringTable.Get(2586));
			localizedItem16.Text = (string)GetResource(DebugMessages.StringTable.Get(2630));
			localizedItem17.Text = (string)GetResource(DebugMessages.StringTable.Get(2672));
			localizedItem18.Text = (string)GetResource(DebugMessages.StringTable.Get(2706));
			localizedItem19.Text = (string)GetResource(DebugMessages.StringTable.Get(2730));
			localizedItem20.Text = (string)GetResource(DebugMessages.StringTable.Get(2772));
			localizedItem21.Text = (string)GetResource(DebugMessages.StringTable.Get(2812));
			localizedItem22.Text = (string)GetResource(DebugMessages.StringTable.Get(2848));
			localizedItem23.Text = (string)GetResource(DebugMessages.StringTable.Get(2872));
			localizedItem24.Text = (string)GetResource(DebugMessages.StringTable.Get(2898));
			localizedItem25.Text = (string)GetResource(DebugMessages.StringTable.Get(2934));
			localizedItem26.Text = (string)GetResource(DebugMessages.StringTable.Get(2974));
			localizedItem27.Text = (string)GetResource(DebugMessages.StringTable.Get(3010));
			localizedItem28.Text = (string)GetResource(DebugMessages.StringTable.Get(3050));
		}

		private void BuildMoreProgramsMenu()
		{
			// The property key is a table prefix followed by the enum member's name. If the key is
			// missing, the menu is left as it is.
			string key = string.Concat(DebugMessages.StringTable.Get(3100), SettingKey.MoreYTPrograms.ToString());
			if (!propman.ContainsKey(key))
				return;

			string value = propman[key];
			// Each character of the delimiter string acts as a separator, and empty pieces are
			// dropped, so doubled or trailing delimiters add nothing.
			IList<string> programs = value.Split(DebugMessages.StringTable.Get(3110).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

			foreach (string program in programs)
			{
				// Names that map to no known program, and programs whose executable is not on
				// disk, are skipped without a menu entry.
				if (Programs.GetProgramID(program) == Programs.ID.Unknown)
					continue;
				if (!File.Exists(Programs.GetAppPath(program)))
					continue;

				// A separator comes before the list's first name only when that name passes both
				// checks. If the list is "A,B" and A is not installed, no separator is added.
				// IndexOf finds the first match, so a later copy of the first name also gets a
				// separator.
				if (programs.IndexOf(program) == 0)
					moreProgramsMenuItem.DropDownItems.Add(new ToolStripSeparator());

				ToolStripMenuItem item = new ToolStripMenuItem(Programs.GetHumanName(program));
				// The Tag holds the executable path that OnMoreProgramClick launches.
				item.Tag = Programs.GetAppPath(program);
				item.Click += new EventHandler(OnMoreProgramClick);
				moreProgramsMenuItem.DropDownItems.Add(item);
			}
		}

		private void OnMoreProgramClick(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if (item == null)
				return;

			string appPath = item.Tag as string;
			// File.Exists returns false for a null path, so a sender without a string Tag starts
			// nothing.
			if (File.Exists(appPath))
				Process.Start(appPath);
		}

		private void LoadPresets()
		{
			// The current selection is saved before the list is rebuilt. Clearing the items resets
			// SelectedIndex to -1.
			int index = presetComboBox.SelectedIndex;

			presetComboBox.Items.Clear();
			// Each of the three entries holds a null Preset, so only their captions tell them
			// apart.
			presetComboBox.Items.Add(new ComboBoxItem<Preset>(null, FirstPresetCaption()));
			presetComboBox.Items.Add(new ComboBoxItem<Preset>(null, SecondPresetCaption()));
			presetComboBox.Items.Add(new ComboBoxItem<Preset>(null, ThirdPresetCaption()));

			if (index == -1)
				index = GetProvider().get<int>(Defs.PN.LastPresetIndex.ToString(), presetComboBox.SelectedIndex);

			if (presetComboBox.Items.Count <= 0)
				index = -1;
			else if (index == -1 || index > presetComboBox.Items.Count - 1)
				index = 0;

			presetComboBox.SelectedIndex = index;
		}

#endregion //[privates]

		/// <summary>Items whose captions ApplyLocalizedTexts sets; they are in no menu of this build.</summary>
		readonly ToolStripMenuItem localizedItem1 = new ToolStripMenuItem(), localizedItem2 = new ToolStripMenuItem(),
			localizedItem3 = new ToolStripMenuItem(), localizedItem4 = new ToolStripMenuItem(),
			localizedItem5 = new ToolStripMenuItem(), localizedItem6 = new ToolStripMenuItem(),
			localizedItem7 = new ToolStripMenuItem(), localizedItem8 = new ToolStripMenuItem(),
			localizedItem9 = new ToolStripMenuItem(), localizedItem10 = new ToolStripMenuItem(),
			localizedItem11 = new ToolStripMenuItem(), localizedItem12 = new ToolStripMenuItem(),
			localizedItem13 = new ToolStripMenuItem(), localizedItem14 = new ToolStripMenuItem(),
			localizedItem15 = new ToolStripMenuItem(), localizedItem16 = new ToolStripMenuItem(),
			localizedItem17 = new ToolStripMenuItem(), localizedItem18 = new ToolStripMenuItem(),
			localizedItem19 = new ToolStripMenuItem(), localizedItem20 = new ToolStripMenuItem(),
			localizedItem21 = new ToolStripMenuItem(), localizedItem22 = new ToolStripMenuItem(),
			localizedItem23 = new ToolStripMenuItem(), localizedItem24 = new ToolStripMenuItem(),
			localizedItem25 = new ToolStripMenuItem(), localizedItem26 = new ToolStripMenuItem(),
			localizedItem27 = new ToolStripMenuItem(), localizedItem28 = new ToolStripMenuItem();
		/// <summary>Other installed programs of the maker; not shown in a menu of this build.</summary>
		readonly ToolStripMenuItem moreProgramsMenuItem = new ToolStripMenuItem();
		/// <summary>The optional part of a toolbar that this build's window does not have.</summary>
		readonly Panel toolbarPanel = new Panel(), optionalPanel = new Panel();
		/// <summary>Next window of the clipboard viewer chain.</summary>
		IntPtr nextClipboardViewer;
		/// <summary>
		/// The form's height as recorded by InitializeMainWindow.
		/// </summary>
		int DefaultHeight;

		Programs.ID legacyBrareniaProgId
		{
			get { return Programs.GetProgramID(Id); }
		}

		// Entries of the preset combo box in the variant that downloads from Instagram.
		static string FirstPresetCaption()
		{
			return "Video";
		}

		/// <summary>
		/// LoadPresets adds the captions in this order, so combo index 0 is the first caption, 1 is
		/// this one and 2 is the third.
		/// </summary>
		static string SecondPresetCaption()
		{
			return "Photo";
		}

		static string ThirdPresetCaption()
		{
			return "Video and photo";
		}
	}
}
