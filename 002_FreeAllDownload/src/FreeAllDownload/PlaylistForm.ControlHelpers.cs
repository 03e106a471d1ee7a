/*
 * Gathers thin static wrappers for the PlaylistForm partial class around WinForms controls, list
 * views, tool strips, strings, marshaling, locking and file checks. Each wrapper takes loosely
 * typed object arguments, casts them to the concrete type and forwards a single call, sharing no
 * state with the others. Because every method carries MethodImplOptions.NoInlining, each stays a
 * real call rather than being merged into its caller by the JIT. A wrong argument type fails as an
 * InvalidCastException inside the wrapper, and a null target of an instance call fails as a
 * NullReferenceException there. Some wrappers must be used in order or in pairs: the enumerator
 * group follows GetEnumerator, MoveNext, Current, Dispose, LockObject needs a matching
 * UnlockObject, and PauseLayout a matching ResumeControlLayout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Presets;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.TroubleShooter;
using AlnoZa.YouTubeResources;
using System.Runtime.CompilerServices;
using DownloadTools;

namespace FreeAllDownload
{
	public partial class PlaylistForm : LocalizableForm, IPlaylist
	{
	    /// <summary>
	    /// Returns the constant true from a separate, non-inlined call, so a caller's test on it is
	    /// evaluated at run time instead of being folded to a constant.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool GetTrueFlag()
	    {
	        return true;
	    }
	    /// <summary>
	    /// Counterpart of GetTrueFlag, returning false through the same kind of non-inlined call.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool GetFalseFlag()
	    {
	        return false;
	    }
	    /// <summary>
	    /// Appends value's invocation list after target's; if either is null the other is returned,
	    /// and mismatched delegate types make Delegate.Combine throw ArgumentException. Delegates
	    /// are immutable, so the caller must store the returned delegate.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object CombineHandlers(object target, object value)
	    {
	        return Delegate.Combine((Delegate)target, (Delegate)value);
	    }
	    /// <summary>
	    /// Removes the last occurrence of value's invocation list from target; the result is null
	    /// once nothing remains, and target comes back unchanged when value is not in it.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object RemoveHandler(object target, object value)
	    {
	        return Delegate.Remove((Delegate)target, (Delegate)value);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void RunBootstrap()
	    {
	        ResourceHost.AppBootstrap.Initialize();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static Type GetObjectType(object target)
	    {
	        return target.GetType();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetMemberName(object target)
	    {
	        return ((MemberInfo)target).Name;
	    }
	    /// <summary>
	    /// Returns null for a default (empty) handle rather than throwing.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
	    {
	        return Type.GetTypeFromHandle(handle);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static int GetControlTop(object target)
	    {
	        return ((Control)target).Top;
	    }
	    /// <summary>
	    /// A zero width or height in value leaves that dimension unbounded, so new Size(0, 200)
	    /// caps only the height.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetControlMaximumSize(object target, Size value)
	    {
	        ((Control)target).MaximumSize = value;
	    }
	    /// <summary>
	    /// Allocates a new managed object of type and fills it from unmanaged memory; type needs
	    /// sequential or explicit layout, and pointer must reference at least Marshal.SizeOf(type)
	    /// readable bytes.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object ReadStructureFromPointer(IntPtr pointer, Type type)
	    {
	        return Marshal.PtrToStructure(pointer, type);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool IsPointerNotEqual(IntPtr first, IntPtr second)
	    {
	        return first != second;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetPrimaryScreen()
	    {
	        return Screen.PrimaryScreen;
	    }
	    /// <summary>
	    /// Bounds is the whole screen rectangle, including areas such as the taskbar that
	    /// WorkingArea would exclude.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static Rectangle GetScreenBounds(object target)
	    {
	        return ((Screen)target).Bounds;
	    }
	    /// <summary>
	    /// With deleteOld true the marshaler first frees reference fields of a structure already
	    /// stored at pointer, so that memory must hold a valid structure of the same type.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void WriteStructureToPointer(object structure, IntPtr pointer, bool deleteOld)
	    {
	        Marshal.StructureToPtr(structure, pointer, deleteOld);
	    }
	    /// <summary>
	    /// Returns false when the control cannot take focus, for example when it is hidden or
	    /// disabled.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool FocusControl(object target)
	    {
	        return ((Control)target).Focus();
	    }
	    /// <summary>
	    /// Timer resolves to the Windows Forms timer here, so true starts ticking on the UI thread
	    /// and false stops it.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetTimerEnabled(object target, bool value)
	    {
	        ((Timer)target).Enabled = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static FormWindowState GetFormWindowState(object target)
	    {
	        return ((Form)target).WindowState;
	    }
	    /// <summary>
	    /// Top is in pixels relative to the parent's client area.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetControlTop(object target, int value)
	    {
	        ((Control)target).Top = value;
	    }
	    /// <summary>
	    /// The height is clamped by MaximumSize and MinimumSize: with MaximumSize (0, 200), a value
	    /// of 300 leaves the control 200 pixels high.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetControlHeight(object target, int value)
	    {
	        ((Control)target).Height = value;
	    }
	    /// <summary>
	    /// Invalidates and then repaints at once, instead of waiting for the next paint message.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void RefreshControl(object target)
	    {
	        ((Control)target).Refresh();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetItemTag(object target, object value)
	    {
	        ((ListViewItem)target).Tag = value;
	    }
	    /// <summary>
	    /// True for null and for an empty string, but false for whitespace such as a single space.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool IsTextEmpty(object target)
	    {
	        return string.IsNullOrEmpty((String)target);
	    }
	    /// <summary>
	    /// A list item's Text is the same value as the text of its first subitem.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetItemText(object target, object value)
	    {
	        ((ListViewItem)target).Text = (string)value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetItemSubItems(object target)
	    {
	        return ((ListViewItem)target).SubItems;
	    }
	    /// <summary>
	    /// 90.5 gives one minute and 30.5 seconds; NaN throws ArgumentException and values beyond
	    /// TimeSpan's range throw OverflowException.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static TimeSpan SecondsToTimeSpan(double seconds)
	    {
	        return TimeSpan.FromSeconds(seconds);
	    }
	    /// <summary>
	    /// The new subitem is appended after the existing ones, so its index equals the count
	    /// before the call; it is returned for further edits.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object AddSubItem(object target, object value)
	    {
	        return ((ListViewItem.ListViewSubItemCollection)target).Add((string)value);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetItemChecked(object target, bool value)
	    {
	        ((ListViewItem)target).Checked = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetListViewItems(object target)
	    {
	        return ((ListView)target).Items;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object AddListViewItem(object target, object value)
	    {
	        // Returns the same item that was passed in, now owned by the list view.
	        return ((ListView.ListViewItemCollection)target).Add((ListViewItem)value);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool IsControlVisible(object target)
	    {
	        return ((Control)target).Visible;
	    }
	    /// <summary>
	    /// Callers walk the result with AdvanceEnumerator, read GetEnumeratorCurrent only after
	    /// MoveNext returned true, and finish with DisposeObject when the enumerator is disposable.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetItemEnumerator(object target)
	    {
	        return ((ListView.ListViewItemCollection)target).GetEnumerator();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetEnumeratorCurrent(object target)
	    {
	        return ((System.Collections.IEnumerator)target).Current;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetItemTag(object target)
	    {
	        return ((ListViewItem)target).Tag;
	    }
	    /// <summary>
	    /// Index 0 holds the item's own text and index 1 the first extra column; an index outside
	    /// the collection throws ArgumentOutOfRangeException.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetSubItemAt(object target, int index)
	    {
	        return ((ListViewItem.ListViewSubItemCollection)target)[index];
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetSubItemText(object target, object value)
	    {
	        ((ListViewItem.ListViewSubItem)target).Text = (string)value;
	    }
	    /// <summary>
	    /// The format may use only placeholder {0}; a {1} throws FormatException. "{0} items" with
	    /// 3 gives "3 items".
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object FormatText(object format, object arg)
	    {
	        return String.Format((string)format, arg);
	    }
	    /// <summary>
	    /// A null argument counts as an empty string, so the result is never null.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object ConcatTwoStrings(object first, object second)
	    {
	        return String.Concat((string)first, (string)second);
	    }
	    /// <summary>
	    /// Pairs with SubscribeItemChecked; removing a handler that was never added does nothing.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void UnsubscribeItemChecked(object target, object handler)
	    {
	        ((ListView)target).ItemChecked -= (ItemCheckedEventHandler)handler;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SubscribeItemChecked(object target, object handler)
	    {
	        ((ListView)target).ItemChecked += (ItemCheckedEventHandler)handler;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool AdvanceEnumerator(object target)
	    {
	        return ((System.Collections.IEnumerator)target).MoveNext();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void DisposeObject(object target)
	    {
	        ((IDisposable)target).Dispose();
	    }
	    /// <summary>
	    /// ItemChecked is raised after the change, so the item's Checked already holds the new
	    /// state.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetCheckedItem(object target)
	    {
	        return ((ItemCheckedEventArgs)target).Item;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool IsItemChecked(object target)
	    {
	        return ((ListViewItem)target).Checked;
	    }
	    /// <summary>
	    /// ItemCheck is raised before the change; Index locates the item through GetListItemAt.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static int GetCheckIndex(object target)
	    {
	        return ((ItemCheckEventArgs)target).Index;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetListItemAt(object target, int index)
	    {
	        return ((ListView.ListViewItemCollection)target)[index];
	    }
	    /// <summary>
	    /// CurrentValue is the state before the pending change.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static CheckState GetCurrentCheckState(object target)
	    {
	        return ((ItemCheckEventArgs)target).CurrentValue;
	    }
	    /// <summary>
	    /// NewValue decides the state the item ends in; setting it equal to CurrentValue cancels
	    /// the toggle.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetNewCheckState(object target, CheckState value)
	    {
	        ((ItemCheckEventArgs)target).NewValue = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static int GetClickedColumn(object target)
	    {
	        // Column is zero-based, matching the subitem index used by GetSubItemAt.
	        return ((ColumnClickEventArgs)target).Column;
	    }
	    /// <summary>
	    /// Lowercases with the current culture; TextContains compares ordinally and
	    /// case-sensitively, so lowering both sides gives a case-insensitive match, e.g. "My Video"
	    /// then contains "video".
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object ToLowerText(object target)
	    {
	        return ((string)target).ToLower();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool TextContains(object target, object value)
	    {
	        return ((string)target).Contains((string)value);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object FormatThreeValues(object format, object first, object second)
	    {
	        // Fills placeholders {0} and {1}.
	        return String.Format((string)format, first, second);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetCheckBoxState(object target, CheckState value)
	    {
	        ((CheckBox)target).CheckState = value;
	    }
	    /// <summary>
	    /// Each call must be matched by ResumeControlLayout, or layout stays deferred for that
	    /// control.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void PauseLayout(object target)
	    {
	        ((Control)target).SuspendLayout();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static int CountDliItems(object target)
	    {
	        return ((List<DliItem>)target).Count;
	    }
	    /// <summary>
	    /// Returns the static CommonData.Of value.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetCommonDataOf()
	    {
	        return CommonData.Of;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetVideosResource()
	    {
	        return CommonData.Videos;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetDiscSpaceText()
	    {
	        return AlnoZa.YouTubeResources.Strings.DiscSpace;
	    }
	    /// <summary>
	    /// args must be an object array; a string array also passes the cast through array
	    /// covariance.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object FormatWithArgs(object format, object args)
	    {
	        return String.Format((string)format, (object[])args);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetControlText(object target, object value)
	    {
	        ((Control)target).Text = (string)value;
	    }
	    /// <summary>
	    /// Resumes layout and performs any layout requested while it was suspended.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void ResumeControlLayout(object target)
	    {
	        ((Control)target).ResumeLayout();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void LockObject(object target)
	    {
	        // Blocks until the monitor on target is acquired; it must be released by UnlockObject
	        // on the same thread.
	        System.Threading.Monitor.Enter(target);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetControlText(object target)
	    {
	        return ((Control)target).Text;
	    }
	    /// <summary>
	    /// Uses culture-sensitive comparison, returns -1 when value is absent and 0 when value is
	    /// empty.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static int FindTextIndex(object target, object value)
	    {
	        return ((string)target).IndexOf((string)value);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void UnlockObject(object target)
	    {
	        // Throws SynchronizationLockException if the calling thread does not hold the lock on
	        // target.
	        System.Threading.Monitor.Exit(target);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool IsCheckBoxChecked(object target)
	    {
	        return ((CheckBox)target).Checked;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetCollectionEnumerator(object target)
	    {
	        // Walks the items of any CollectionBase-derived collection; it is consumed through the
	        // same enumerator wrappers.
	        return ((System.Collections.CollectionBase)target).GetEnumerator();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool IsControlDisplayed(object target)
	    {
	        return ((Control)target).Visible;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool FileExistsAt(object path)
	    {
	        // Returns false instead of throwing for a null, empty, malformed or inaccessible path.
	        return File.Exists((string)path);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void ForwardToGuard(object target)
	    {
	        // Passes target to DownloadHelpers.OpenFileOrUrl.
	        DownloadHelpers.OpenFileOrUrl(target);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetUrlProcessingText()
	    {
	        return AlnoZa.YouTubeResources.Strings.UrlIsProcessing;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetStopProcessQuestion()
	    {
	        return AlnoZa.YouTubeResources.Strings.StopProcessQuestion;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool MatchesGuardValue(object first, object second)
	    {
	        // Returns the result of DownloadHelpers.ConfirmYesNo for both arguments, unchanged.
	        return DownloadHelpers.ConfirmYesNo(first, second);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool PassesGuardCheck(object target)
	    {
	        // Returns the result of DownloadHelpers.IsItemActive for target, unchanged.
	        return DownloadHelpers.IsItemActive(target);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static char GetPressedKeyChar(object target)
	    {
	        return ((KeyPressEventArgs)target).KeyChar;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static int CountCollectionItems(object target)
	    {
	        // Accepts any ICollection of DliItem, while CountDliItems needs a List of DliItem.
	        return ((ICollection<DliItem>)target).Count;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetToolItemEnabled(object target, bool value)
	    {
	        ((ToolStripItem)target).Enabled = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool IsToolItemEnabled(object target)
	    {
	        return ((ToolStripItem)target).Enabled;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void CopyToClipboard(object data)
	    {
	        // The Windows clipboard requires an STA thread; this overload does not keep the data
	        // after the application exits.
	        Clipboard.SetDataObject(data);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object ConcatThreeStrings(object first, object second, object third)
	    {
	        return String.Concat((string)first, (string)second, (string)third);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static DialogResult ShowDialogWithOwner(object dialog, object owner)
	    {
	        // The owner window becomes the parent of the modal dialog; the returned DialogResult
	        // tells whether the user confirmed.
	        return ((CommonDialog)dialog).ShowDialog((IWin32Window)owner);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object AppendFormatted(object builder, object format, object arg)
	    {
	        // Returns the same builder, so appends can be chained.
	        return ((StringBuilder)builder).AppendFormat((string)format, arg);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetSelectedFileName(object dialog)
	    {
	        // Empty when no file was chosen.
	        return ((FileDialog)dialog).FileName;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void WriteTextToWriter(object writer, object value)
	    {
	        ((TextWriter)writer).Write((string)value);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void CloseWriter(object writer)
	    {
	        ((TextWriter)writer).Close();
	    }
	    /// <summary>
	    /// A length of 0 clears the builder, and a larger length pads with null characters.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetBuilderLength(object builder, int value)
	    {
	        ((StringBuilder)builder).Length = value;
	    }
	    /// <summary>
	    /// A capacity below the current Length throws ArgumentOutOfRangeException, so shrink Length
	    /// first.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetBuilderCapacity(object builder, int value)
	    {
	        ((StringBuilder)builder).Capacity = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetFocusedListItem(object target)
	    {
	        // Null when no item has focus.
	        return ((ListView)target).FocusedItem;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static int GetItemIndex(object target)
	    {
	        return ((ListViewItem)target).Index;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void RemoveListItemAt(object target, int index)
	    {
	        ((ListView.ListViewItemCollection)target).RemoveAt(index);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void ClearListItems(object target)
	    {
	        ((ListView.ListViewItemCollection)target).Clear();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static bool DirectoryExistsAt(object path)
	    {
	        return Directory.Exists((string)path);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetFormDialogResult(object target, DialogResult value)
	    {
	        ((Form)target).DialogResult = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetControlVisible(object target, bool value)
	    {
	        ((Control)target).Visible = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void ClearPresets(object target)
	    {
	        ((List<Preset>)target).Clear();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetToolItemVisible(object target, bool value)
	    {
	        ((ToolStripItem)target).Visible = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetControlEnabled(object target, bool value)
	    {
	        ((Control)target).Enabled = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static int CountStreamDefs(object target)
	    {
	        return ((List<VssHelpers.StreamDef>)target).Count;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void ShowDropDownAt(object target, Point location)
	    {
	        ((ToolStripDropDown)target).Show(location);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetToolStripItems(object target)
	    {
	        return ((ToolStrip)target).Items;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void ClearToolStripItems(object target)
	    {
	        ((ToolStripItemCollection)target).Clear();
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetControlTagData(object target, object value)
	    {
	        ((Control)target).Tag = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SubscribeToolItemClick(object target, object handler)
	    {
	        ((ToolStripItem)target).Click += (EventHandler)handler;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetToolItemData(object target, object value)
	    {
	        ((ToolStripItem)target).Tag = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SetMenuItemChecked(object target, bool value)
	    {
	        ((ToolStripMenuItem)target).Checked = value;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static int AddToolStripItem(object target, object value)
	    {
	        // Returns the index at which the item was added.
	        return ((ToolStripItemCollection)target).Add((ToolStripItem)value);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetSetDefaultFormatText()
	    {
	        return AlnoZa.YouTubeResources.Strings.SetDefaultFormat;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SubscribeDropDownItemClicked(object target, object handler)
	    {
	        ((ToolStripDropDownItem)target).DropDownItemClicked += (ToolStripItemClickedEventHandler)handler;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static void SubscribeDropDownOpening(object target, object handler)
	    {
	        ((ToolStripDropDownItem)target).DropDownOpening += (EventHandler)handler;
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetResourceString(object manager, object name)
	    {
	        // Returns null when no resource with that name exists for the current culture or its
	        // fallbacks.
	        return ((System.Resources.ResourceManager)manager).GetString((string)name);
	    }
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    internal static object GetDropDownItems(object target)
	    {
	        return ((ToolStripDropDownItem)target).DropDownItems;
	    }
	}
}
