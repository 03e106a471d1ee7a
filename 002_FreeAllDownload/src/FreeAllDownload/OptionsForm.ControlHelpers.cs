/*
 * Static one-line adapters let the rest of OptionsForm reach Windows Forms controls, strings,
 * threads, processes, files and resource text through object-typed parameters. A method that takes
 * object arguments casts each one to a single concrete type and then does one member access, call
 * or assignment, returning reference results as object. No method keeps or shares state, so calls
 * may come in any order. A cast throws InvalidCastException when the argument has a different
 * runtime type, and using an instance member of a null argument throws NullReferenceException.
 * Helpers that touch controls must run on the thread that created them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Presets;
using AlnoZa.Resources;
using AlnoZa.RockIdHelper;
using AlnoZa.SubscriptionMgr2;
using AlnoZa.VideoUtils;
using AlnoZa.YouTubeResources;


namespace FreeAllDownload
{
    public partial class OptionsForm : OptionsFormBase        
    {
        /// <summary>
        /// Height is in pixels. A control docked or anchored top and bottom can have this value
        /// overridden by the next layout pass.
        /// </summary>
        internal static void SetControlHeight(object control, int height)
        {
            ((Control)control).Height = height;
        }

        internal static DateTime GetCurrentTime()
        {
            // Local wall-clock time, not UTC. The difference helper below inherits this, so a
            // daylight-saving shift can add or remove an hour.
            return DateTime.Now;
        }

        internal static TimeSpan GetTimeDifference(DateTime first, DateTime second)
        {
            // The order of the arguments sets the sign. If first is 7 days after second, the
            // result is +7 days; swapping the arguments gives -7 days.
            return first - second;
        }

        internal static object GetLicenseExpiredText()
        {
            // The resource text is looked up for the current UI culture each time it is called, so
            // a culture change takes effect on the next call.
            return AlnoZa.Resources.CommonData.LicenseHasExpired;
        }

        internal static object GetSubscriptionValidText()
        {
            // Returns the resource text as it is, without filling in any day count.
            return AlnoZa.YouTubeResources.Strings.YourSubscriptionIsValidForDays;
        }

        internal static void SetControlFont(object control, object font)
        {
            ((Control)control).Font = (Font)font;
        }

        internal static int GetStringLength(object text)
        {
            // Counts UTF-16 code units, so a character outside the Basic Multilingual Plane counts
            // as 2.
            return ((string)text).Length;
        }

        internal static object GetLinkLabelLinks(object linkLabel)
        {
            // The returned collection is live: clearing it or adding to it changes the links shown
            // on the label.
            return ((LinkLabel)linkLabel).Links;
        }

        internal static void ClearLinkLabelLinks(object links)
        {
            ((LinkLabel.LinkCollection)links).Clear();
        }

        /// <summary>
        /// Throws IndexOutOfRangeException unless index is in the range 0 to length minus 1.
        /// </summary>
        internal static char GetCharAt(object text, int index)
        {
            return ((string)text)[index];
        }

        internal static object AddLinkToCollection(object links, int start, int length, object linkData)
        {
            // Start and length are character offsets into the label's Text. For the text "Buy
            // now", start 4 and length 3 make "now" clickable. linkData is kept as it is and can
            // be read back through GetLinkData when the link is clicked. A link that overlaps an
            // existing one throws InvalidOperationException.
            return ((LinkLabel.LinkCollection)links).Add(start, length, linkData);
        }

        internal static object GetCurrentThread()
        {
            return Thread.CurrentThread;
        }

        internal static object GetThreadUICulture(object thread)
        {
            // This is the UI culture, which chooses resource strings. It is not CurrentCulture,
            // which formats numbers and dates.
            return ((Thread)thread).CurrentUICulture;
        }

        internal static object GetCultureName(object culture)
        {
            // Gives a name in the form of "en-US", with a language part and an optional region
            // part.
            return ((System.Globalization.CultureInfo)culture).Name;
        }

        internal static bool StringEndsWith(object text, object value)
        {
            // The comparison uses the current culture and is case-sensitive. "template.txt" ends
            // with ".txt", but not with ".TXT".
            return ((string)text).EndsWith((string)value);
        }

        internal static object GetBuyJustForTemplate()
        {
            // Returns the unformatted template. Any placeholders are left for the caller to fill
            // in.
            return AlnoZa.Resources.CommonData.BuyJustFor_template;
        }

        internal static int IndexOfChar(object text, char value)
        {
            // Returns the position of the first match, or -1 when the character is absent.
            return ((string)text).IndexOf(value);
        }

        internal static object SubstringRange(object text, int start, int length)
        {
            // For "abcdef", start 2 and length 3 give "cde". Any range that runs past the end
            // throws ArgumentOutOfRangeException.
            return ((string)text).Substring(start, length);
        }

        internal static object TrimEndChars(object text, object trimChars)
        {
            // Removes any mix of the given characters from the end only. Trimming "12.00 " with
            // '.', '0' and ' ' gives "12".
            return ((string)text).TrimEnd((char[])trimChars);
        }

        internal static object SubstringFrom(object text, int start)
        {
            // A start equal to the length gives an empty string. A start greater than the length
            // throws.
            return ((string)text).Substring(start);
        }

        internal static Size GetMaximumSize(object control)
        {
            // A zero width or height means there is no limit on that side.
            return ((Control)control).MaximumSize;
        }

        internal static void SelectTabPage(object tabControl, object tabPage)
        {
            ((TabControl)tabControl).SelectTab((TabPage)tabPage);
        }

        internal static object GetSelectedTab(object tabControl)
        {
            // Returns null when the tab control has no pages.
            return ((TabControl)tabControl).SelectedTab;
        }

        internal static bool FocusControl(object control)
        {
            // Returns false when the control cannot take focus, for example when it is hidden or
            // disabled.
            return ((Control)control).Focus();
        }

        internal static bool IsControlKeyPressed(object args)
        {
            // For Ctrl+S, this is true and GetKeyCode returns Keys.S, so the two helpers are
            // checked together to detect shortcuts.
            return ((KeyEventArgs)args).Control;
        }

        internal static Keys GetKeyCode(object args)
        {
            return ((KeyEventArgs)args).KeyCode;
        }

        internal static bool FileExists(object path)
        {
            // Returns false, without throwing, when the path is null, invalid or not accessible.
            return File.Exists((string)path);
        }

        internal static object StartProcess(object startInfo)
        {
            // Process.Start can return null when no new process is started, for example when the
            // shell hands a document to an instance that is already running.
            return Process.Start((ProcessStartInfo)startInfo);
        }

        /// <summary>
        /// Setting this to true stops the pending action, such as closing the form or leaving a
        /// control during validation.
        /// </summary>
        internal static void SetCancelFlag(object args, bool cancel)
        {
            ((CancelEventArgs)args).Cancel = cancel;
        }

        internal static object GetClickedLink(object args)
        {
            return ((LinkLabelLinkClickedEventArgs)args).Link;
        }

        internal static object GetLinkData(object link)
        {
            // Returns the object that was passed as linkData to AddLinkToCollection.
            return ((LinkLabel.Link)link).LinkData;
        }

        internal static object GetProcessesByName(object name)
        {
            // The name is given without the ".exe" extension. An empty array means no process
            // matched.
            return Process.GetProcessesByName((string)name);
        }

        internal static IntPtr GetMainWindowHandle(object process)
        {
            // Returns IntPtr.Zero when the process has no visible main window, or when it has
            // exited.
            return ((Process)process).MainWindowHandle;
        }

        internal static object StartProcessByPath(object path)
        {
            // Opens the path through the shell, so a folder or document opens in its associated
            // application.
            return Process.Start((string)path);
        }

        internal static int CompareStrings(object first, object second, bool ignoreCase)
        {
            // The result is negative, zero or positive. With ignoreCase true, "Video" and "VIDEO"
            // give 0. A null string sorts before any non-null string.
            return string.Compare((string)first, (string)second, ignoreCase);
        }

        internal static object GetDirectoryNotWritableText()
        {
            return AlnoZa.Resources.CommonData.DirectoryNotWritable;
        }

        internal static object GetInformationText()
        {
            return AlnoZa.Resources.CommonData.Information;
        }

        /// <summary>
        /// Blocks until the user closes the box. The box shows an OK button only.
        /// </summary>
        internal static DialogResult ShowMessageBox(object text, object caption)
        {
            return MessageBox.Show((string)text, (string)caption);
        }

        /// <summary>
        /// When the form is shown modally, setting a value other than None closes it. ShowDialog
        /// then returns this value.
        /// </summary>
        internal static void SetFormDialogResult(object form, DialogResult result)
        {
            ((Form)form).DialogResult = result;
        }

        internal static object CreateDirectory(object path)
        {
            // No error is raised when the directory already exists, and any missing parent
            // directories are created. A path that cannot be created throws, for example
            // UnauthorizedAccessException.
            return Directory.CreateDirectory((string)path);
        }

        internal static bool IsControlEnabled(object control)
        {
            // Reports the control's own flag together with its parents', so a disabled container
            // makes this false.
            return ((Control)control).Enabled;
        }

        internal static char GetKeyPressChar(object args)
        {
            // Setting the same property through SetKeyPressChar replaces the character the control
            // receives. ToUpperString applied to the text turns "a" into "A".
            return ((KeyPressEventArgs)args).KeyChar;
        }

        internal static object ToUpperString(object text)
        {
            // Uses the current culture's casing rules, so results depend on the UI language.
            return ((string)text).ToUpper();
        }

        internal static void SetKeyPressChar(object args, char keyChar)
        {
            ((KeyPressEventArgs)args).KeyChar = keyChar;
        }

        internal static object TrimString(object text)
        {
            // Removes leading and trailing white space only, not inner spaces.
            return ((string)text).Trim();
        }

        internal static object GetFolderPath(Environment.SpecialFolder folder)
        {
            // Returns an empty string when the folder does not exist on this system.
            return Environment.GetFolderPath(folder);
        }

        /// <summary>
        /// Only a thread built with a ParameterizedThreadStart accepts a parameter, otherwise this
        /// throws InvalidOperationException. A thread can be started once only.
        /// </summary>
        internal static void StartThread(object thread, object parameter)
        {
            ((Thread)thread).Start(parameter);
        }

        internal static bool IsControlVisible(object control)
        {
            // Returns false while any parent is hidden, even when this control's own Visible was
            // set to true.
            return ((Control)control).Visible;
        }

        internal static bool DirectoryExists(object path)
        {
            // Returns false for a null or inaccessible path, and also when the path names a file.
            return Directory.Exists((string)path);
        }

        internal static void SetSelectedPath(object dialog, object path)
        {
            ((FolderBrowserDialog)dialog).SelectedPath = (string)path;
        }

        internal static DialogResult ShowCommonDialog(object dialog)
        {
            // Modal, and returns OK only when the user confirmed a choice.
            return ((CommonDialog)dialog).ShowDialog();
        }

        internal static object GetSelectedPath(object dialog)
        {
            // Read this only after ShowCommonDialog returns OK, otherwise it holds the path set
            // earlier.
            return ((FolderBrowserDialog)dialog).SelectedPath;
        }

        internal static object GetSelectedIndices(object listView)
        {
            // The collection is live and changes whenever the selection changes.
            return ((ListView)listView).SelectedIndices;
        }

        internal static int GetSelectedIndexCount(object indices)
        {
            return ((ListView.SelectedIndexCollection)indices).Count;
        }

        internal static int GetSelectedIndexAt(object indices, int index)
        {
            // Returns the item index in the list at selection position index. With rows 2 and 5
            // selected, position 1 gives 5.
            return ((ListView.SelectedIndexCollection)indices)[index];
        }

        internal static object GetSelectedIndexEnumerator(object indices)
        {
            // Returned as a non-generic IEnumerator whose Current values are boxed ints.
            return ((ListView.SelectedIndexCollection)indices).GetEnumerator();
        }

        internal static object GetListViewItemAt(object items, int index)
        {
            return ((ListView.ListViewItemCollection)items)[index];
        }

        /// <summary>
        /// Replaces the item at that index. Any selection or check state on the old item is dropped
        /// with it.
        /// </summary>
        internal static void SetListViewItemAt(object items, int index, object item)
        {
            ((ListView.ListViewItemCollection)items)[index] = (ListViewItem)item;
        }

        internal static void SetItemSelected(object item, bool selected)
        {
            ((ListViewItem)item).Selected = selected;
        }

        /// <summary>
        /// Focus is the keyboard caret within the list. It is separate from selection, so both are
        /// usually set together.
        /// </summary>
        internal static void SetItemFocused(object item, bool focused)
        {
            ((ListViewItem)item).Focused = focused;
        }

        /// <summary>
        /// Scrolls only when the item is outside the visible area.
        /// </summary>
        internal static void EnsureItemVisible(object item)
        {
            ((ListViewItem)item).EnsureVisible();
        }

        internal static int GetListViewItemCount(object items)
        {
            return ((ListView.ListViewItemCollection)items).Count;
        }

        internal static object GetPreferVideoFormatText()
        {
            return AlnoZa.YouTubeResources.Strings.PreferVideoFormat;
        }

        /// <summary>
        /// Raised after the check box has toggled, so the item's Checked property already holds the
        /// new state.
        /// </summary>
        internal static object GetCheckedItem(object args)
        {
            return ((ItemCheckedEventArgs)args).Item;
        }

        /// <summary>
        /// This must be true for a path that names a document or URL, so that the shell resolves
        /// its handler.
        /// </summary>
        internal static void SetUseShellExecute(object startInfo, bool useShellExecute)
        {
            ((ProcessStartInfo)startInfo).UseShellExecute = useShellExecute;
        }

        /// <summary>
        /// Layout stays suspended until ResumeLayout is called on the same control.
        /// </summary>
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        /// <summary>
        /// The component defers its validation until EndInit is called.
        /// </summary>
        internal static void BeginInitialize(object component)
        {
            ((ISupportInitialize)component).BeginInit();
        }

        internal static void SuspendControlLayoutOfControl(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static object GetToolStripItems(object toolStrip)
        {
            return ((ToolStrip)toolStrip).Items;
        }

        internal static void AddToolStripItems(object items, object newItems)
        {
            ((ToolStripItemCollection)items).AddRange((ToolStripItem[])newItems);
        }

        internal static void SetControlName2(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        /// <summary>
        /// Sets properties stored under keys such as "objectName.Text", picking the resources for
        /// the current UI culture.
        /// </summary>
        internal static void ApplyResources2(object resources, object value, object objectName)
        {
            ((ComponentResourceManager)resources).ApplyResources(value, (string)objectName);
        }

        internal static void SetToolStripItemName(object item, object name)
        {
            ((ToolStripItem)item).Name = (string)name;
        }

        /// <summary>
        /// Adding the same handler twice makes it run twice for each click.
        /// </summary>
        internal static void AddToolStripItemClick(object item, object handler)
        {
            ((ToolStripItem)item).Click += (EventHandler)handler;
        }

        internal static void SetUseVisualStyleBackColor(object button, bool value)
        {
            ((ButtonBase)button).UseVisualStyleBackColor = value;
        }

        internal static void AddControlClick(object control, object handler)
        {
            ((Control)control).Click += (EventHandler)handler;
        }

        /// <summary>
        /// A click on this button sets the form's DialogResult, which closes the form when it is
        /// shown modally.
        /// </summary>
        internal static void SetButtonDialogResult(object button, DialogResult result)
        {
            ((Button)button).DialogResult = result;
        }

        internal static Color CreateColorFromArgb(int red, int green, int blue)
        {
            // Alpha is fixed at 255. Any component outside the range 0 to 255 throws
            // ArgumentException.
            return Color.FromArgb(red, green, blue);
        }

        internal static void SetActiveLinkColor(object linkLabel, Color color)
        {
            ((LinkLabel)linkLabel).ActiveLinkColor = color;
        }

        internal static void SetLinkColor(object linkLabel, Color color)
        {
            ((LinkLabel)linkLabel).LinkColor = color;
        }

        internal static void SetLabelTabStop(object label, bool tabStop)
        {
            ((Label)label).TabStop = tabStop;
        }

        internal static void AddLinkClickedHandler(object linkLabel, object handler)
        {
            ((LinkLabel)linkLabel).LinkClicked += (LinkLabelLinkClickedEventHandler)handler;
        }

        internal static Color GetTransparentColor()
        {
            return Color.Transparent;
        }

        internal static void SetForeColor(object control, Color color)
        {
            ((Control)control).ForeColor = color;
        }

        internal static Color GetWhiteColor()
        {
            return Color.White;
        }

        internal static object GetControls(object control)
        {
            return ((Control)control).Controls;
        }

        /// <summary>
        /// Adding a control that already belongs to another parent moves it to this collection.
        /// </summary>
        internal static void AddControlToCollection(object controls, object control)
        {
            ((Control.ControlCollection)controls).Add((Control)control);
        }

        internal static void SetTabPageUseVisualStyleBackColor(object tabPage, bool value)
        {
            ((TabPage)tabPage).UseVisualStyleBackColor = value;
        }

        /// <summary>
        /// When the current Value is below the new minimum, Value is raised to match it.
        /// </summary>
        internal static void SetNumericMinimum(object numericUpDown, decimal minimum)
        {
            ((NumericUpDown)numericUpDown).Minimum = minimum;
        }

        /// <summary>
        /// With DropDownList, the user can only pick from the list and cannot type.
        /// </summary>
        internal static void SetDropDownStyle(object comboBox, ComboBoxStyle style)
        {
            ((ComboBox)comboBox).DropDownStyle = style;
        }

        internal static void SetFormattingEnabled(object listControl, bool value)
        {
            ((ListControl)listControl).FormattingEnabled = value;
        }

        internal static void AddSelectedIndexChangedHandler(object comboBox, object handler)
        {
            ((ComboBox)comboBox).SelectedIndexChanged += (EventHandler)handler;
        }

        internal static void SetUseCompatibleTextRendering(object linkLabel, bool value)
        {
            ((LinkLabel)linkLabel).UseCompatibleTextRendering = value;
        }

        internal static Color GetLightGrayColor()
        {
            return Color.LightGray;
        }

        /// <summary>
        /// When this changes Checked, CheckedChanged is raised as well, so handlers added with
        /// AddCheckedChangedHandler run.
        /// </summary>
        internal static void SetCheckState(object checkBox, CheckState state)
        {
            ((CheckBox)checkBox).CheckState = state;
        }

        internal static void AddCheckedChangedHandler(object checkBox, object handler)
        {
            ((CheckBox)checkBox).CheckedChanged += (EventHandler)handler;
        }

        internal static void SetCheckBoxes(object listView, bool value)
        {
            ((ListView)listView).CheckBoxes = value;
        }

        internal static object GetColumns(object listView)
        {
            return ((ListView)listView).Columns;
        }

        /// <summary>
        /// Columns are added in array order, and that order is the order they are shown on screen.
        /// </summary>
        internal static void AddColumnHeaders(object columns, object headers)
        {
            ((ListView.ColumnHeaderCollection)columns).AddRange((ColumnHeader[])headers);
        }

        internal static void SetHeaderStyle(object listView, ColumnHeaderStyle style)
        {
            ((ListView)listView).HeaderStyle = style;
        }

        internal static object GetResourceObject(object resources, object name)
        {
            // Returns null when no resource has that name.
            return ((ResourceManager)resources).GetObject((string)name);
        }

        internal static void AddListViewItems(object items, object newItems)
        {
            ((ListView.ListViewItemCollection)items).AddRange((ListViewItem[])newItems);
        }

        internal static void SetScrollable(object listView, bool value)
        {
            ((ListView)listView).Scrollable = value;
        }

        internal static void SetUseCompatibleStateImageBehavior(object listView, bool value)
        {
            ((ListView)listView).UseCompatibleStateImageBehavior = value;
        }

        /// <summary>
        /// Column headers only appear in the Details view.
        /// </summary>
        internal static void SetView(object listView, View view)
        {
            ((ListView)listView).View = view;
        }

        internal static Color GetControlTextColor()
        {
            return SystemColors.ControlText;
        }

        internal static void AddTextChangedHandler(object control, object handler)
        {
            ((Control)control).TextChanged += (EventHandler)handler;
        }

        internal static void SetContextMenuStrip(object control, object menu)
        {
            ((Control)control).ContextMenuStrip = (ContextMenuStrip)menu;
        }

        internal static object GetHandCursor()
        {
            // A shared system cursor. Setting it on a control, as SetCursor does, does not
            // transfer ownership.
            return Cursors.Hand;
        }

        internal static void SetCursor(object control, object cursor)
        {
            ((Control)control).Cursor = (Cursor)cursor;
        }
    }
}
