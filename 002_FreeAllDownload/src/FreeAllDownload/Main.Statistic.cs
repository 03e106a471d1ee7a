/*
 * Passes download, ad and signature events to a statistics manager without letting its failures
 * reach the caller. InitializeStatManager has to succeed first, because CanReportStats requires a
 * manager that exists, is initialized and has CollectStatistics set. When any of these is missing,
 * each Report method returns at once. Each report call catches StatMgrException, logging its
 * system and custom error codes, and after that any other exception. Signature errors are passed
 * on as three parts or, for any other count, folded into one string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Presets;
using AlnoZa.RockIdHelper;
using AlnoZa.SlibPinv;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using FreeAllDownload.Properties;
using FreeAllDownload.Resources;
using Timer = System.Windows.Forms.Timer;
using AlnoZa.AdsHelper;
using AlnoZa.YouTubeResources;
using AlnoZa.AppFxApi;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        #region Statistic

        #region Statistic_added

        private void ReportMediaItemRequiresAuth()
        {
            // The guard comes first, so no manager call is made and nothing is logged while
            // statistics are off.
            if (!CanReportStats())
                return;

            try
            {
                statManager.onMediaItemRequiresAuthAdded();
            }
            catch (StatMgrException earg)
            {
                // StatMgrException is caught before the general Exception because it is the more
                // specific type. Checking IsErrorEnabled first skips building the concatenated
                // message when error logging is off.
                if (Log.IsErrorEnabled)
                    Log.Error(DebugMessages.StringTable.GetString(27104) + earg.SystemError.ToString() +
                        DebugMessages.StringTable.GetString(27240) + earg.CustomError.ToString() +
                        DebugMessages.StringTable.GetString(27246) + earg.ToString());
            }
            catch (Exception e)
            {
                if (Log.IsErrorEnabled) Log.Error(DebugMessages.StringTable.GetString(27254) + e.ToString());
            }
        }

        private void ReportMediaItemAdded(int index)
        {
            if (!CanReportStats())
                return;

            try
            {
                // The index is passed on unchanged; its range is not checked here.
                statManager.onMediaItemAdded(index);
            }
            catch (StatMgrException earg)
            {
                if (Log.IsErrorEnabled)
                    Log.Error(DebugMessages.StringTable.GetString(27376) + earg.SystemError.ToString() +
                        DebugMessages.StringTable.GetString(27504) + earg.CustomError.ToString() +
                        DebugMessages.StringTable.GetString(27510) + earg.ToString());
            }
            catch (Exception e)
            {
                if (Log.IsErrorEnabled) Log.Error(DebugMessages.StringTable.GetString(27518) + e.ToString());
            }
        }

        private void ReportMediaItemAddedWithLength(int index, long fileSize)
        {
            if (!CanReportStats())
                return;

            try
            {
                // This overload also carries the file size as a long.
                statManager.onMediaItemAdded(index, fileSize);
            }
            catch (StatMgrException earg)
            {
                if (Log.IsErrorEnabled)
                    Log.Error(DebugMessages.StringTable.GetString(27632) + earg.SystemError.ToString() +
                        DebugMessages.StringTable.GetString(27790) + earg.CustomError.ToString() +
                        DebugMessages.StringTable.GetString(27796) + earg.ToString());
            }
            catch (Exception e)
            {
                if (Log.IsErrorEnabled) Log.Error(DebugMessages.StringTable.GetString(27804) + e.ToString());
            }
        }

        private void ReportMediaItemAddedWithName(int index, string contentLenHeader)
        {
            if (!CanReportStats())
                return;

            try
            {
                // The same event, but the size travels as the raw content-length header string,
                // which is not parsed here.
                statManager.onMediaItemAdded(index, contentLenHeader);
            }
            catch (StatMgrException earg)
            {
                if (Log.IsErrorEnabled)
                    Log.Error(DebugMessages.StringTable.GetString(27948) + earg.SystemError.ToString() +
                        DebugMessages.StringTable.GetString(28066) + earg.CustomError.ToString() +
                        DebugMessages.StringTable.GetString(28072) + earg.ToString());
            }
            catch (Exception e)
            {
                if (Log.IsErrorEnabled) Log.Error(DebugMessages.StringTable.GetString(28080) + e.ToString());
            }
        }

        #endregion // Statistic_added

        /// <summary>
        /// All three must hold: a manager exists, it has been initialized, and CollectStatistics is set.
        /// With any of them missing, every Report method becomes a no-op.
        /// </summary>
        private bool CanReportStats()
        {
            // The null check comes first so isInitialized is never called on a missing manager.
            if (statManager == null)
            {
                return false;
            }

            if (!statManager.isInitialized())
            {
                return false;
            }

            // CollectStatistics reads through stateLock, so a value set on another thread is seen
            // here.
            if (!CollectStatistics)
            {
                return false;
            }

            return true;
        }

        private bool InitializeStatManager()
        {
            var b_Success = false;
            try
            {
                // Each step runs only when needed, so a second call after success does no work and
                // still returns true.
                if (statManager == null)
                {
                    statManager = new StatMgr();
                }

                if (!statManager.isInitialized())
                {
                    statManager.initialize();
                }

                // Reached only when both steps finished without throwing; an exception leaves the
                // result false.
                b_Success = true;
            }
            catch (StatMgrException earg)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error(DebugMessages.StringTable.GetString(26348) + earg.SystemError.ToString() +
                        DebugMessages.StringTable.GetString(26454) + earg.CustomError.ToString() +
                        DebugMessages.StringTable.GetString(26460) + earg.ToString());
                }
            }
            catch (Exception e)
            {
                if (Log.IsErrorEnabled)
                    Log.Error(DebugMessages.StringTable.GetString(26468) + e.ToString());
            }
            // A failed initialize leaves any newly created manager assigned, so a later call skips
            // creation and retries initialize on that instance. Until then CanReportStats stays
            // false.
            return b_Success;
        }

        private void ReportAdsShowError(string adsPlatformError)
        {
            if (!CanReportStats())
                return;

            try
            {
                statManager.onAdsShowError(adsPlatformError);
            }
            catch (StatMgrException earg)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.Error(DebugMessages.StringTable.GetString(26560) + earg.SystemError.ToString() +
                        DebugMessages.StringTable.GetString(26666) + earg.CustomError.ToString() +
                        DebugMessages.StringTable.GetString(26672) + earg.ToString());
                }
            }
            catch (Exception e)
            {
                if (Log.IsErrorEnabled)
                    Log.Error(DebugMessages.StringTable.GetString(26680) + e.ToString());
            }
        }

        private void ReportSignatureError(IList<string> sSignErrData)
        {
            if (!CanReportStats())
                return;

            try
            {
                // Exactly three entries are passed as separate parts; any other count, including
                // zero, is joined into the third argument with the first two left empty.
                if (sSignErrData.Count != 3)
                {
                    Log.Debug(DebugMessages.StringTable.GetString(26772));
                    string errorString = "";
                    foreach (string listItem in sSignErrData)
                    {
                        // The separator follows every entry but the last, so four entries a, b, c,
                        // d give a, separator, b, separator, c, separator, d.
                        errorString += listItem + (sSignErrData.IndexOf(listItem) != sSignErrData.Count - 1
                                                       ? DebugMessages.StringTable.GetString(26870)
                                                       : "");
                    }

                    // An empty list ends up here as onSignatureError("", "", "").
                    statManager.onSignatureError("", "", errorString);
                }
                else
                {
                    statManager.onSignatureError(sSignErrData[0], sSignErrData[1], sSignErrData[2]);
                }
            }
            catch (StatMgrException exc)
            {
                if (Log.IsErrorEnabled)
                    Log.Error(DebugMessages.StringTable.GetString(26876) + exc.SystemError.ToString() +
                              DebugMessages.StringTable.GetString(26990) + exc.CustomError.ToString() +
                              DebugMessages.StringTable.GetString(26996) + exc.ToString());
            }
            catch (Exception ex)
            {
                // A null list lands in this catch, because reading Count throws before any manager
                // call.
                if (Log.IsErrorEnabled) Log.Error(DebugMessages.StringTable.GetString(27004) + ex);
            }
        }

        #endregion // Statistic
    }
}
