/*
 * Part of the main form that applies proxy settings and works on downloads and their conversion.
 * UpdateProxySettings reads the proxy settings for the chosen proxy mode, passes them to the
 * download engine and sets or clears the shared web proxy. Other members set the slot count and
 * login properties, limit how often progress is logged, and pick culture-based texts for a
 * two-step prompt. For each download, ApplyArtworkToConversion fills in the conversion item's
 * output path and artwork, then hands off to SaveConversionMetadata, which writes tags into the
 * output file.
 */
using System;
using System.IO;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using System.Text;
using AlnoZa.Utils;
using System.Windows.Forms;
using FreeAllDownload;
using AlnoZa.VideoUtils;
using AlnoZa.DialogForms;
using System.Runtime.CompilerServices;
using System.Threading;
using DebugMessages;

namespace FreeAllDownload
{
  public partial class Main : DvsMain
  {
    /// <summary>
    /// The stored proxy mode picks the settings keys: SystemProxy reads the SystemProxy* keys, and
    /// any other mode except NoProxy reads the Proxy* keys. With NoProxy all four values are empty
    /// strings, so the address check below clears the proxy. Any exception is logged and not
    /// rethrown.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void UpdateProxySettings()
    {
      Log.Debug("Main.UpdateProxySettings()");
      ///// Update proxy settings /////////////////////////////////////////////////
      try
      {
        NetUtils.ProxyConfiguration proxyType =
          (NetUtils.ProxyConfiguration)GetProvider().getInt(Defs.CommonPN.UseProxy.ToString());

        // Read configuration settings
        string proxyUserName = proxyType != NetUtils.ProxyConfiguration.NoProxy ?
           GetProvider().getString(proxyType == NetUtils.ProxyConfiguration.SystemProxy ? Defs.PN.SystemProxyUserName.ToString() : Defs.PN.ProxyUserName.ToString()) : "";
        string proxyPassword = proxyType != NetUtils.ProxyConfiguration.NoProxy ?
           GetProvider().getString(proxyType == NetUtils.ProxyConfiguration.SystemProxy ? Defs.PN.SystemProxyPassword.ToString() : Defs.PN.ProxyPassword.ToString()) : "";
        string proxyAddress = proxyType != NetUtils.ProxyConfiguration.NoProxy ?
           GetProvider().getString(proxyType == NetUtils.ProxyConfiguration.SystemProxy ? Defs.PN.SystemProxyAddress.ToString() : Defs.PN.ProxyAddress.ToString()) : "";
        string proxyPort = proxyType != NetUtils.ProxyConfiguration.NoProxy ?
           GetProvider().getString(proxyType == NetUtils.ProxyConfiguration.SystemProxy ? Defs.PN.SystemProxyPort.ToString() : Defs.PN.ProxyPort.ToString()) : "";

        int proxyPortNo = 80;
        int.TryParse(proxyPort, out proxyPortNo);
        // The engine gets the port as the raw settings string, before the address is checked or
        // the URI is built.
        dlhpr.init(proxyAddress, proxyPort, proxyUserName, proxyPassword);

        if (!string.IsNullOrWhiteSpace(proxyAddress))
        {
          string paddr = "http://" + proxyAddress + ":" + proxyPort;
          Uri proxyURI = null;
          try { proxyURI = new Uri(paddr); }
          catch (Exception e)
          {
            Log.Error("Invalid proxy url: " + e.ToString());
          }

          // Credentials are attached only when a user name is set. The four-argument WebProxy
          // turns off local bypass and has no bypass list.
          if (!string.IsNullOrWhiteSpace(proxyUserName))
          {
            NetUtils.setProxy(new System.Net.WebProxy(proxyURI, false, null, new System.Net.NetworkCredential(proxyUserName, proxyPassword)));
          }
          else
          {
            NetUtils.setProxy(new System.Net.WebProxy(proxyURI));
          }
        }
        else
        {
          // A blank address, which includes the NoProxy case, removes the shared proxy.
          NetUtils.setProxy(null);
        }
      }
      catch (Exception e)
      {
        Log.Error("Error installing proxy authenticator: " + e);
      }
      ///// Update proxy settings /////////////////////////////////////////////////
      Log.Debug("Main.UpdateProxySettings() has finished");
    }

    /// <summary>
    /// When activated, returns the configured slot count, or DefaultSlotsForContentDownload if none
    /// is stored. Otherwise it always returns 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private int GetMaxSlots()
    {
      if (m_bActivated == true)
      {
        return GetProvider().get<int>(SettingKey.SlotsForContentDownload.ToString(), DefaultSlotsForContentDownload);
      }
      else
      {
        return 1;
      }
    }

    /// <summary>
    /// Sets two engine properties from settings, using an empty string when the value is null. The
    /// stored password goes through ecdc.make with its own key name and false before it is set.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyNicoVideoCredentials()
    {
      Log.Debug("Main.Main_1_DlHighPerfRoutines_InitContext_()");
      dlhpr.setProperty("com.alnoza.dlhpr.nicovideo.user", GetProvider().getString(SettingKey.NicoVideoLogin.ToString()) ?? "");
      dlhpr.setProperty("com.alnoza.dlhpr.nicovideo.password",
                        ecdc.make(GetProvider().getString(SettingKey.NicoVideoPasswd.ToString()), SettingKey.NicoVideoPasswd.ToString(), false) ?? "");
    }

