/*
 * Builds and handles the menus of the main download window. The quality submenu is filled with one
 * entry per preset, and the position of the clicked entry is stored as the DesiredVideoQuality
 * setting; on opening, that same position is read back to check the entry, so the menu order and
 * the stored number must stay in step. The "analyze completed items" action collects finished
 * downloads and scans their tags on a worker thread behind a modal progress form. Other handlers
 * export URLs, edit the popular list, open links and tools, and set the interval of the history
 * clearing timer.
 */
namespace FreeAllDownload
{
  using AlnoZa.AppFx;
  using AlnoZa.DialogForms;
  using AlnoZa.Presets;
  using AlnoZa.RockIdHelper;
  using AlnoZa.Utils;
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Resources;
  using System.Runtime.CompilerServices;
  using System.Text;
  using System.Threading;
  using System.Windows.Forms;

  public partial class Main : DvsMain
  {
    /// <summary>
    /// Writes only after the save dialog returns OK. URLs from playlistStore.GetUrls() come first,
    /// then the Url of each stored item, each through its own format string, and the whole text
    /// goes to the chosen file in one write.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ExportUrls()
    {
      if (this.saveFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        StringBuilder builder = new StringBuilder();
        foreach (string url in this.playlistStore.GetUrls())
        {
          builder.AppendFormat(DebugMessages.StringTable.Get(25538), url);
        }
        foreach (DliItem item in this.playlistStore.Items)
        {
          builder.AppendFormat(DebugMessages.StringTable.Get(25552), item.Url);
        }
        StreamWriter writer = new StreamWriter(this.saveFileDialog.FileName);
        writer.Write(builder.ToString());
        writer.Close();
      }
    }

