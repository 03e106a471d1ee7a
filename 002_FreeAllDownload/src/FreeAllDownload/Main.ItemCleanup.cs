/*
 * Cancels and cleans up download items in the main form. ProcessDownloadItem looks up an item's
 * info and deletes its output files through DeleteItemFiles without a state reset. It then cancels
 * unfinished sub-items of a multi-item and settles the parent as completed or failed, or cancels a
 * single item, and refreshes the view. Called with its default, DeleteItemFiles finishes with
 * ResetItemState, which puts the item or one sub-item back to a ready state with zero progress.
 * Separate helpers parse version text, move a file over an existing one with numeric result codes,
 * and fetch a string from the update directory through an optional proxy.
 */
namespace FreeAllDownload
{
    using System;
    using System.IO;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;   
    using AlnoZa.AppFx;
    using AlnoZa.Utils;
    using DownloadTools;

    public partial class Main : DvsMain
    {
        [MethodImpl(MethodImplOptions.NoInlining)]private void ProcessDownloadItem(DliItem item, bool notify)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.GetString(17624));
            }
            DliItemInfo itemInfo;
            // When no info can be found, the method returns before touching files, states or the
            // view.
            if (!DownloadHelpers.TryGetInfo(item, out itemInfo))
            {
                return;
            }
            // Passing false stops DeleteItemFiles from resetting states to ready, so the loop
            // below still sees which sub-items had completed.
            DeleteItemFiles(item, false);
            // A multi-item whose SubItems is null or empty takes the else branch and is simply
            // marked Cancelled.
            if (item.IsMultiItem && itemInfo.SubItems != null && GetListCount(itemInfo.SubItems) > 0)
            {
                // Example: sub-items Completed, Downloading and Failed become Completed, Cancelled
                // and Failed, and the parent becomes Completed; with no Completed sub-item the
                // parent becomes Failed.
                bool anyCompleted = false;
                foreach (DliItem subItem in itemInfo.SubItems)
                {
                    if (subItem.State == DliItem.ItemState.Completed)
                    {
                        anyCompleted = true;
                        continue;
                    }
                    if (subItem.State == DliItem.ItemState.Failed)
                    {
                        continue;
                    }
                    subItem.State = DliItem.ItemState.Cancelled;
                    UpdateItemView(subItem);
                }
                item.State = (anyCompleted ? DliItem.ItemState.Completed : DliItem.ItemState.Failed);
            }
            else
            {
                item.State = DliItem.ItemState.Cancelled;
            }
            UpdateItemView(item);
            FinishItem(item);
            downloadView.Refresh(true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]private void DeleteItemFiles(DliItem item, bool resetState = true)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.GetString(17660));
            }
            CreateDownloadHelper().RemoveTask(item, false);
            if (item.IsMultiItem)
            {
                // Only checked sub-items are visited; unchecked ones keep their tasks and files.
                foreach (DliItem subItem in (item.UserData as DliItemInfo).CheckedSubItems)
                {
                    if (subItem.State == DliItem.ItemState.Converting)
                    {
                        EnsureMediaConverter().removeTask(subItem.UserData);
                    }
                    // Each delete has its own try block, so a failure on the downloaded file still
                    // lets the converted file be attempted.
                    if (DownloadHelpers.IsItemActive(subItem))
                    {
                        try
                        {
                            File.Delete((subItem.UserData as DliItemInfo).OutputFileNameAfterDownloading);
                        }
                        catch
                        {
                        }
                        try
                        {
                            File.Delete((subItem.UserData as DliItemInfo).OutputFileNameAfterConversion);
                        }
                        catch
                        {
                        }
                    }
                }
                // Log files in the multi-item's output folder are removed once every checked
                // sub-item has been handled.
                DownloadHelpers.DeleteLogFiles((item.UserData as DliItemInfo).OutputFolder, false);
            }
            else
            {
                // For a single item the converter task is removed whatever the item's state.
                EnsureMediaConverter().removeTask(item.UserData);
                try
                {
                    File.Delete((item.UserData as DliItemInfo).OutputFileNameAfterDownloading);
                }
                catch
                {
                }
                try
                {
                    File.Delete((item.UserData as DliItemInfo).OutputFileNameAfterConversion);
                }
                catch
                {
                }
            }
            if (resetState)
            {
                // A sub-item id of zero makes ResetItemState reset the whole item rather than one
                // sub-item.
                ResetItemState(item, 0UL);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]private void ResetItemState(DliItem item, ulong subItemId)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.GetString(17710));
            }
            DliItemInfo itemInfo = null;
            if (!DownloadHelpers.TryGetInfo(item, out itemInfo))
            {
                return;
            }
            if (!item.IsMultiItem)
            {
                // Single items become VideoReady or AudioReady depending on ItemsReadyToDownload.
                item.State = (itemInfo.ItemsReadyToDownload ? DliItem.ItemState.VideoReady : DliItem.ItemState.AudioReady);
                item.Progress = 0.0f;
                return;
            }
            if (subItemId > 0UL)
            {
                DliItem foundItem;
                // If no sub-item matches the id, nothing changes, and the parent's state is left
                // as it was in either case.
                if (DownloadHelpers.FindItemById(subItemId, itemInfo.SubItems, out foundItem))
                {
                    foundItem.State = DliItem.ItemState.Ready;
                    foundItem.Progress = 0.0f;
                }
                return;
            }
            // The parent's state depends on whether it holds any videos.
            item.State = (item.VideoCount > 0 ? DliItem.ItemState.VideoReady : DliItem.ItemState.AudioReady);
            item.Progress = 0.0f;
            foreach (DliItem subItem in itemInfo.CheckedSubItems)
            {
                // Sub-items not matching the check are reset only when their Kind is Single; others
                // keep their state.
                if (DownloadHelpers.IsItemActive(subItem) || subItem.Kind == DliItem.ItemKind.Single)
                {
                    subItem.State = DliItem.ItemState.Ready;
                    subItem.Progress = 0.0f;
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]private System.Version ParseVersion(string versionText)
        {
            System.Version version = null;
            try
            {
                version = new System.Version(versionText);
            }
            catch
            {
                try
                {
                    version = new System.Version((string)ReplaceChar(versionText, ',', '.'));
                }
                catch (Exception ex)
                {
                    Log.Error(string.Concat(new string[]{DebugMessages.StringTable.GetString(17762), ex.ToString(), DebugMessages.StringTable.GetString(17804), versionText, DebugMessages.StringTable.GetString(17812)}));
                }
            }
            return version;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]private int MoveFileReplacing(string sourcePath, string destinationPath, bool showSupportOnAccessDenied = true)
        {
            MethodInvoker supportInvoker = null;
            Log.Debug(DebugMessages.StringTable.GetString(17818));
            if (!File.Exists(sourcePath))
            {
                return 1;
            }
            try
            {
                if (File.Exists(destinationPath))
                {
                    // File.Move throws when the destination already exists, so an existing
                    // destination is deleted before the move.
                    File.Delete(destinationPath);
                }
                File.Move(sourcePath, destinationPath);
            }
            catch (UnauthorizedAccessException accessException)
            {
                if (showSupportOnAccessDenied)
                {
                    if (supportInvoker == null)
                    {
                        supportInvoker = new MethodInvoker(OpenSupportPage);
                    }
                    // Invoke runs OpenSupportPage on the form's UI thread and waits for it before
                    // the error is logged.
                    Invoke(supportInvoker);
                }
                Log.Error(string.Concat(DebugMessages.StringTable.GetString(17856), accessException.ToString()));
                return 2;
            }
            catch (Exception ex)
            {
                Log.Error(string.Concat(DebugMessages.StringTable.GetString(17898), ex.ToString()));
                return 3;
            }
            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]private string DownloadUpdateDirectory()
        {
            string result = null;
            try
            {
                System.Net.WebClient webClient = new WebClient();
                try
                {
                    WebProxy proxy = GetWebProxy();
                    // The proxy is applied only when GetWebProxy returns one; otherwise the client
                    // keeps its default settings.
                    if (proxy != null)
                    {
                        SetWebClientProxy(webClient, proxy);
                    }
                    result = (string)DownloadString2(webClient, string.Concat(BrareniaUrls.UpdateDirectoryUrl, DebugMessages.StringTable.GetString(17938)));
                }
                finally
                {
                    if (webClient != null)
                    {
                        // The client is disposed in finally, so it is released whether the
                        // download succeeds or throws.
                        DisposeComponent(webClient);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged only when Log is set; null is returned either way.
                if (Log != null)
                {
                    Log.Error(string.Concat(DebugMessages.StringTable.GetString(17958), ex.ToString()));
                }
                result = null;
            }
            return result;
        }
    }
}
