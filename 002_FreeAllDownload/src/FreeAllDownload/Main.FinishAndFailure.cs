/*
 * Handles the end of download work in the main form: it reacts when items finish, when one item
 * fails, and when a wait for background actions ends. OnItemsFinish moves itself onto the UI
 * thread and may start queued conversions. Once all items are done, it runs the completion steps
 * behind the finishPending flag and the automatic retry rounds counted in retryCount.
 * HandleItemFailure picks a recovery by the item's last error code, such as turning on cookies and
 * re-adding the URL, or showing the captcha, proxy or retry prompts. ShowWaitDialog and
 * FinishWaitForSomeActions open and close the shared waitForm.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;

using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.VideoUtils;
using AlnoZa.Controls;
using AlnoZa.Presets;
using AlnoZa.DialogForms;


namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnItemsFinish()
        {
          // Callers may run on download threads, so the call is re-sent through Invoke and the
          // rest runs only on the UI thread.
          if (InvokeRequired)
          {
            Invoke(new VoidDelegate(OnItemsFinish));
            return;
          }

          if (Log.IsDebugEnabled)
          {
            Log.Debug(DebugMessages.StringTable.GetString(6462));
          }

          Log.Debug("AlnoZa.VideoUtils.iTunesHelper.IsITtunesInstalled: " + iTunesHelper.IsITtunesInstalled.ToString());
          Log.Debug(DebugMessages.StringTable.GetString(6542) + GetProvider().getBool(Defs.PN.CreateITunesPlaylist.ToString()));

          // Start queued conversions once all downloads are done
          if (CreateDownloadHelper().IsFinished && _CanStartConversion())
          {
            // This runs before the AllItemsFinished gate, so conversions can start while other
            // items are still busy.
            if (GetProvider().getBool(SettingKey.ConversionAfterDownload.ToString()) && EnsureMediaConverter().isQueuedTasks())
            {
              EnsureMediaConverter().start();
            }
          }

          // Everything below runs only after every item has finished.
          if (!AllItemsFinished())
          {
            return;
          }

          // On download completion
          if (iTunesHelper.IsITtunesInstalled && GetProvider().getBool(Defs.PN.CreateITunesPlaylist.ToString()))
          {
            ExportToItunes();

            // The list is rebuilt from scratch and holds only items in a final state: Completed,
            // Cancelled or Failed.
            downloadedItems.Clear();

            foreach (DliItem Item in downloadView.Items)
            {
              if (Item.State == DliItem.ItemState.Completed ||
                  Item.State == DliItem.ItemState.Cancelled ||
                  Item.State == DliItem.ItemState.Failed)
              {
                downloadedItems.Add(Item);
              }
            }
          }

          // finishPending gates the sound, dialog, playlist, extender action, sleep and shutdown
          // steps, so they run once per batch.
          if (finishPending)
          {
            PlayFinishSound(Functions.FinishSound.Success);

            if (GetProvider().getBool(SettingKey.NonVisualAccessSupport.ToString()))
            {
              ShowDownloadCompleteForm();
            }

            if (GetProvider().getBool(Defs.PN.CreateM3UPlaylist.ToString()))
            {
              SaveM3uPlaylist();
            }

            appExtender.DoAction(Defs.ACT.OnAllItemsComplete, this, GetCompletedFilePaths(), GetSelectedPreset(), null);

            string
              StrOutputFolder = appExtender.Get(Defs.PN.OutputFolder) as string;

            // Every item's output folder is set to the folder, and its file names keep their names
            // in it, but only when the folder exists on disk.
            if (String.IsNullOrEmpty(StrOutputFolder) == false && Directory.Exists(StrOutputFolder))
            {
              foreach (DliItem newItem in downloadView.Items)
              {
                DliItemInfo itemInfo = newItem.UserData as DliItemInfo;

                itemInfo.OutputFolder = StrOutputFolder;
                if (!String.IsNullOrEmpty(itemInfo.OutputFileNameAfterConversion))
                  itemInfo.OutputFileNameAfterConversion = Path.Combine(StrOutputFolder, Path.GetFileName(itemInfo.OutputFileNameAfterConversion));
                if (!String.IsNullOrEmpty(itemInfo.OutputFileNameAfterDownloading))
                  itemInfo.OutputFileNameAfterDownloading = Path.Combine(StrOutputFolder, Path.GetFileName(itemInfo.OutputFileNameAfterDownloading));
              }
            }

            // The int result is only written to the debug log.
            int sleepResult = SysUtils.ActivateSystemSleep();

            Log.Debug(DebugMessages.StringTable.GetString(6622) + sleepResult);

            ShowShutdownWarning();
            processingItems.Clear();
          }

          // The flag is cleared even when it was already false, so a later call with nothing
          // pending skips the completion block.
          finishPending = false;

          bool hasCompletedItems = false;

          foreach (DliItem dliItem in downloadView.Items)
          {
            if (dliItem.State == DliItem.ItemState.Completed)
            {
              hasCompletedItems = true;
            }
          }

          if (hasCompletedItems)
          {
            // The banner appears only if at least one item is Completed. A batch where every item
            // failed or was cancelled shows none.
            getBannerParamsAndShowBannerInThread(100);
          }

          if (GetProvider().getBool(SettingKey.AutoRedownloadFailedVideos.ToString()))
          {
            int previousRetryCount = retryCount;

            // A round of retries is used up before it is checked. Starting from 3, the calls see
            // 3, 2 and 1 and retry each time. The fourth call sees 0, retries nothing, and resets
            // the count to 3.
            retryCount = previousRetryCount - 1;

            if (previousRetryCount > 0)
            {
              RetryFailedDownloads(true);
            }
            else
            {
              retryCount = 3;
            }
          }

          // When the program was started from the command line with exit requested, it closes
          // after the batch.
          if (CommandLineHelper.Exit)
          {
            Application.Exit();
          }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowDownloadCompleteForm()
        {
          new DownloadCompleteForm(this).ShowModal(getOutputFolder());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleItemFailure(ulong itemId, DliItem newItem)
        {
          DliItemInfo itemInfo;

          if (DownloadTools.DownloadHelpers.TryGetInfo(newItem, out itemInfo))
          {
            itemInfo.InfoDetectedSuccessfully = false;

            // Any nonzero stored value counts as cookies being on.
            bool useCookies = Regedit.ReadInt(false, Programs.GetRegKey(Programs.ID.FreeStudio), Defs.CommonPN.UseCookies.ToString(), 1) != 0;

            if (itemInfo.LastError == VssErrCodes.AgeRestrictedContent || itemInfo.LastError == VssErrCodes.MustBeLoggedInToGetVideo)
            {
              // For age-restricted or login-required content without cookies, the user is asked
              // whether to turn cookies on. If they agree, the URL is queued again and the failed
              // item removed. The early return leaves the item unmarked as Failed.
              if (!useCookies)
              {
                DialogResult dlgResult = MessageBox.Show(this,
                                 String.Format(CultureInfo.CurrentCulture,
                                   DebugMessages.StringTable.GetString(6686),
                                   DebugMessages.StringTable.GetString(6694)),
                                 Application.ProductName,
                                 MessageBoxButtons.YesNo,
                                 MessageBoxIcon.Asterisk);

                if (dlgResult == DialogResult.Yes)
                {
                  SetUseCookies(true);
                  // The 1.5 second pause sits between switching cookies on and re-adding the URL.
                  Thread.Sleep(1500);
                  ProcessUrls(newItem.Url, true, false, false, false, false);
                  RemoveItemById(itemId);
                  return;
                }
              }
            }
            else if (itemInfo.LastError == VssErrCodes.EnterVerificationCode)
            {
              // A verification-code error without cookies is handled the same way as above, but
              // without asking the user.
              if (!useCookies)
              {
                SetUseCookies(true);
                Thread.Sleep(1500);
                ProcessUrls(newItem.Url, true, false, false, false, false);
                RemoveItemById(itemId);
                return;
              }

              // CaptchaDlgIsShown ensures the prompt appears at most once per item.
              if (!newItem.CaptchaDlgIsShown)
              {
                newItem.CaptchaDlgIsShown = true;

                if (ConfirmRetryDownload())
                {
                  // The URL is kept in the timer's Tag for the poll handler, and the wait dialog
                  // covers the interval. There is no return here, so the error text and Failed
                  // state below are still set.
                  pollTimer.Tag = newItem.Url;
                  pollTimer.Start();
                  RemoveItemById(itemId);
                  ShowWaitDialog();
                }
              }
            }
            else if (itemInfo.LastError == 103007u /*AnyVideoConvertor*/)
            {
              ShowProxyErrorDialog(103007u, newItem.Url);
            }

            string errorMessage = GetErrorText(itemInfo.LastError);

            if (String.IsNullOrEmpty(errorMessage))
            {
              errorMessage = GetDefaultErrorText();
            }

            // Multi-item URLs containing the table text are removed and processed again with
            // different flags. Execution continues afterwards, and LastErrorMessage is still
            // written.
            if (newItem.IsMultiItem &&
                newItem.Url.Contains(DebugMessages.StringTable.GetString(6700)) &&
                itemInfo.UrlType != -5)
            {
              if (!useCookies)
              {
                SetUseCookies(true);
                Thread.Sleep(1500);
              }

              string url = newItem.Url;

              RemoveItem(newItem, false);
              ProcessUrls(url, false, true, false, false, false);
            }

            itemInfo.LastErrorMessage = errorMessage;
          }

          // The view is refreshed before the error is set. The default text is passed as the
          // fallback message, and the item is then marked Failed.
          UpdateItemView(newItem);

          if (itemInfo != null)
          {
            SetItemError(newItem, itemInfo.LastError, GetDefaultErrorText());
          }

          newItem.State = DliItem.ItemState.Failed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void StartWaitForSomeActions()
        {
          ShowWaitDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void FinishWaitForSomeActions()
        {
          // Failed URLs are copied before RemoveItems runs, so they can still be processed again
          // after the items are gone.
          List<string> 
            failedUrlsList;
          List<DliItem> 
            failedItems;

          if (waitForm != null)
          {
            waitForm.CloseForm();
          }

          failedUrlsList = new List<string>();
          failedItems = new List<DliItem>();

          // Failed items are retried only when the proxy changed during the wait. The flag is then
          // cleared so the next wait does not retry again.
          if (m_bProxyIsChanged)
          {
            foreach (DliItem
                       Item in downloadView.Items)
            {
              if (Item.State == DliItem.ItemState.Failed)
              {
                failedUrlsList.Add(Item.Url);

                failedItems.Add(Item);
              }
            }

            RemoveItems(failedItems);

            foreach (string Url in failedUrlsList)
            {
              ProcessUrls(Url, false, false, true, false, false);
            }

            m_bProxyIsChanged = false;
          }

          UpdateControlStates();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowWaitDialog()
        {
          Log.Debug(DebugMessages.StringTable.GetString(6718));

          // The form is created once and reused. A second call while it is visible does nothing.
          if (waitForm == null)
          {
            waitForm = new PleaseWaitForm(this);
          }

          if (waitForm.Visible)
          {
            return;
          }

          // Both panels are hidden so the dialog shows over the download list.
          contentPanel2.Visible = false;
          startupControl.Visible = false;

          // The dialog is centred over downloadView, and the outer height minus the client height
          // accounts for the title bar. Example: Top 100, downloadView.Top 50, border 30,
          // downloadView.Height 400, dialog height 100 gives 100+50+30+150 = 330.
          int
            top = Top + downloadView.Top + (Height - ClientSize.Height) + (downloadView.Height - waitForm.Height) / 2;
          int
            left = Left + (downloadView.Width - waitForm.Width) / 2;

          waitForm.ShowModal(30000, new Point(left, top));
        }

        /// <summary>
        /// Created lazily by ShowWaitDialog and closed by FinishWaitForSomeActions.
        /// </summary>
        PleaseWaitForm waitForm;
        /// <summary>Rounds of automatic re-download of failed items left (AutoRedownloadFailedVideos).</summary>
        int retryCount = 3;

        /// <summary>The finishing sound plays when sounds are switched on in the options.</summary>
        private void PlayFinishSound(Functions.FinishSound sound)
        {
            // Sounds are played only when EnableSounds is on.
            if (GetProvider().getBool(Defs.PN.EnableSounds.ToString()))
                System.Media.SystemSounds.Asterisk.Play();
        }

        /// <summary>
        /// Asks whether to try the link again once the verification has been done in the browser;
        /// true on OK.
        /// </summary>
        private bool ConfirmRetryDownload()
        {
            // The window is restored first so the message box has a visible owner.
            RestoreWindow();
            return MessageBox.Show(this, AlnoZa.YouTubeResources.Strings.VerificationCodeShallBeEnteredInTheBrowser, Text,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK;
        }
    }
}