    /// <summary>
    /// ANDs each item's current Enabled state with a condition, so this can only turn items off,
    /// never on. HasConvertibleItems is reached only when the store has at least one item.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateMenuState2(object sender, EventArgs e)
    {
      this.removeSelectedMenuItem.Enabled = this.removeSelectedMenuItem.Enabled && (this.downloadView.SelectedItems.Count > 0);
      this.convertMenuItem.Enabled = this.convertMenuItem.Enabled && (this.playlistStore.Items.Count > 0) && this.playlistStore.HasConvertibleItems();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HandlePresetClick(object sender, EventArgs e)
    {
      // The sender must be a ToolStripMenuItem; a Tag that is not a string reaches
      // CheckLanguageMenuItem as null.
      string language = (sender as ToolStripMenuItem).Tag as string;
      this.CheckLanguageMenuItem(language);
    }

    /// <summary>
    /// Every call replaces the downloadMenuItem field. Entries are added in preset collection
    /// order, which fixes the indexes that UpdatePresetMenuState and OnPresetItemClicked use.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private ToolStripMenuItem BuildDownloadMenu()
    {
      this.downloadMenuItem = new ToolStripMenuItem((string)GetSetDefaultFormatText());
      this.downloadMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.OnPresetItemClicked);
      this.downloadMenuItem.DropDownOpening += new EventHandler(this.UpdatePresetMenuState);
      ResourceManager manager = new ResourceManager(DebugMessages.StringTable.Get(25566), typeof(AlnoZa.Resources.CommonData).Assembly);
      using (IEnumerator<AlnoZa.Presets.Preset> enumerator = this.presetCollection.Presets.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          AlnoZa.Presets.Preset current = enumerator.Current;
          string text = manager.GetString(current.Name);
          // Uses the localized name when the resource lookup gives text, and the preset's own Name
          // when it gives null or empty.
          ToolStripItem item = this.downloadMenuItem.DropDownItems.Add(String.IsNullOrEmpty(text) ? current.Name : text);
          // The preset itself is kept in Tag so that UpdatePresetMenuState can read its
          // VideoHeight.
          item.Tag = current;
        }
      }
      return this.downloadMenuItem;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private ToolStripMenuItem BuildOptionsMenu()
    {
      this.bestAudioMenuItem = new ToolStripMenuItem(DebugMessages.StringTable.Get(0x5d38));
      this.bestAudioMenuItem.Click += new EventHandler(this.RedetectSelected);
      return this.bestAudioMenuItem;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdatePresetMenuState(object sender, EventArgs e)
    {
      foreach (ToolStripItem item in this.downloadMenuItem.DropDownItems)
      {
        (item as ToolStripMenuItem).Checked = false;
        // An entry is disabled only when all three parts hold: the program is FreeYTVDownloader,
        // the preset's VideoHeight is 0, and presetComboBox.SelectedIndex is above 0. For example,
        // on that program with index 2 selected, a preset with height 0 is greyed out, while any
        // preset with height 720 stays enabled.
        item.Enabled = (Programs.GetProgramID(Id) != Programs.ID.FreeYTVDownloader) || ((item.Tag as AlnoZa.Presets.Preset).VideoHeight != 0) || !(this.presetComboBox.SelectedIndex > 0);
      }
      int qualityIndex = GetProvider().getInt(AlnoZa.AppFxApi.Defs.PN.DesiredVideoQuality.ToString());
      // Every check was cleared above, so a stored index past the end (5 with 4 entries) leaves no
      // entry checked.
      if (this.downloadMenuItem.DropDownItems.Count > qualityIndex)
      {
        (this.downloadMenuItem.DropDownItems[qualityIndex] as ToolStripMenuItem).Checked = true;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnPresetItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // Clicking the entry that is already checked changes nothing and starts no new collection.
      if ((e.ClickedItem as ToolStripMenuItem).Checked)
      {
        return;
      }
      // The entry's position is saved, not the preset, and it is persisted before the items are
      // collected again.
      GetProvider().set(AlnoZa.AppFxApi.Defs.PN.DesiredVideoQuality.ToString(), this.downloadMenuItem.DropDownItems.IndexOf(e.ClickedItem));
      this.WriteProviderValues();
      this.CollectItemsForDownload();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OpenHomePage(object sender, EventArgs e)
    {
      string url = DebugMessages.StringTable.Get(25636);
      // A return value of 0 from OpenUrlInBrowser is taken as failure and only logged.
      if (NetUtils.OpenUrlInBrowser(url) == 0)
      {
        DvsMain.Log.Error(string.Format(DebugMessages.StringTable.Get(25712), url, DebugMessages.StringTable.Get(25754)));
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnReportLogClick(object sender, EventArgs e)
    {
      Functions.RunLogReport();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnSysReportClick(object sender, EventArgs e)
    {
      base.Close();
      // Lets pending window messages, including the close, be processed before the tool starts.
      Application.DoEvents();
      Functions.LaunchTool(Programs.ToolID.DVSSysReport, DebugMessages.StringTable.Get(25782), false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AnalyzeCompletedItems(object sender, EventArgs e)
    {
      IList<DliItem> dliItems = new List<DliItem>();
      foreach (DliItem item in this.downloadView.Items)
      {
        // A multi-item with sub-items contributes only its completed sub-items and never itself. A
        // multi-item with no info or no sub-items falls through to the plain state check below.
        if (item.IsMultiItem && (item.UserData != null) && ((item.UserData as DliItemInfo).SubItems.Count != 0))
        {
          foreach (DliItem subItem in (item.UserData as DliItemInfo).SubItems)
          {
            if (subItem.State == DliItem.ItemState.Completed)
            {
              dliItems.Add(subItem);
            }
          }
          continue;
        }
        if (item.State == DliItem.ItemState.Completed)
        {
          dliItems.Add(item);
        }
      }
      if (dliItems.Count > 0)
      {
        // The field must be set before the thread starts, because ScanItemTags reports progress
        // and closes the dialog through it.
        this.gettingTagsForm = new GettingTagsForm(this) { IsAutoClosing = true };
        Thread thread = new Thread(new ParameterizedThreadStart(this.ScanItemTags));
        // The worker is started before ShowModal, which blocks until the form is closed.
        thread.Start(dliItems);
        this.gettingTagsForm.ShowModal(dliItems[0].Title);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ConfigurePopularList(object sender, EventArgs e)
    {
      IList<MediaFormatHelper.PopularListItem> popList = this.GetPopularItems();
      this.configurePopularListForm = new ConfigurePopularListForm(this);
      this.configurePopularListForm.ResetToDefaultClick += new AlnoZa.AppFxApi.VoidDelegate(this.RefreshPopularList);
      // The dialog returns the edited list. It must be a List<PopularListItem>, because it is cast
      // to one for the store.
      popList = this.configurePopularListForm.ShowModal(popList);
      this.PopulatePopularMenu(popList);
      this.playlistStore.PopularItems = (List<MediaFormatHelper.PopularListItem>) popList;
      this.playlistStore.Save();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ConfigureHistoryTimer()
    {
      // The default of 1 applies when no value is stored.
      int clearHistoryIndex = GetProvider().@get<int>(Main.SettingKey.ClearHistoryIndex.ToString(), 1);
      System.Windows.Forms.Timer timer = this.historyTimer;
      switch (clearHistoryIndex)
      {
        case 0:
          // 0 means one day, which is 86,400,000 ms.
          timer.Interval = (int) OneDayMilliseconds;
          return;

        case 1:
          // 1 means seven days, 7 × 86,400,000 = 604,800,000 ms.
          timer.Interval = 604800000;
          return;
      }
      // Any other index means twenty days, 1,728,000,000 ms, which still fits in Interval's int
      // (the int limit is about 24.8 days).
      timer.Interval = 1728000000;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnHistoryTimerTick(object sender, EventArgs e)
    {
      // The timer keeps firing, so history is cleared again after every full interval.
      this.ClearHistory();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ScanItemTags(object state)
    {
      DvsMain.Log.Debug(DebugMessages.StringTable.Get(25798));
      IList<DliItem> list = state as IList<DliItem>;
      if (list != null)
      {
        DictHelper dictHelper = new DictHelper();
        AlnoZa.RockIdHelper.RockIdHelper rockIdHelper = new AlnoZa.RockIdHelper.RockIdHelper();
        foreach (DliItem item in list)
        {
          DliItemInfo info = item.UserData as DliItemInfo;
          // The converted file is preferred; the downloaded file is used when no converted file
          // exists, and the item is skipped when neither exists.
          string fileName = File.Exists(info.OutputFileNameAfterConversion) ? info.OutputFileNameAfterConversion : info.OutputFileNameAfterDownloading;
          if (!File.Exists(fileName))
          {
            continue;
          }
          this.gettingTagsForm.SetScannedFileName(Path.GetFileName(fileName));
          int code = rockIdHelper.Analyze(fileName, dictHelper);
          this.LookupTagsForItem(info.ConvItem.Info as TagsInfo, code, dictHelper, true);
          // The shared dictionary is emptied so that one file's analysis results do not carry over
          // into the lookup for the next file.
          dictHelper.Clear();
        }
        // CloseForm also works before the form's handle exists (the scan can end first), so the
        // form then does not open at all.
        if (this.gettingTagsForm != null)
        {
          this.gettingTagsForm.CloseForm();
        }
      }
      // Saves the metadata after all lookups, still on the worker thread.
      this.SaveItemsConversionMetadata(list);
      DvsMain.Log.Debug(DebugMessages.StringTable.Get(25886));
    }

  /// <summary>
  /// 24 × 60 × 60 × 1000 = 86,400,000, the one-day interval used by ConfigureHistoryTimer.
  /// </summary>
  const long OneDayMilliseconds = 24L * 60 * 60 * 1000;
  /// <summary>The quality submenu of a row's format menu (BuildDownloadMenu).</summary>
  ToolStripMenuItem downloadMenuItem;
  /// <summary>The "best audio" entry of a row's format menu (BuildOptionsMenu).</summary>
  ToolStripMenuItem bestAudioMenuItem;
  /// <summary>
  /// Kept from the latest ConfigurePopularList call; each call replaces it with a new dialog.
  /// </summary>
  ConfigurePopularListForm configurePopularListForm;
  }
}
