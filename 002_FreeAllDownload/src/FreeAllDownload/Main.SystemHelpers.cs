/*
 * Gathers small static helpers for the Main form. Each takes loosely typed object arguments, casts
 * them to a concrete WinForms, threading, registry, process, interop or playlist-store type, and
 * forwards to one member of that type. The helpers hold no state of their own, so callers can keep
 * values as object and pass them back in any order the wrapped API allows. A wrong runtime type
 * throws InvalidCastException at the cast, before the member runs. A null target passes the cast
 * and then fails with NullReferenceException on the member call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Net;
using System.Threading;
using Microsoft.Win32;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.VideoUtils;
using AlnoZa.Resources;
using AlnoZa.YouTubeResources;
using AlnoZa.DialogForms;
using AlnoZa.RockIdHelper;
using AlnoZa.Utils;
using AlnoZa.AppFxApi;
using DownloadQueueStore;
using DownloadTools;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Convert.ToDateTime parses with the current culture and turns a null string into
        /// DateTime.MinValue instead of throwing. A string it can't parse raises FormatException.
        /// </summary>
        internal static DateTime ConvertToDateTime(object value)
        {
            // A non-string value fails at the cast even if Convert could have handled it.
            return Convert.ToDateTime((string)value);
        }

        /// <summary>
        /// PictureBox.Load reads the image synchronously from a file path or URL and sets
        /// ImageLocation, so a slow URL blocks the calling thread.
        /// </summary>
        internal static void LoadPictureFromPath(object pictureBox, object path)
        {
            ((PictureBox)pictureBox).Load((string)path);
        }

        internal static object GetPictureImage(object pictureBox)
        {
            // Returns null while no image has been loaded or assigned.
            return ((PictureBox)pictureBox).Image;
        }

        /// <summary>
        /// Replaces every occurrence, not just the first. For example, "a-b-c" with '-' and '_'
        /// gives "a_b_c", and text without the character comes back with the same content.
        /// </summary>
        internal static object ReplaceChar(object text, char oldChar, char newChar)
        {
            return ((string)text).Replace(oldChar, newChar);
        }

        /// <summary>
        /// WebClient.DownloadString blocks until the whole response is read and throws WebException
        /// on network or HTTP failures.
        /// </summary>
        internal static object DownloadString2(object client, object address)
        {
            return ((WebClient)client).DownloadString((string)address);
        }

        /// <summary>
        /// Returns the zero-based index of the first match, or -1 when the character is absent. For
        /// example, '/' in "ab/c" gives 2.
        /// </summary>
        internal static int IndexOfChar(object text, char value)
        {
            return ((string)text).IndexOf(value);
        }

        /// <summary>
        /// Version overloads == to compare components, not references, and two nulls count as
        /// equal. Fields that were never given compare as -1, so "1.2" and "1.2.0" are not equal.
        /// </summary>
        internal static bool AreVersionsEqual(object first, object second)
        {
            return (Version)first == (Version)second;
        }

        /// <summary>
        /// Compares Major, Minor, Build, then Revision. For example, "1.2" against "1.2.0" returns
        /// a negative value, because its Build is -1 and the other is 0. A null second argument
        /// always compares as smaller.
        /// </summary>
        internal static int CompareVersions(object first, object second)
        {
            return ((Version)first).CompareTo((Version)second);
        }

        /// <summary>
        /// Releases threads waiting on the handle. Set returns true when the signal succeeds.
        /// </summary>
        internal static bool SignalWaitHandle(object waitHandle)
        {
            return ((EventWaitHandle)waitHandle).Set();
        }

        /// <summary>
        /// Affects only resource lookups made on that thread. Set it before StartThread so the new
        /// thread loads localized strings from the start.
        /// </summary>
        internal static void SetThreadUICulture(object thread, object culture)
        {
            ((Thread)thread).CurrentUICulture = (CultureInfo)culture;
        }

        /// <summary>
        /// Throws ThreadStateException if the thread was already started, so each Thread object can
        /// be started once.
        /// </summary>
        internal static void StartThread(object thread)
        {
            ((Thread)thread).Start();
        }

        internal static void LoadPopularList(object store)
        {
            ((PlaylistStore)store).LoadPopularList();
        }

        internal static object GetPopularFilePath(object store)
        {
            // Returns the value as object, so callers must cast it back to use it as a path.
            return ((PlaylistStore)store).PopularFilePath;
        }

        internal static bool FocusControl(object control)
        {
            // Focus returns false when the control can't take focus, for example while it is
            // hidden or disabled.
            return ((Control)control).Focus();
        }

        internal static void CopyValue(object first, object second)
        {
            // Forwards both arguments unchanged to DownloadHelpers.ShowActivationResult and
            // returns nothing.
            DownloadHelpers.ShowActivationResult(first, second);
        }

        internal static bool IsThreadAlive(object thread)
        {
            // Becomes false once the thread finishes or is stopped. A thread that has not been
            // started also reports false.
            return ((Thread)thread).IsAlive;
        }

        internal static void AbortThread(object thread)
        {
            ((Thread)thread).Abort();
        }

        internal static void DeleteBackupFile(object store)
        {
            ((PlaylistStore)store).DeleteBackupFile();
        }

        internal static object GetCommandLineArgs()
        {
            // The first element is the program's own file name, so actual arguments start at index
            // 1.
            return Environment.GetCommandLineArgs();
        }

        internal static object TrimEndChars(object text, object trimChars)
        {
            // A null or empty character array makes TrimEnd strip trailing white space instead.
            // For example, "path\\\\" trimmed with '\\' gives "path".
            return ((string)text).TrimEnd((char[])trimChars);
        }

        /// <summary>
        /// Copies unmanaged memory into a new managed instance of the given type. The pointer must
        /// address a block laid out as that type.
        /// </summary>
        internal static object PtrToStructure(IntPtr pointer, Type structureType)
        {
            return Marshal.PtrToStructure(pointer, structureType);
        }

        internal static bool AreHandlesDifferent(IntPtr first, IntPtr second)
        {
            // Plain IntPtr inequality compares the raw handle values.
            return first != second;
        }

        /// <summary>
        /// Pass true for deleteOld only when the block already holds a valid structure of this
        /// type. Its substructures are then freed before being overwritten.
        /// </summary>
        internal static void StructureToPointer(object structure, IntPtr pointer, bool deleteOld)
        {
            Marshal.StructureToPtr(structure, pointer, deleteOld);
        }

        internal static object OpenRegistrySubKey(object key, object name, bool writable)
        {
            // Returns null when the subkey doesn't exist. With writable set to true it can throw
            // SecurityException when write access is denied.
            return ((RegistryKey)key).OpenSubKey((string)name, writable);
        }

        internal static object GetRegistryValue(object key, object name)
        {
            // Returns null when the named value is absent. The result type follows the registry
            // value kind, such as string or int.
            return ((RegistryKey)key).GetValue((string)name);
        }

        internal static object GetRunningProcesses()
        {
            // Lists the processes on the local machine.
            return Process.GetProcesses();
        }

        internal static object GetProcessName(object process)
        {
            return ((Process)process).ProcessName;
        }

        /// <summary>
        /// Only takes effect for a process started after this assignment.
        /// </summary>
        internal static void SetStartInfoArguments(object startInfo, object arguments)
        {
            ((ProcessStartInfo)startInfo).Arguments = (string)arguments;
        }

        /// <summary>
        /// Blocks with no timeout until the process exits. Call it before GetProcessExitCode, which
        /// throws while the process is still running.
        /// </summary>
        internal static void WaitForProcessExit(object process)
        {
            ((Process)process).WaitForExit();
        }

        internal static int GetProcessExitCode(object process)
        {
            return ((Process)process).ExitCode;
        }

        internal static int GetNativeErrorCode(object exception)
        {
            // The underlying Win32 error number carried by the exception.
            return ((Win32Exception)exception).NativeErrorCode;
        }

        internal static object GetInternetExplorerClosedMessage()
        {
            return CommonData.InternetExplorerHasToBeClosed;
        }

        internal static object JoinUrls(object store)
        {
            return ((PlaylistStore)store).JoinUrls();
        }

        internal static void ClearStorageDirectory(object store)
        {
            ((PlaylistStore)store).ClearStorageDirectory();
        }

        /// <summary>
        /// Enumerates the live collection, so adding or removing items during the enumeration
        /// throws.
        /// </summary>
        internal static object GetComboBoxItemsEnumerator(object items)
        {
            return ((ComboBox.ObjectCollection)items).GetEnumerator();
        }

        internal static int GetComboBoxItemIndex(object items, object value)
        {
            // Uses item equality and returns -1 when the value is not in the list.
            return ((ComboBox.ObjectCollection)items).IndexOf(value);
        }

        internal static void RefreshControl(object control)
        {
            ((Control)control).Refresh();
        }

        internal static bool IsMenuItemChecked(object menuItem)
        {
            // Reports only the Checked flag, whether it was set by code or by CheckOnClick.
            return ((ToolStripMenuItem)menuItem).Checked;
        }

        internal static object GetDirectoryNotWritableMessage()
        {
            return CommonData.DirectoryNotWritable;
        }

        internal static DialogResult ShowMessageBox(object text, object caption)
        {
            // Blocks until the user closes the box and returns the button pressed.
            return MessageBox.Show((string)text, (string)caption);
        }

        internal static object RemoveTextRange(object text, int startIndex, int count)
        {
            // Removes count characters starting at startIndex. For example, "abcdef" with 1 and 2
            // gives "adef". A range past the end throws ArgumentOutOfRangeException.
            return ((string)text).Remove(startIndex, count);
        }

        internal static bool HasChanges(object store)
        {
            return ((PlaylistStore)store).HasChanges;
        }

        internal static bool AllItemsCompleted(object store)
        {
            return ((PlaylistStore)store).AllItemsCompleted;
        }

        /// <summary>
        /// Adding the same handler twice makes it run twice on each closing. The handler must
        /// already be a FormClosingEventHandler, or the cast throws.
        /// </summary>
        internal static void AddFormClosingHandler(object form, object handler)
        {
            ((Form)form).FormClosing += (FormClosingEventHandler)handler;
        }

        /// <summary>
        /// The handler must be a VoidDelegate instance. Repeated calls add another subscription
        /// each time.
        /// </summary>
        internal static void AddProxyChangedHandler(object troubleshooter, object handler)
        {
            ((AlnoZa.Troubleshooter.Troubleshooter)troubleshooter).OnProxyChanged += (VoidDelegate)handler;
        }

        internal static DialogResult ShowTroubleshooterModal(object troubleshooter, object owner)
        {
            // Blocks until the troubleshooter closes, with the given form as its owner.
            return ((AlnoZa.Troubleshooter.Troubleshooter)troubleshooter).ShowModal((Form)owner);
        }

        internal static object GetSetDefaultFormatText()
        {
            return AlnoZa.YouTubeResources.Strings.SetDefaultFormat;
        }

        internal static void AddDropDownItemClickedHandler(object item, object handler)
        {
            ((ToolStripDropDownItem)item).DropDownItemClicked += (ToolStripItemClickedEventHandler)handler;
        }

        internal static void AddDropDownOpeningHandler(object item, object handler)
        {
            ((ToolStripDropDownItem)item).DropDownOpening += (EventHandler)handler;
        }

        internal static object GetShowAllFormatsText()
        {
            return AlnoZa.YouTubeResources.Strings.ShowAllFormatsForThisVideo;
        }

        internal static object GetClickedItem(object args)
        {
            // Identifies which child of the drop-down was clicked.
            return ((ToolStripItemClickedEventArgs)args).ClickedItem;
        }

        internal static int GetToolStripItemIndex(object items, object item)
        {
            // Returns -1 when the item is not in this collection.
            return ((ToolStripItemCollection)items).IndexOf((ToolStripItem)item);
        }

        internal static void SavePopularList(object store)
        {
            ((PlaylistStore)store).SavePopularList();
        }

        internal static object GetDragData(object args)
        {
            return ((DragEventArgs)args).Data;
        }

        internal static object GetDragDataFormat(object data, object format)
        {
            // Returns null when the dragged data has no entry in that format, so callers must
            // check before casting.
            return ((IDataObject)data).GetData((string)format);
        }

        /// <summary>
        /// In a DragEnter handler, leaving the effect at None refuses the drop and shows the
        /// no-drop cursor.
        /// </summary>
        internal static void SetDragEffect(object args, DragDropEffects effect)
        {
            ((DragEventArgs)args).Effect = effect;
        }

        internal static object GetRandomWhiteListLink()
        {
            return AdsHelper.getRandomLinkFromWhiteList();
        }

        internal static object GetRandomBannerLink()
        {
            return AdsHelper.getRandomBannerLink();
        }

        internal static object GetRandomBrareniaLink()
        {
            return AdsHelper.getRandomBrareniaLink();
        }

        internal static MouseButtons GetMouseButton(object args)
        {
            // Returns the button that raised the mouse event.
            return ((MouseEventArgs)args).Button;
        }

        internal static void ShowControl(object control)
        {
            ((Control)control).Show();
        }

        internal static void SetControlWidth(object control, int width)
        {
            ((Control)control).Width = width;
        }

        internal static void SetControlAnchor(object control, AnchorStyles anchor)
        {
            ((Control)control).Anchor = anchor;
        }

        internal static AnchorStyles GetControlAnchor(object control)
        {
            // Anchor is a flag set, so callers can combine or test individual sides.
            return ((Control)control).Anchor;
        }

        internal static object GetNewVersionAvailableMessage()
        {
            return CommonData.ANewVersionIsAvailable;
        }

        internal static object GetDownloadItNowText()
        {
            return CommonData.DownloadItNow;
        }

        internal static object GetVersionUpToDateMessage()
        {
            return CommonData.VersionIsUpToDate;
        }

        internal static object GetUpdateCheckFailedMessage()
        {
            return CommonData.UpdateCheckFailed;
        }

        internal static object OpenRegistrySubKeyReadOnly(object key, object name)
        {
            // Opens the subkey for reading only and returns null when it doesn't exist.
            return ((RegistryKey)key).OpenSubKey((string)name);
        }

        /// <summary>
        /// Releases the handle. The key object can't be read after it is closed.
        /// </summary>
        internal static void CloseRegistryKey(object key)
        {
            ((RegistryKey)key).Close();
        }

        internal static object GetThereIsNewVersionMessage()
        {
            return CommonData.ThereIsNewVersion;
        }

        /// <summary>
        /// Layout stays suspended until ResumeLayout is called on the same control, and nested
        /// calls must be balanced.
        /// </summary>
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        /// <summary>
        /// Must be matched by EndInit on the same component before its initialization settings take
        /// effect.
        /// </summary>
        internal static void BeginInitialize(object component)
        {
            ((ISupportInitialize)component).BeginInit();
        }

        /// <summary>
        /// Does the same as SuspendControlLayout, and each call needs its own matching
        /// ResumeLayout.
        /// </summary>
        internal static void SuspendLayoutOnControl(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void AddToolStripItems(object items, object newItems)
        {
            ((ToolStripItemCollection)items).AddRange((ToolStripItem[])newItems);
        }

        /// <summary>
        /// Looks up resources named after objectName followed by a property name, such as
        /// objectName.Text, and assigns the values found to the component.
        /// </summary>
        internal static void ApplyResourcesToComponent(object resources, object component, object objectName)
        {
            ((ComponentResourceManager)resources).ApplyResources(component, (string)objectName);
        }

        /// <summary>
        /// The handler can set Cancel on its event arguments to keep the drop-down from opening.
        /// </summary>
        internal static void AddDropDownOpeningCancelHandler(object dropDown, object handler)
        {
            ((ToolStripDropDown)dropDown).Opening += (CancelEventHandler)handler;
        }

        internal static void AddDropDownOpenedHandler(object dropDown, object handler)
        {
            ((ToolStripDropDown)dropDown).Opened += (EventHandler)handler;
        }

        /// <summary>
        /// FileDialog drops a leading period. The extension is appended only when AddExtension is
        /// on and the typed name has none.
        /// </summary>
        internal static void SetFileDialogDefaultExt(object dialog, object extension)
        {
            ((System.Windows.Forms.FileDialog)dialog).DefaultExt = (string)extension;
        }

        /// <summary>
        /// Also sets the other delays. For example, 500 gives AutoPopDelay 5000, InitialDelay 500
        /// and ReshowDelay 100 milliseconds.
        /// </summary>
        internal static void SetToolTipAutomaticDelay(object toolTip, int delay)
        {
            ((ToolTip)toolTip).AutomaticDelay = delay;
        }

        internal static void SetToolTipIsBalloon(object toolTip, bool isBalloon)
        {
            ((ToolTip)toolTip).IsBalloon = isBalloon;
        }

        /// <summary>
        /// The handler can cancel the close, for example to keep the menu open after an item click.
        /// </summary>
        internal static void AddDropDownClosingHandler(object dropDown, object handler)
        {
            ((ToolStripDropDown)dropDown).Closing += (ToolStripDropDownClosingEventHandler)handler;
        }

        internal static void SetColumnName(object column, object name)
        {
            ((DataGridViewColumn)column).Name = (string)name;
        }

        /// <summary>
        /// Applies to every cell in the column or row unless a cell overrides it.
        /// </summary>
        internal static void SetBandReadOnly(object band, bool readOnly)
        {
            ((DataGridViewBand)band).ReadOnly = readOnly;
        }

        internal static void SetCellStylePadding(object cellStyle, Padding padding)
        {
            ((DataGridViewCellStyle)cellStyle).Padding = padding;
        }

        /// <summary>
        /// Replaces the band's style object, so later changes to that same style object show in
        /// every cell using it.
        /// </summary>
        internal static void SetBandDefaultCellStyle(object band, object cellStyle)
        {
            ((DataGridViewBand)band).DefaultCellStyle = (DataGridViewCellStyle)cellStyle;
        }

        internal static void SetBandResizable(object band, DataGridViewTriState resizable)
        {
            ((DataGridViewBand)band).Resizable = resizable;
        }

        internal static Color GetControlDarkColor()
        {
            return SystemColors.ControlDark;
        }

        internal static void SetControlBackColor(object control, Color color)
        {
            ((Control)control).BackColor = color;
        }

        internal static object GetHandCursor()
        {
            return Cursors.Hand;
        }

        internal static void AddControlClickHandler(object control, object handler)
        {
            ((Control)control).Click += (EventHandler)handler;
        }

        internal static void SetControlAllowDrop(object control, bool allowDrop)
        {
            ((Control)control).AllowDrop = allowDrop;
        }

        internal static object GetControlControls(object control)
        {
            return ((Control)control).Controls;
        }

        /// <summary>
        /// Adding a control that already has a parent moves it out of its old parent's collection.
        /// </summary>
        internal static void AddControlChild(object controls, object child)
        {
            ((Control.ControlCollection)controls).Add((Control)child);
        }

        /// <summary>
        /// The drop events fire only after SetControlAllowDrop has been set to true on the same
        /// control.
        /// </summary>
        internal static void AddControlDragDropHandler(object control, object handler)
        {
            ((Control)control).DragDrop += (DragEventHandler)handler;
        }

        internal static void AddControlDragEnterHandler(object control, object handler)
        {
            ((Control)control).DragEnter += (DragEventHandler)handler;
        }

        internal static Color CreateColorFromRgb(int red, int green, int blue)
        {
            // Alpha is fixed at 255, so the color is opaque. Each component must be between 0 and
            // 255 or Color.FromArgb throws ArgumentException.
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// The color shown while a link is being clicked.
        /// </summary>
        internal static void SetLinkActiveColor(object linkLabel, Color color)
        {
            ((LinkLabel)linkLabel).ActiveLinkColor = color;
        }

        internal static void SetLinkColor(object linkLabel, Color color)
        {
            ((LinkLabel)linkLabel).LinkColor = color;
        }

        internal static void AddLinkClickedHandler(object linkLabel, object handler)
        {
            ((LinkLabel)linkLabel).LinkClicked += (LinkLabelLinkClickedEventHandler)handler;
        }

        internal static Color GetControlTextColor()
        {
            return SystemColors.ControlText;
        }

        internal static void SetControlForeColor(object control, Color color)
        {
            ((Control)control).ForeColor = color;
        }

        internal static Color GetControlLightColor()
        {
            return SystemColors.ControlLight;
        }

        internal static Color GetTransparentColor()
        {
            return Color.Transparent;
        }

        /// <summary>
        /// While this is true and visual styles are on, the themed background replaces BackColor.
        /// </summary>
        internal static void SetButtonUseVisualStyleBackColor(object button, bool value)
        {
            ((ButtonBase)button).UseVisualStyleBackColor = value;
        }

        internal static Color GetWhiteColor()
        {
            return Color.White;
        }

        /// <summary>
        /// Only visible when the strip's renderer paints with BackColor.
        /// </summary>
        internal static void SetToolStripBackColor(object toolStrip, Color color)
        {
            ((ToolStrip)toolStrip).BackColor = color;
        }
    }
}