    /// <summary>
    /// Logs progress at most about once per 10 percent. Because i and j are both 0, key is always
    /// 0, so one dictionary entry is tracked. With 0 last logged, progress 10.9 truncates to 10,
    /// and 10 - 0 &lt;= 10 returns early. Progress 11.2 gives 11, which logs and stores 11.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LogProgressStep(double progress)
    {
      ulong i = 0, j = 0, key;
      int percent;
      key = i + j;
      percent = (int)progress;
      if (!loggedProgress.ContainsKey(key))
      {
        loggedProgress.Add(key, 0);
      }
      // A percent lower than the stored one means progress started over, so the baseline is reset
      // to 0. For example, stored 11 and new 5 resets it, and 5 does not log.
      if (loggedProgress[key] > percent)
      {
        loggedProgress[key] = 0;
      }
      if (percent - loggedProgress[key] <= 10)
      {
        return;
      }
      LogDownloadProgress(StringTable.GetString(8376) + j + StringTable.GetString(8456) + i.ToString() + StringTable.GetString(8462), StringTable.GetString(8470), "", (float)progress);
      loggedProgress[key] = percent;
    }

    /// <summary>
    /// Returns at once when debug logging is off, so no text is built. A blank detail appends a
    /// fixed table string instead of the formatted detail, and LogProgressStep always passes a
    /// blank detail. The value is appended only when it is above zero.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LogDownloadProgress(string message, string source, string detail, float value)
    {
      StringBuilder sb;
      if (!Log.IsDebugEnabled)
      {
        return;
      }
      sb = new StringBuilder(message);
      sb.AppendFormat(StringTable.GetString(8694), source);
      if (string.IsNullOrWhiteSpace(detail))
      {
        sb.Append(StringTable.GetString(8722));
      }
      else
      {
        sb.AppendFormat(StringTable.GetString(8708), detail);
      }
      if (value > 0f)
      {
        sb.AppendFormat(StringTable.GetString(8728), value);
      }
      Log.Debug(sb.ToString());
    }

    /// <summary>
    /// Matches the current culture against two table strings. A null culture and any other culture
    /// both get the same default entry.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string ResolveUiLanguage()
    {
      string dctVer, culture;
      culture = locMgr.CurrentCulture;
      if (culture == null)
      {
        dctVer = StringTable.GetString(7044);
      }
      else if (culture.Equals(StringTable.GetString(6764)))
      {
        dctVer = StringTable.GetString(6792);
      }
      else if (culture.Equals(StringTable.GetString(6778)))
      {
        dctVer = StringTable.GetString(6904);
      }
      else
      {
        dctVer = StringTable.GetString(7044);
      }
      return dctVer;
    }

    /// <summary>
    /// Same pattern as ResolveUiLanguage, but with its own culture entries and result entries.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string ResolveRegionCode()
    {
      string dctVer, culture;
      culture = locMgr.CurrentCulture;
      if (culture == null)
      {
        dctVer = StringTable.GetString(7904);
      }
      else if (culture.Equals(StringTable.GetString(7180)))
      {
        dctVer = StringTable.GetString(7208);
      }
      else if (culture.Equals(StringTable.GetString(7194)))
      {
        dctVer = StringTable.GetString(7506);
      }
      else
      {
        dctVer = StringTable.GetString(7904);
      }
      return dctVer;
    }

