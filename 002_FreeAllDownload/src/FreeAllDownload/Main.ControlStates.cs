/*
 * Keeps the main window's controls in step with the preset list and the download list. The preset
 * combobox is rebuilt from the loaded presets, with an optional leading automatic entry whose
 * preset is taken from the saved desired quality. The other methods walk the items in downloadView
 * and derive button visibility, enabled flags, menu states and the empty-list hint from the item
 * states. The methods that marshal through Invoke can be called from worker threads, and
 * UpdateControlStates also serialises its work on lockObject. When the cancel button disappears,
 * UpdateCancelButtonState resets overall progress and sleep mode.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using AlnoZa.Presets;
using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;

namespace FreeAllDownload
{
	public partial class Main : DvsMain
	{
		/// <summary>
		/// Fill action combobox and select the last used preset.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeActionCombo()
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace("InitializeActionCombo: bgn");
			}

			// Instagram builds its list through LoadPresets instead, so none of the steps below
			// run for it.
			if (Programs.GetProgramID(Id) == Programs.ID.FreeInstagramDownload)
			{
				LoadPresets();
				return;
			}

			// The current selection is read before Clear, so a rebuild keeps the same position
			// where it still exists.
			int index = presetComboBox.SelectedIndex;
			presetComboBox.Items.Clear();

			if (Programs.GetProgramID(Id) == Programs.ID.FreeYTVDownloader
				|| Programs.GetProgramID(Id) == Programs.ID.FreeDailymotionDownload
				|| Programs.GetProgramID(Id) == Programs.ID.FreeCoubDownload)
			{
				// The automatic entry carries a null preset and always sits at index 0;
				// LoadDesiredPresetSelection may later fill in its preset.
				presetComboBox.Items.Add(new AlnoZa.Utils.ComboBoxItem<Preset>(null, AutoPresetTitle));
			}

			SetActionComboItems(presets.Presets);

			if (index == -1)
			{
				// The saved index is used only when nothing was selected before the rebuild.
				index = GetProvider().get<int>(Defs.PN.LastPresetIndex.ToString(), presetComboBox.SelectedIndex);
			}

			if (presetComboBox.Items.Count > 0)
			{
				// Out-of-range indexes fall back to the first item; for example, a saved index of
				// 5 with 3 items becomes 0.
				if (index == -1 || index > presetComboBox.Items.Count - 1)
				{
					index = 0;
				}
			}
			else
			{
				// An empty list can only take -1, which means no selection.
				index = -1;
			}
			presetComboBox.SelectedIndex = index;

			LoadDesiredPresetSelection();
		}

		/// <summary>
		/// Set action combobox items.
		/// </summary>
		/// <param name="presets">List of preset collection.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetActionComboItems(IList<Preset> presets)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace("SetActionComboItems: bgn");
			}

			// Removing the handler before adding it back means repeated calls leave OnPresetComboSelectedIndexChanged
			// attached exactly once.
			presetComboBox.SelectedIndexChanged -= OnPresetComboSelectedIndexChanged;

			ResourceManager resManager = new ResourceManager("AlnoZa.Resources.CommonData", typeof(AlnoZa.Resources.CommonData).Assembly);

			foreach (Preset p in presets)
			{
				// This text is the fallback caption; the Action_DownloadVideoFrom text is joined
				// directly to the category, then a space and the preset name follow.
				string def = string.Format("{0}{1} {2}", AlnoZa.Resources.CommonData.Action_DownloadVideoFrom, p.Category, p.Name);

				string actionLabel = p.Name.Contains(AlnoZa.Resources.PresetsTitle.preset_name)
						? AlnoZa.Resources.CommonData.Action_ExtractAudioOriginal
						: AlnoZa.Resources.CommonData.Action_DownloadVideo;

				// The lookup key has the form "Category: label", and the label depends on whether
				// the preset name contains the preset_name text.
				string key = string.Format("{0}: {1}", p.Category, actionLabel);
				string locStr = resManager.GetString(key);
				// GetString returns null for a missing key, so such presets, or ones with an empty
				// string, fall back to the composed caption.
				presetComboBox.Items.Add(new AlnoZa.Utils.ComboBoxItem<Preset>(p, string.IsNullOrEmpty(locStr) ? def : locStr));
			}
			presetComboBox.SelectedIndexChanged += OnPresetComboSelectedIndexChanged;
			if (Log.IsTraceEnabled)
			{
				Log.Trace("SetActionComboItems: end");
			}
		}

		/// <summary>
		/// Put the preset of the desired video quality into the first combobox item.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadDesiredPresetSelection()
		{
			Preset currentPreset = null;
			// Only the first item can be the automatic entry, so any other selection leaves the
			// items alone.
			if (presetComboBox.SelectedIndex != 0)
			{
				return;
			}
			// These two programs are the ones here whose automatic entry gets a preset; for other
			// programs it keeps its null value.
			if (Programs.GetProgramID(Id) != Programs.ID.FreeYTVDownloader
				&& Programs.GetProgramID(Id) != Programs.ID.FreeDailymotionDownload)
			{
				return;
			}

			int curDesiredQuality = GetProvider().getInt(Defs.PN.DesiredVideoQuality.ToString());
			// A stored quality outside the bounds of presetCollection leaves the automatic entry
			// with a null preset.
			if ((curDesiredQuality >= 0) && (curDesiredQuality < presetCollection.Presets.Count))
			{
				currentPreset = presetCollection.Presets[curDesiredQuality];
			}
			(presetComboBox.Items[0] as AlnoZa.Utils.ComboBoxItem<Preset>).Value = currentPreset;
		}

		/// <summary>
		/// Update main window buttons.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateControlStates()
		{
			if (InvokeRequired)
			{
				// Invoke blocks until the UI thread has run the update, and then this call
				// returns.
				Invoke(new NoArgCallback(UpdateControlStates));
				return;
			}

			lock (lockObject)
			{
				bool cancelWasVisible = cancelAllButton.Visible;
				bool canStart = false, downloading = false, opening = false;

				// Each flag only ever switches on, and the loop stops early once all three have
				// been seen.
				foreach (DliItem item in downloadView.Items)
				{
					if (CanStartItem(item, false))
					{
						canStart = true;
					}
					if (item.IsDownloading)
					{
						downloading = true;
					}
					if (item.State == DliItem.ItemState.Opening)
					{
						opening = true;
					}
					if (canStart && downloading && opening)
					{
						break;
					}
				}

				// Because && binds tighter than ||, downloading alone makes the window busy, while
				// opening does so only when auto download is on.
				bool busy = downloading || opening && autoDownloadEnabled;
				if (busy) {
					cancelAllButton.Visible = true;
					downloadButton.Visible = false;
				} else {
					downloadButton.Visible = true;
					cancelAllButton.Visible = false;
				}
				// The enabled state is set even while the button is hidden, so it is already
				// correct when the button reappears.
				downloadButton.Enabled = canStart;
				if (downloadButton.Visible) {
					// Once the window is idle, auto download is switched off and queued pending
					// items are dropped.
					autoDownloadEnabled = false;
				}
				if (downloadButton.Visible) {
					pendingItems.Clear();
				}
				// While downloads can be cancelled, the preset choice is locked.
				SetPresetComboEnabled(!cancelAllButton.Visible);
				appExtender.DoAction(Defs.ACT.UpdateSize, this, EstimateTotalSize(), null, null);
				// The visibility captured before the changes lets the callee detect the switch
				// from busy to idle.
				UpdateCancelButtonState(cancelWasVisible);
			}
		}

		/// <summary>
		/// Enable the download button if any item can be started or is being opened with a known title.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RefreshOpeningItemsState()
		{
			if (InvokeRequired)
			{
				Invoke(new PlainCallback(RefreshOpeningItemsState));
				return;
			}

			if (Log != null && Log.IsTraceEnabled)
			{
				Log.Trace("RefreshOpeningItemsState: bgn");
			}

			// While the cancel button is shown, the download button is hidden, so there is nothing
			// to refresh.
			if (!downloadButton.Visible)
			{
				return;
			}

			foreach (DliItem item in downloadView.Items) {
				// Unlike UpdateControlStates, an item that is still opening counts as startable
				// once its title is known.
				if (CanStartItem(item, false)
					|| (item.State == DliItem.ItemState.Opening && !string.IsNullOrEmpty(item.Title)))
				{
					downloadButton.Enabled = true;
					return;
				}
			}
			downloadButton.Enabled = false;
		}

		/// <summary>
		/// Update context menu items.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateMenuStates()
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace("UpdateListMenu: bgn");
			}

			bool active = false, paused = false;

			foreach (DliItem item in downloadView.Items)
			{
				// Downloading, Processing and Enqueued all count as active; every other state
				// except Paused counts as neither.
				if (item.State == DliItem.ItemState.Downloading
					|| item.State == DliItem.ItemState.Processing
					|| item.State == DliItem.ItemState.Enqueued)
				{
					active = true;
				}
				else if (item.State == DliItem.ItemState.Paused)
				{
					paused = true;
				}
				if (active && paused)
				{
					break;
				}
			}

			// The first pass covers the whole list, and the second pass reuses the flags for the
			// selected items only.
			downloadMenuItem2.Enabled = active;
			pauseMenuItem.Enabled = active;
			removeMenuItem.Enabled = paused;
			cancelMenuItem.Enabled = paused;

			active = false;
			paused = false;

			foreach (DliItem item in downloadView.SelectedItems)
			{
				if (item.State == DliItem.ItemState.Downloading
					|| item.State == DliItem.ItemState.Processing
					|| item.State == DliItem.ItemState.Enqueued)
				{
					active = true;
				}
				else if (item.State == DliItem.ItemState.Paused)
				{
					paused = true;
				}
				if (active && paused)
				{
					break;
				}
			}

			clearMenuItem.Enabled = active;
			retryMenuItem.Enabled = paused;
		}

		/// <summary>
		/// Update the hint shown while the list is empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateEmptyState()
		{
			if (InvokeRequired)
			{
				Invoke(new ParameterlessAction(UpdateEmptyState));
				return;
			}

			if (Log != null)
			{
				Log.Trace("UpdateEnterVideoLinkLbl: bgn");
			}

			// The startup control is hidden first so that the check on the next line sees its new
			// visibility.
			if (downloadView.Items.Count != 0)
			{
				startupControl.Visible = false;
			}

			// The panel shows only when the list is empty, the form is visible, the startup
			// control is hidden and no wait form is showing.
			contentPanel2.Visible = downloadView.Items.Count == 0 && this.Visible && !startupControl.Visible && (null == waitForm || !waitForm.Visible);
			UpdateProgramUi();
			LayoutStartupControls();
			emptyLabel.Visible = downloadView.Items.Count == 0 && this.Visible;
		}

		/// <summary>Caption of the first format entry, whose preset is chosen from the desired quality.</summary>
		const string AutoPresetTitle = "Auto";
		/// <summary>
		/// Guards the body of UpdateControlStates so that item scanning and button changes happen
		/// as one step.
		/// </summary>
		readonly object lockObject = new object();
		/// <summary>The list menu of another variant of the window (UpdateMenuStates); not shown in this build.</summary>
		readonly ToolStripMenuItem downloadMenuItem2 = new ToolStripMenuItem(), pauseMenuItem = new ToolStripMenuItem(),
			removeMenuItem = new ToolStripMenuItem(), cancelMenuItem = new ToolStripMenuItem(),
			clearMenuItem = new ToolStripMenuItem(), retryMenuItem = new ToolStripMenuItem();
		/// <summary>Hint for the empty list; this build shows contentPanel2 instead.</summary>
		readonly Label emptyLabel = new Label();

		/// <summary>
		/// When the cancel button goes away, the run has ended: the overall progress is cleared and
		/// the computer may sleep again.
		/// </summary>
		private void UpdateCancelButtonState(bool cancelWasVisible)
		{
			// Acts only on the switch from visible to hidden; a cancel button that stays hidden or
			// stays shown changes nothing.
			if (!cancelWasVisible || cancelAllButton.Visible)
				return;
			RefreshTotalProgress(true);
			_UpdateSleepMode();
		}
	}
}
