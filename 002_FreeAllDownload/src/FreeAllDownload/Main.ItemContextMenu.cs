/*
 * Drives the download list's context menu and the intake of typed or dropped links.
 * UpdateItemMenus recomputes every entry from the current selection and the item states, and
 * rebuilds the preset submenu from presetCollection when presets are allowed. Each preset entry
 * carries its Preset in Tag. A click maps that Preset back to its index in the same collection,
 * and ApplyPresetToItems uses that index to pick a stream per selected item. ProcessUrl turns a
 * file path into the file's text, logs the result and hands any non-empty text to ProcessUrls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using Comp = AlnoZa.Presets;
using Sys = System;
using VU = AlnoZa.VideoUtils;
using Dvs = AlnoZa;
using Lib = AlnoZa.AppFx;
using AlnoZa.AppFx;
using System.Windows.Forms.VisualStyles;
using System.Diagnostics;
using AlnoZa.YouTubeResources;
using System.Windows.Forms.Design;
using AlnoZa.TroubleShooter;

namespace FreeAllDownload
{
    public partial class Main : AlnoZa.AppFx.DvsMain
    {
        /// <summary>
        /// Every entry's state is derived from scratch, so the method can run again whenever the
        /// selection or item states change; the paste entry simply mirrors the paste button.
        /// </summary>
        private void UpdateItemMenus()
        {
            int countSelected = this.downloadView.SelectedItems.Count;
            this.pasteItem.Enabled = this.pasteButton.Enabled;
            this.clearListItem.Enabled = this.HasPendingItems();
            this.removeSelectedItem.Enabled = countSelected > 0;
            this.addAgainItem.Enabled = countSelected > 0;
            // Retry looks at the whole list, not the selection, and stays disabled while
            // finishPending is set.
            this.retryItem.Enabled = this.HasFailedItems() && !this.finishPending;
            this.copyTitlesItem.Enabled = countSelected > 0;
            this.copyLinksItem.Enabled = countSelected > 0;
            this.openInBrowserItem.Enabled = countSelected > 0;
            this.editTitleItem.Enabled = countSelected > 0;
            // Checking Visible keeps a hidden tags entry disabled even when items are selected.
            this.editTagsItem.Enabled = this.editTagsItem.Visible && countSelected > 0;
            bool showPlayItem = false;
            if (countSelected == 1)
            {
                // The cast uses as, so UserData that is not a DliItemInfo gives null and leaves
                // the play entry hidden.
                Dvs.Utils.DliItemInfo itemInfo = this.downloadView.SelectedItems[0].UserData as Dvs.Utils.DliItemInfo;
                if (itemInfo != null && !string.IsNullOrEmpty(Path.GetExtension(itemInfo.OutputFileNameAfterDownloading)))
                {
                    // The caption is updated even when the item is not Completed, for example a
                    // Ready item with an output name that has an extension: the text changes but
                    // the entry stays hidden.
                    showPlayItem = this.downloadView.SelectedItems[0].State == Dvs.Utils.DliItem.ItemState.Completed;
                    // The item's caption follows the output file's kind: play video for a
                    // video file, play audio otherwise.
                    if (Dvs.Utils.VideoDefs.IsVideoFormat(itemInfo.OutputFileNameAfterDownloading))
                    {
                        this.playDownloadedItem.Text = (string)GetPlayDownloadedVideoText();
                    }
                    else
                    {
                        this.playDownloadedItem.Text = (string)GetPlayDownloadedAudioText();
                    }
                }
            }
            // The play item is shown only when exactly one item is selected, it has completed,
            // and its output name has an extension; any other selection hides it.
            this.playDownloadedItem.Visible = showPlayItem;
            // Enabled when any selected item is Opening, PreReady or Ready.
            this.chooseFolderItem.Enabled = this.HasStartableItems();
            // Presets menu is enabled only when no selected item is active and at least one
            // selected item is not in playlistStore.Items.
            this.presetsMenu.Enabled = this.HasItemOutsideSelection();
            // RebuildPresetMenu can disable the menu again when no preset passes its filter.
            if (this.presetsMenu.Enabled)
            {
                this.RebuildPresetMenu();
            }
            this.redetectItem.Enabled = this.HasReadySingleItems();
        }
        /// <summary>
        /// Multi-items are ignored; only a single item in the Ready state enables Redetect.
        /// </summary>
        private bool HasReadySingleItems()
        {
            // Stops at the first non-multi Ready item; a selection made only of multi-items, or an
            // empty one, gives false.
            foreach (Dvs.Utils.DliItem dmItem in this.downloadView.SelectedItems)
            {
                if (dmItem.IsMultiItem)
                {
                    continue;
                }
                if (dmItem.State == Dvs.Utils.DliItem.ItemState.Ready)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Scans every item in the list, not just the selection: any state other than Completed,
        /// Cancelled or Failed counts as pending; an empty list gives false.
        /// </summary>
        private bool HasPendingItems()
        {
            foreach (Dvs.Utils.DliItem dmItem in this.downloadView.Items)
            {
                if (dmItem.State == Dvs.Utils.DliItem.ItemState.Completed)
                {
                    continue;
                }
                if (dmItem.State == Dvs.Utils.DliItem.ItemState.Cancelled)
                {
                    continue;
                }
                if (dmItem.State == Dvs.Utils.DliItem.ItemState.Failed)
                {
                    continue;
                }
                return true;
            }
            return false;
        }
        private bool HasItemOutsideSelection()
        {
            bool ret = false;
            // An active item returns false at once, even if an earlier item had already set ret;
            // an empty selection gives false.
            foreach (Dvs.Utils.DliItem dmItem in this.downloadView.SelectedItems)
            {
                if (DownloadTools.DownloadHelpers.IsItemActive(dmItem))
                {
                    return false;
                }
                if (!this.playlistStore.Items.Contains(dmItem))
                {
                    ret = true;
                }
            }
            return ret;
        }
        private bool HasStartableItems()
        {
            foreach (Dvs.Utils.DliItem dmItem in this.downloadView.SelectedItems)
            {
                if (dmItem.State == Dvs.Utils.DliItem.ItemState.Opening
                    || dmItem.State == Dvs.Utils.DliItem.ItemState.PreReady
                    || dmItem.State == Dvs.Utils.DliItem.ItemState.Ready)
                {
                    return true;
                }
            }
            return false;
        }
        private void RebuildPresetMenu()
        {
            // Old entries are dropped before repopulating, and their Click handlers go with them.
            this.presetsMenu.DropDownItems.Clear();
            List<Comp.Preset> found = new List<Comp.Preset>();

            foreach (Comp.Preset p in this.presetCollection.Presets)
            {
                if (!this.HasSelectedItemsForPreset(p))
                {
                    continue;
                }
                // Skips a preset already added, so a preset listed twice in the collection yields
                // one entry.
                if (found.IndexOf(p) >= 0)
                {
                    continue;
                }
                found.Add(p);

                ToolStripMenuItem item;
                // Entry names count from the current submenu size, e.g. the third entry added is
                // named presetMenuItem3.
                CreateFormatMenuItem(p.Name, out item);
                // Tag is how OnPresetMenuClick gets back to the Preset.
                item.Tag = p;
                item.Click += OnPresetMenuClick;

                this.presetsMenu.DropDownItems.Add(item);
            }

            // No matching preset leaves an empty submenu, so it is disabled.
            if (this.presetsMenu.DropDownItems.Count == 0)
            {
                this.presetsMenu.Enabled = false;
            }
        }
        /// <summary>
        /// Appends a table suffix to the name when the lowercased extension equals a table string,
        /// then fills a table format string with the name and the description.
        /// </summary>
        private static string BuildPresetLabel(object o)
        {
            string name = ((Comp.Preset)o).Name;
            if (((Comp.Preset)o).Extension.ToLower() == DebugMessages.StringTable.Get(13332))
            {
                name = name + DebugMessages.StringTable.Get(13342);
            }
            return string.Format(DebugMessages.StringTable.Get(13350), name, ((Comp.Preset)o).Description);
        }
        private void OnPresetMenuClick(object sender, EventArgs e)
        {
            Comp.Preset p = (sender as ToolStripMenuItem).Tag as Comp.Preset;
            if (null != p)
            {
                // A preset missing from the collection gives -1, which ApplyPresetToItems ignores.
                int indexOfPreset = this.presetCollection.Presets.IndexOf(p);
                this.ApplyPresetToItems(this.downloadView.SelectedItems, indexOfPreset);
            }
        }
        /// <summary>
        /// presetIndex is an index into presetCollection.Presets; a negative value is ignored. Active
        /// items are left untouched.
        /// </summary>
        private void ApplyPresetToItems(IList<Dvs.Utils.DliItem> items, int presetIndex)
        {
            if (presetIndex >= 0)
            {
                foreach (Dvs.Utils.DliItem dmItem in items)
                {
                    if (DownloadTools.DownloadHelpers.IsItemActive(dmItem))
                    {
                        continue;
                    }
                    // The stream choice also depends on the PreferMP4 setting, read again for each
                    // item.
                    DownloadTools.DownloadHelpers.SelectStreamForPreset(this.presetCollection.Presets, presetIndex, dmItem, this.GetProvider().getBool(SettingKey.PreferMP4.ToString()));
                    Dvs.Utils.DliItemInfo itemInfo;
                    // Only multi-items with readable info store the index as their playlist
                    // default and get their size re-estimated; single items only get the stream
                    // selection.
                    if (dmItem.IsMultiItem && DownloadTools.DownloadHelpers.TryGetInfo(dmItem, out itemInfo))
                    {
                        itemInfo.DefaultFormatForPlaylist = presetIndex;
                        DownloadTools.DownloadHelpers.UpdateEstimatedSize(dmItem, false);
                    }
                }
            }
        }
        private void CreateFormatMenuItem(string text, out ToolStripMenuItem item)
        {
            item = new ToolStripMenuItem();
            // CountLabelFormat gives names such as presetMenuItem1 from the entry count plus one.
            item.Name = String.Format(CountLabelFormat, this.presetsMenu.DropDownItems.Count + 1);
            item.Size = new Size(164, 22);
            item.Text = text;
        }
        /// <summary>
        /// True when any stream definition has the video format mapped from the preset's extension
        /// and the DR standard derived from the preset's VideoHeight; null info or a null or empty
        /// stream list gives false.
        /// </summary>
        private bool StreamsMatchPreset(
            Comp.Preset preset,
            Dvs.Utils.DliItemInfo info)
        {
            if (info == null)
            {
                return false;
            }
            if (info.StreamDefs == null)
            {
                return false;
            }
            if (info.StreamDefs.Count == 0)
            {
                return false;
            }
            foreach (Dvs.Utils.VssHelpers.StreamDef stream in info.StreamDefs)
            {
                if (Dvs.Utils.MediaFormatHelper.GetFormatByExt(preset.Extension) != stream.VideoFormat)
                {
                    continue;
                }
                if (Dvs.Utils.VssHelpers.GetDRStandard((uint)preset.VideoHeight) != stream.DRStandard)
                {
                    continue;
                }
                return true;
            }
            return false;
        }
        private void ProcessUrl(String pUrl, bool cert = false, bool nohist = false)
        {
            DvsMain.Log.Debug(DebugMessages.StringTable.Get(13374) + pUrl);
            // NormalizeUrl may return null, or a whole file's text holding several links.
            String url = NormalizeUrl(pUrl);
            // Runs even when the normalized text is null or empty, so the accepted-URL log can
            // record an empty value.
            OnUrlAccepted(url);
            if (!string.IsNullOrEmpty(url))
            {
                // Only non-empty text is processed; the cert and nohist flags pass through and the
                // remaining three arguments are fixed as true, false, false.
                ProcessUrls(url, cert, nohist, true, false, false);
            }
            DvsMain.Log.Debug(DebugMessages.StringTable.Get(13410));
        }

        const string CountLabelFormat = "presetMenuItem{0}";
        /// <summary>
        /// The menu is built from this collection and clicks look indices up in it, so both must
        /// use the same list.
        /// </summary>
        readonly Comp.PresetCollection presetCollection = new Comp.PresetCollection();

        /// <summary>
        /// A path to a file (a dropped file, an imported or command-line list) gives the text of
        /// that file, one or more links; anything else is taken as the link itself.
        /// </summary>
        private string NormalizeUrl(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            // Trimming first lets a path with surrounding whitespace still be found by
            // File.Exists.
            path = path.Trim();
            // The file's text is trimmed but not split, so multiple links travel on as one string.
            return File.Exists(path) ? File.ReadAllText(path).Trim() : path;
        }

        private void OnUrlAccepted(string url)
        {
            DvsMain.Log.Debug("Accepted: " + url);
        }
    }
}