    /// <summary>
    /// Returns true only if the user answers Yes to the first box and then OK to the second. Any
    /// other answer returns false at that step. A nonzero result from opening the URL is logged as
    /// an error, but the second box is still shown.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool PromptUserAndVerify()
    {
      string helpMsg, buyMsg, btnUrl;
      helpMsg = ResolveUiLanguage();
      buyMsg = ResolveRegionCode();
      if (DvsMessageBox.Show(this, helpMsg, AlnoZa.Resources.Res.ProductFullName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk) != System.Windows.Forms.DialogResult.Yes)
      {
        return false;
      }
      btnUrl = StringTable.GetString(8214);
      if (AlnoZa.Utils.NetUtils.OpenUrlInBrowser(btnUrl) != 0)
      {
        DvsMain.Log.Error(StringTable.GetString(8300));
      }
      if (DvsMessageBox.Show(this, buyMsg, AlnoZa.Resources.Res.ProductFullName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != System.Windows.Forms.DialogResult.OK)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// A selected JPEG format returns at once, before conversion settings, artwork or metadata are
    /// touched. Errors inside the try are swallowed, and SaveConversionMetadata still runs
    /// afterwards.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyArtworkToConversion(DliItem item)
    {
      AlnoZa.Utils.VssHelpers.StreamDef format;
      AlnoZa.Utils.ConversionInfo inf;
      string fileName;
      format = (item.UserData as DliItemInfo).GetSelectedFormat();
      if (format != null)
      {
        if (format.VideoFormat == AlnoZa.dlhpr_extern.WebMediaFormatType.MEDIA_FORMAT_TYPE_JPEG)
        {
          return;
        }
      }
      try
      {
        ApplyConversionSettings(item);
        inf = (item.UserData as DliItemInfo).ConvItem.Info as AlnoZa.Utils.ConversionInfo;

        // A blank output path is filled with the post-conversion file name if there is one, and
        // with the downloaded file name otherwise.
        if (string.IsNullOrWhiteSpace((item.UserData as DliItemInfo).ConvItem.OutFilePath))
        {
          (item.UserData as DliItemInfo).ConvItem.OutFilePath = string.IsNullOrWhiteSpace((item.UserData as DliItemInfo).OutputFileNameAfterConversion) ?
                                                                 (item.UserData as DliItemInfo).OutputFileNameAfterDownloading :
                                                                 (item.UserData as DliItemInfo).OutputFileNameAfterConversion;
        }

        if (File.Exists(item.YTArtworkPath))
        {
          fileName = item.YTArtworkPath;
        }
        else
        {
          // If the stored artwork path does not exist, the thumbnail is saved to a file. When that
          // save fails, null comes back, File.Exists(null) is false, and a video frame is used as
          // artwork.
          fileName = ResolveArtworkFile(item);
        }
        if (File.Exists(fileName))
        {
          ((item.UserData as DliItemInfo).ConvItem.Info as AlnoZa.Utils.ConversionInfo).Artworks.Add(AlnoZa.Utils.ArtworkType.FromYoutube, fileName);
          inf.Artworks.UsableArtwork = AlnoZa.Utils.ArtworkType.FromYoutube;
        }
        else
        {
          inf.Artworks.UsableArtwork = AlnoZa.Utils.ArtworkType.FrameAsArtwork;
        }
      }
      catch
      {
      }

      SaveConversionMetadata((item.UserData as DliItemInfo).ConvItem);
    }

    /// <summary>
    /// Uses the item's output folder, or the clipboard directory when that is blank. Builds a temp
    /// file name from the title plus a fixed suffix, then saves the thumbnail there. Returns that
    /// path, or null if the save throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string ResolveArtworkFile(AlnoZa.Utils.DliItem item)
    {
      string folder, ret;
      Log.Debug("ConvInfo Set Custom Value");
      folder = (item.UserData as AlnoZa.Utils.DliItemInfo).OutputFolder;
      if (string.IsNullOrWhiteSpace(folder))
      {
        folder = FileUtils.GetClipboardDir();
      }
      ret = AlnoZa.Utils.FileUtils.GetTempFileName(item.Title, folder, StringTable.GetString(8520) + item.Title) + StringTable.GetString(8544);
      try
      {
        item.Thumbnail.Save(ret);
        return ret;
      }
      catch
      {
        Log.Debug("m_dlMgr.CopyFileEx() failed. Thumb by copy failed");
      }
      return null;
    }

    /// <summary>
    /// When tag autocompletion is on, RunTagAnalysis runs under tagAnalysisLock, so only one
    /// analysis runs at a time across threads. When it is off, the artwork file name is taken
    /// straight from the usable artwork. Tags are written only if an output path is set, and write
    /// errors are logged at debug level.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SaveConversionMetadata(AlnoZa.Utils.ConversionItem item)
    {
      AlnoZa.Utils.ConversionInfo inf;
      object m_lock;
      Log.Debug("Main.SetInfoToConvInfo() Fill Tags by tagserver.example server");
      inf = item.Info as AlnoZa.Utils.ConversionInfo;
      if (GetProvider().getBool(Defs.PN.AutoCompleteTags.ToString()) == true)
      {
        m_lock = tagAnalysisLock;
        Monitor.Enter(m_lock);
        try
        {
          RunTagAnalysis(item);
        }
        finally { Monitor.Exit(m_lock); }
      }
      else
      {
        inf.ArtworkFileName = inf.Artworks.GetUsableArtworkFile();
      }
      try
      {
        if (string.IsNullOrWhiteSpace(item.OutFilePath) == false)
        {
          GetTagFile().Write(item.OutFilePath, inf);
        }
      }
      catch (Exception ex)
      {
        Log.Debug("save tags error " + ex);
      }
    }

  /// <summary>Progress last logged for a download, by key (LogProgressStep).</summary>
  readonly System.Collections.Generic.Dictionary<ulong, int> loggedProgress = new System.Collections.Generic.Dictionary<ulong, int>();
  /// <summary>Tag lookups run one at a time.</summary>
  readonly object tagAnalysisLock = new object();
  /// <summary>
  /// Created on first use by GetTagFile and reused after that.
  /// </summary>
  TagAdapter.TagFile tagFile;

  /// <summary>Writes tags and cover pictures into media files.</summary>
  private TagAdapter.TagFile GetTagFile()
  {
    return tagFile ?? (tagFile = new TagAdapter.TagFile());
  }
  }
}
