/*
 * Gathers static helpers on Main. Most take loosely typed object arguments, cast them to a
 * concrete framework or program type, and make one call or property access on it. The string,
 * list, WebClient, dialog, drawing and control members wrap .NET and Windows Forms APIs directly.
 * Others forward to DownloadHelpers or PlaylistStore, or return text from CommonData and
 * YouTubeResources.Strings. No state is kept here, and any call order comes from the callers.
 * Because the parameters are object, a wrong argument type shows up only at run time, as an
 * InvalidCastException at the cast.
 */
using AlnoZa.AppFx;
using AlnoZa.dlhpr_extern;
using AlnoZa.Presets;
using AlnoZa.Resources;
using AlnoZa.Utils;
using DownloadQueueStore;
using DownloadTools;
using RtmpDownloader;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Timer=System.Windows.Forms.Timer;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Returns whatever DownloadHelpers.NeedsUrlExpansion reports for the given type, with no
        /// further check made here.
        /// </summary>
        internal static bool IsUrlTypeSupported(UrlType urlType)
        {
            return DownloadHelpers.NeedsUrlExpansion(urlType);
        }

        internal static void CloseForm(object form)
        {
            ((Form)form).Close();
        }

        /// <summary>
        /// Runs a blocking collection over all generations, so its cost falls on whichever thread
        /// calls it.
        /// </summary>
        internal static void CollectGarbage()
        {
            GC.Collect();
        }

        /// <summary>
        /// Returns the index of the last match, or -1 when the character is absent; for "a/b/c" and
        /// '/' the result is 3.
        /// </summary>
        internal static int FindLastIndexOfChar(object text, char value)
        {
            return ((string)text).LastIndexOf(value);
        }

        /// <summary>
        /// "a/b/c" from 4 gives "c", and from 5 gives an empty string. A startIndex beyond the
        /// length, or a -1 from a failed search, throws ArgumentOutOfRangeException.
        /// </summary>
        internal static object SubstringFrom(object text, int startIndex)
        {
            return ((string)text).Substring(startIndex);
        }

        /// <summary>
        /// String.IndexOf(string) compares using the current culture, returns -1 when the value is
        /// not found and returns 0 for an empty value.
        /// </summary>
        internal static int IndexOfText(object text, object value)
        {
            return ((string)text).IndexOf((string)value);
        }

        /// <summary>
        /// The separators argument must be a string array. With RemoveEmptyEntries, "a,,b" split on
        /// "," yields two parts instead of three.
        /// </summary>
        internal static object SplitText(object text, object separators, StringSplitOptions options)
        {
            return ((string)text).Split((string[])separators, options);
        }

        /// <summary>
        /// Returns the float from DownloadHelpers.CalculateProgressPercent, passing item and flag
        /// unchanged.
        /// </summary>
        internal static float ConvertToFloat(object item, bool flag)
        {
            return DownloadHelpers.CalculateProgressPercent(item, flag);
        }

        /// <summary>
        /// Path.ChangeExtension adds the dot when it is missing, so "clip.flv" with "mp4" becomes
        /// "clip.mp4"; a null extension strips the existing one.
        /// </summary>
        internal static object ChangeFileExtension(object path, object extension)
        {
            return Path.ChangeExtension((string)path, (string)extension);
        }

        /// <summary>
        /// Affects only requests made later through this WebClient instance.
        /// </summary>
        internal static void SetWebClientProxy(object client, object proxy)
        {
            ((WebClient)client).Proxy = (IWebProxy)proxy;
        }

        /// <summary>
        /// Blocks the calling thread until the whole file is written; network or write failures
        /// arrive as WebException.
        /// </summary>
        internal static void DownloadToFile(object client, object address, object fileName)
        {
            ((WebClient)client).DownloadFile((string)address, (string)fileName);
        }

        /// <summary>
        /// Searches from startIndex onward, so after a match at i, passing i plus the value length
        /// continues past it; a startIndex beyond the length throws.
        /// </summary>
        internal static int IndexOfTextFrom(object text, object value, int startIndex)
        {
            return ((string)text).IndexOf((string)value, startIndex);
        }

        /// <summary>
        /// Convert.ToString(int) formats with the current culture, so 42 gives "42".
        /// </summary>
        internal static object IntToString(int value)
        {
            return Convert.ToString(value);
        }

        /// <summary>
        /// The cast is to WebProxy rather than IWebProxy, so any other IWebProxy implementation
        /// fails here. SetWebClientProxy, by contrast, accepts any IWebProxy.
        /// </summary>
        internal static void SetProxyCredentials(object proxy, object credentials)
        {
            ((WebProxy)proxy).Credentials = (ICredentials)credentials;
        }

        internal static object GetConversionErrorText()
        {
            return AlnoZa.YouTubeResources.Strings.ConversionError;
        }

        /// <summary>
        /// Copies the list into a new array, so later changes to the list do not show in the
        /// result.
        /// </summary>
        internal static object ListToArray(object list)
        {
            return ((List<string>)list).ToArray();
        }

        /// <summary>
        /// Throws IndexOutOfRangeException when index is negative or not below the string length.
        /// </summary>
        internal static char GetCharAt(object text, int index)
        {
            return ((string)text)[index];
        }

        /// <summary>
        /// StartsWith(string) compares with the current culture, and an empty value returns true.
        /// </summary>
        internal static bool StartsWithText(object text, object value)
        {
            return ((string)text).StartsWith((string)value);
        }

        /// <summary>
        /// Only a List&lt;string&gt; passes the cast; a list of another element type throws.
        /// </summary>
        internal static int GetListCount(object list)
        {
            return ((List<string>)list).Count;
        }

        /// <summary>
        /// Returns false when the timeout in milliseconds passes first. A timeout of -1 waits
        /// without limit, and 0 only tests the current state.
        /// </summary>
        internal static bool WaitForHandle(object handle, int timeout)
        {
            return ((WaitHandle)handle).WaitOne(timeout);
        }

        internal static void LoadThumbnail(object item)
        {
            DownloadHelpers.LoadThumbnail(item);
        }

        internal static object GetPlaylistText()
        {
            return CommonData.Playlist;
        }

        internal static object GetVideoText()
        {
            return CommonData.Video;
        }

        internal static void ActivateForm(object form)
        {
            ((Form)form).Activate();
        }

        internal static object GetVideoMaybePlaylistText()
        {
            return AlnoZa.YouTubeResources.Strings.VideoMaybePartOfPlaylist;
        }

        internal static object GetDontAskAgainText2()
        {
            return CommonData.DontAskAgain_EnableInOptions;
        }

        internal static object GetVideoAlreadyInListText()
        {
            return CommonData.VideoAlreadyInList;
        }

        internal static object GetReDownloadUrlText()
        {
            return AlnoZa.YouTubeResources.Strings.ReDownloadUrl;
        }

        /// <summary>
        /// Timer here is the Windows Forms timer through the alias among the usings. A
        /// System.Timers.Timer fails the cast, even though that namespace is imported too.
        /// </summary>
        internal static object GetTimerTag(object timer)
        {
            return ((Timer)timer).Tag;
        }

        internal static object GetNotEnoughSpaceText()
        {
            return AlnoZa.YouTubeResources.Strings.NotEnoughSpaceForUrls;
        }

        /// <summary>
        /// Passes size and flag unchanged to DownloadHelpers.FormatFileSize and returns its result.
        /// </summary>
        internal static object FormatFileSize(ulong size, bool flag)
        {
            return DownloadHelpers.FormatFileSize(size, flag);
        }

        /// <summary>
        /// For a path such as C:\Videos\a.mp4 the result is "C:\".
        /// </summary>
        internal static object GetDirectoryRootPath(object path)
        {
            return Directory.GetDirectoryRoot((string)path);
        }

        /// <summary>
        /// Delegates to DownloadHelpers.DeleteItemFiles with the item as given.
        /// </summary>
        internal static void DeleteItemFilesOnly(object item)
        {
            DownloadHelpers.DeleteItemFiles(item);
        }

        /// <summary>
        /// The store must be a PlaylistStore and the item a DliItem, or a cast throws before
        /// anything is assigned.
        /// </summary>
        internal static void SetCurrentItem(object store, object item)
        {
            ((PlaylistStore)store).CurrentItem = (DliItem)item;
        }

        internal static object GetCurrentItem(object store)
        {
            // The getter pairs with the setter used by SetCurrentItem.
            return ((PlaylistStore)store).CurrentItem;
        }

        /// <summary>
        /// Setting Enabled to true starts the Windows Forms timer, and false stops it.
        /// </summary>
        internal static void SetTimerEnabled(object timer, bool enabled)
        {
            ((Timer)timer).Enabled = enabled;
        }

        internal static bool IsControlEnabled(object control)
        {
            return ((Control)control).Enabled;
        }

        internal static bool IsToolStripItemVisible(object item)
        {
            return ((ToolStripItem)item).Visible;
        }

        internal static object GetPlayDownloadedVideoText()
        {
            return CommonData.PlayDownloadedVideo;
        }

        internal static void SetToolStripItemText(object item, object text)
        {
            ((ToolStripItem)item).Text = (string)text;
        }

        internal static object GetPlayDownloadedAudioText()
        {
            return CommonData.PlayDownloadedAudioFile;
        }

        internal static bool IsToolStripItemEnabled(object item)
        {
            return ((ToolStripItem)item).Enabled;
        }

        internal static void ClearToolStripItems(object items)
        {
            ((ToolStripItemCollection)items).Clear();
        }

        internal static void SetToolStripItemName(object item, object name)
        {
            ((ToolStripItem)item).Name = (string)name;
        }

        internal static void SetToolStripItemSize(object item, Size size)
        {
            ((ToolStripItem)item).Size = size;
        }

        /// <summary>
        /// Reads the whole file into memory, detecting the encoding from a byte order mark and
        /// defaulting to UTF-8.
        /// </summary>
        internal static object ReadFileText(object path)
        {
            return File.ReadAllText((string)path);
        }

        /// <summary>
        /// The body only calls PlaylistStore.LoadPlaylistFile on the store.
        /// </summary>
        internal static void StartDownloads(object store)
        {
            ((PlaylistStore)store).LoadPlaylistFile();
        }

        /// <summary>
        /// The body only calls PlaylistStore.LoadBackup on the store.
        /// </summary>
        internal static void StopDownloads(object store)
        {
            ((PlaylistStore)store).LoadBackup();
        }

        /// <summary>
        /// The body only calls PlaylistStore.RefreshItems on the store.
        /// </summary>
        internal static void RefreshDownloadList(object store)
        {
            ((PlaylistStore)store).RefreshItems();
        }

        /// <summary>
        /// Clipboard access needs a single-threaded apartment thread. With this overload, the data
        /// does not stay on the clipboard after the process exits.
        /// </summary>
        internal static void SetClipboardData(object data)
        {
            Clipboard.SetDataObject(data);
        }

        /// <summary>
        /// Passing the owner keeps the dialog modal over that window; the returned DialogResult
        /// tells OK from Cancel.
        /// </summary>
        internal static DialogResult ShowDialogWithOwner(object dialog, object owner)
        {
            return ((CommonDialog)dialog).ShowDialog((IWin32Window)owner);
        }

        /// <summary>
        /// Holds an empty string until the user picks a file, so it is meaningful only after an OK
        /// result.
        /// </summary>
        internal static object GetSelectedFileName(object dialog)
        {
            return ((FileDialog)dialog).FileName;
        }

        internal static void WriteText(object writer, object text)
        {
            ((TextWriter)writer).Write((string)text);
        }

        /// <summary>
        /// Closing flushes buffered text first, so text passed to WriteText may not reach its
        /// target until this runs.
        /// </summary>
        internal static void CloseWriter(object writer)
        {
            ((TextWriter)writer).Close();
        }

        internal static object GetWarningText()
        {
            return CommonData.Warning;
        }

        internal static object GetThirdPartyAccountNote()
        {
            return AlnoZa.YouTubeResources.Strings.NoteSome3rdPartyAcc;
        }

        internal static Point GetFormLocation(object form)
        {
            return ((Form)form).Location;
        }

        /// <summary>
        /// Returns the bounds of the display that contains the point, or of the nearest display
        /// when the point lies on none.
        /// </summary>
        internal static Rectangle GetScreenBounds(Point point)
        {
            return Screen.GetBounds(point);
        }

        internal static void SetFormLocation(object form, Point location)
        {
            ((Form)form).Location = location;
        }

        internal static object GetCopyLinkPasteHereText()
        {
            return CommonData.CopyLinkPasteHere;
        }

        internal static void SetControlHeight2(object control, int height)
        {
            ((Control)control).Height = height;
        }

        internal static object GetLoginNicoVideoText()
        {
            return AlnoZa.YouTubeResources.Strings.LoginNicoVideoAccount;
        }

        /// <summary>
        /// Top and Left, like the value read by GetControlLeft2, are relative to the parent
        /// container's client area, not to the screen.
        /// </summary>
        internal static void SetControlTop(object control, int top)
        {
            ((Control)control).Top = top;
        }

        internal static void SetControlLeft(object control, int left)
        {
            ((Control)control).Left = left;
        }

        internal static int GetControlLeft2(object control)
        {
            return ((Control)control).Left;
        }

        /// <summary>
        /// Forwards the target unchanged to DownloadHelpers.OpenFileOrUrl.
        /// </summary>
        internal static void ProcessSharedControl(object target)
        {
            DownloadHelpers.OpenFileOrUrl(target);
        }

        /// <summary>
        /// Tag holds any object, and GetControlTag returns it uncast, so the reader must know which
        /// type was stored.
        /// </summary>
        internal static void SetControlTag(object control, object tag)
        {
            ((Control)control).Tag = tag;
        }

        internal static object GetControlTag(object control)
        {
            return ((Control)control).Tag;
        }

        /// <summary>
        /// Checks for text formats only; a clipboard holding other formats alone returns false.
        /// </summary>
        internal static bool ClipboardContainsText()
        {
            return Clipboard.ContainsText();
        }

        internal static object GetSetTagsAfterDownloadText()
        {
            return CommonData.BeAbleSetTagsAfterDownloadComplete;
        }

        /// <summary>
        /// No owner is passed here. ShowMessageBoxWithOwner passes one, but it uses the default OK
        /// button only.
        /// </summary>
        internal static DialogResult ShowMessageBox(object text, object caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show((string)text, (string)caption, buttons);
        }

        /// <summary>
        /// Presets the folder the dialog starts in, and GetSelectedFolderPath reads the user's
        /// choice back after it closes.
        /// </summary>
        internal static void SetSelectedFolderPath(object dialog, object path)
        {
            ((FolderBrowserDialog)dialog).SelectedPath = (string)path;
        }

        internal static DialogResult ShowCommonDialog(object dialog)
        {
            return ((CommonDialog)dialog).ShowDialog();
        }

        internal static object GetSelectedFolderPath(object dialog)
        {
            return ((FolderBrowserDialog)dialog).SelectedPath;
        }

        /// <summary>
        /// In an owner-draw DrawItem handler the background is drawn before the text so it does not
        /// paint over it. DrawItemFocusRectangle draws the focus marker only when the item state
        /// has focus.
        /// </summary>
        internal static void DrawItemBackground(object args)
        {
            ((DrawItemEventArgs)args).DrawBackground();
        }

        internal static void DrawItemFocusRectangle(object args)
        {
            ((DrawItemEventArgs)args).DrawFocusRectangle();
        }

        /// <summary>
        /// Index can be -1, for example when the list holds no items, so guard before using it to
        /// index into the items.
        /// </summary>
        internal static int GetDrawItemIndex(object args)
        {
            return ((DrawItemEventArgs)args).Index;
        }

        internal static object GetDrawItemGraphics(object args)
        {
            return ((DrawItemEventArgs)args).Graphics;
        }

        internal static Color GetBlackColor()
        {
            return Color.Black;
        }

        internal static Rectangle GetDrawItemBounds(object args)
        {
            return ((DrawItemEventArgs)args).Bounds;
        }

        /// <summary>
        /// Uses the implicit Rectangle to RectangleF conversion, so (10, 20, 100, 15) becomes (10f,
        /// 20f, 100f, 15f) with no rounding.
        /// </summary>
        internal static RectangleF ToRectangleF(Rectangle rectangle)
        {
            return rectangle;
        }

        /// <summary>
        /// DrawString wraps the text within the layout rectangle and clips what falls outside it.
        /// </summary>
        internal static void DrawTextInRectangle(object graphics, object text, object font, object brush, RectangleF layout)
        {
            ((Graphics)graphics).DrawString((string)text, (Font)font, (Brush)brush, layout);
        }

        /// <summary>
        /// MeasureItem is raised when the control uses variable owner-draw heights, and the height
        /// set here becomes that item's row height.
        /// </summary>
        internal static void SetMeasureItemHeight(object args, int height)
        {
            ((MeasureItemEventArgs)args).ItemHeight = height;
        }

        internal static Point GetControlLocation(object control)
        {
            return ((Control)control).Location;
        }

        internal static object GetDownloadInProgressText()
        {
            return AlnoZa.YouTubeResources.Strings.DownloadInProgress;
        }

        internal static object GetStopDownloadQuestionText()
        {
            return AlnoZa.YouTubeResources.Strings.StopDownloadQuestion;
        }

        internal static void SetControlAutoSize(object control, bool autoSize)
        {
            ((Control)control).AutoSize = autoSize;
        }

        internal static void SetControlName2(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        internal static void SetControlSize(object control, Size size)
        {
            ((Control)control).Size = size;
        }

        internal static object GetSignInYouTubeText()
        {
            return AlnoZa.YouTubeResources.Strings.SignInYouTube;
        }

        /// <summary>
        /// MeasureString includes some padding, so the size can be slightly larger than the visible
        /// glyphs.
        /// </summary>
        internal static SizeF MeasureTextSize(object graphics, object text, object font)
        {
            return ((Graphics)graphics).MeasureString((string)text, (Font)font);
        }

        internal static object GetRestartBrowserText()
        {
            return AlnoZa.YouTubeResources.Strings.RestartBrowser;
        }

        internal static object GetRestartProgramText()
        {
            return AlnoZa.YouTubeResources.Strings.RestartProgram;
        }

        internal static object GetRePasteLinkText()
        {
            return AlnoZa.YouTubeResources.Strings.RePasteLink;
        }

        internal static object GetCloseBrowserQuestionText()
        {
            return AlnoZa.YouTubeResources.Strings.CloseBrowserQuestion;
        }

        internal static void SetFormSize(object form, Size size)
        {
            ((Form)form).Size = size;
        }

        internal static object GetLinkClickedLink(object args)
        {
            return ((LinkLabelLinkClickedEventArgs)args).Link;
        }

        /// <summary>
        /// LinkData is whatever object was stored with the link, or null if none was set.
        /// </summary>
        internal static object GetLinkData(object link)
        {
            return ((LinkLabel.Link)link).LinkData;
        }

        internal static object GetInstallFlashPlayerText()
        {
            return AlnoZa.YouTubeResources.Strings.InstallFlashPlayer;
        }

        /// <summary>
        /// Returns the started Process, or null when no new process was started, such as when an
        /// existing process handles the request.
        /// </summary>
        internal static object StartProcess(object fileName, object arguments)
        {
            return Process.Start((string)fileName, (string)arguments);
        }

        internal static object GetContactSupportText()
        {
            return AlnoZa.YouTubeResources.Strings.ContactToSupport;
        }

        /// <summary>
        /// After Dispose the component must not be used again; disposing a control also removes it
        /// from its parent's Controls.
        /// </summary>
        internal static void DisposeComponent(object component)
        {
            ((Component)component).Dispose();
        }

        /// <summary>
        /// Show(Point) takes the position in screen coordinates.
        /// </summary>
        internal static void ShowDropDown(object dropDown, Point position)
        {
            ((ToolStripDropDown)dropDown).Show(position);
        }

        /// <summary>
        /// Returns the non-generic IEnumerator as object. Callers cast it back and must call
        /// MoveNext before reading Current.
        /// </summary>
        internal static object GetLayoutEnumerator(object collection)
        {
            return ((ArrangedElementCollection)collection).GetEnumerator();
        }

        internal static object GetLatestFromText()
        {
            return AlnoZa.YouTubeResources.Strings.LatestFrom;
        }

        internal static object GetLatestFunnyFromText()
        {
            return AlnoZa.YouTubeResources.Strings.LatestFunnyFrom;
        }

        internal static object GetConnectionErrorText()
        {
            return CommonData.ConnectionError;
        }

        internal static DialogResult ShowMessageBoxWithOwner(object owner, object text, object caption)
        {
            return MessageBox.Show((IWin32Window)owner, (string)text, (string)caption);
        }

        internal static object GetCantFindTagsText()
        {
            return CommonData.CantFindTags;
        }
    }
}
