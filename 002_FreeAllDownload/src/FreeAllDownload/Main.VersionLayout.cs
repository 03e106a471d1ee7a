/*
 * Holds layout helpers for the Main form and a small major/minor version comparer. A block of
 * static wrappers casts object arguments to WinForms types to set properties, attach event
 * handlers, finish layout and fetch entries of Strings. AppVersion parses a dotted version into
 * two integers when it is constructed, and TryParseVersion and IsNewerThan compare other versions
 * against them. DpiLayoutAdjuster is built with its owning Main. Init records the content panel's
 * font and some control positions, and Adjust then shrinks that font above 96 DPI and re-centres
 * four controls in the panel.
 */
using System;
using System.Windows.Forms;
using System.Media;
using AlnoZa.AppFx;
using System.Drawing;
using AlnoZa.AppFxApi;
using AlnoZa.Presets;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using AlnoZa.YouTubeResources;
namespace FreeAllDownload
{
    public partial class Main: DvsMain
    {
        /// <summary>
        /// Each wrapper takes its target as object and casts it to the WinForms type that owns the
        /// member. Passing the wrong kind of object throws InvalidCastException at the call. Each
        /// handler argument must also be exactly the delegate type the event expects, or the cast
        /// fails.
        /// </summary>
        static void BindDropDownOpened(object target, object handler){ ((ToolStripDropDownItem)target).DropDownOpened += (EventHandler)handler; }
        static void SetCheckOnClick(object target, bool value){ ((ToolStripMenuItem)target).CheckOnClick = value; }
        static void BindCheckedChanged(object target, object handler){ ((ToolStripMenuItem)target).CheckedChanged += (EventHandler)handler; }
        static void SetForeColor(object target, Color value){ ((ToolStripItem)target).ForeColor = value; }
        static void SetDropDownStyle(object target, ComboBoxStyle value){ ((ComboBox)target).DropDownStyle = value; }
        static void SetFormattingEnabled(object target, bool value){ ((ListControl)target).FormattingEnabled = value; }
        static void BindDrawItem(object target, object handler){ ((ComboBox)target).DrawItem += (DrawItemEventHandler)handler; }
        static void BindMeasureItem(object target, object handler){ ((ComboBox)target).MeasureItem += (MeasureItemEventHandler)handler; }
        static void BindSelectedIndexChanged(object target, object handler){ ((ComboBox)target).SelectedIndexChanged += (EventHandler)handler; }
        /// <summary>
        /// Returns the system's window colour as it is when called, so a theme change is picked up
        /// on the next call.
        /// </summary>
        static Color GetWindowColor(){ return SystemColors.Window; }
        static void SetControlContextMenuStrip(object target, object menu){ ((Control)target).ContextMenuStrip = (ContextMenuStrip)menu; }
        static void SetControlTabStop(object target, bool value){ ((Control)target).TabStop = value; }
        static void BindMouseMove(object target, object handler){ ((Control)target).MouseMove += (MouseEventHandler)handler; }
        static void SetNotifyIconContextMenuStrip(object target, object menu){ ((NotifyIcon)target).ContextMenuStrip = (ContextMenuStrip)menu; }
        static void BindNotifyIconMouseClick(object target, object handler){ ((NotifyIcon)target).MouseClick += (MouseEventHandler)handler; }
        static void SetPictureBoxTabStop(object target, bool value){ ((PictureBox)target).TabStop = value; }
        static void SetAutoScaleMode(object target, AutoScaleMode value){ ((ContainerControl)target).AutoScaleMode = value; }
        /// <summary>
        /// Returns the control's live collection, not a copy, so adding to the result changes the
        /// control.
        /// </summary>
        static object GetControls(object target){ return ((Control)target).Controls; }
        static void SetControlName(object target, object name){ ((Control)target).Name = (string)name; }
        static void BindFormActivated(object target, object handler){ ((Form)target).Activated += (EventHandler)handler; }
        static void BindFormLoad(object target, object handler){ ((Form)target).Load += (EventHandler)handler; }
        static void BindFormShown(object target, object handler){ ((Form)target).Shown += (EventHandler)handler; }
        static void BindLocationChanged(object target, object handler){ ((Control)target).LocationChanged += (EventHandler)handler; }
        static void BindHelpRequested(object target, object handler){ ((Control)target).HelpRequested += (HelpEventHandler)handler; }
        static void BindResize(object target, object handler){ ((Control)target).Resize += (EventHandler)handler; }
        static void ResumeControlLayout(object target, bool performLayout){ ((Control)target).ResumeLayout(performLayout); }
        static void PerformControlLayout(object target){ ((Control)target).PerformLayout(); }
        /// <summary>
        /// The target must implement ISupportInitialize, or the cast throws.
        /// </summary>
        static void EndInitialization(object target){ ((System.ComponentModel.ISupportInitialize)target).EndInit(); }
        static void ResumeFormLayout(object target, bool performLayout){ ((Control)target).ResumeLayout(performLayout); }
        static void PerformFormLayout(object target){ ((Control)target).PerformLayout(); }
        /// <summary>
        /// The text getters box Strings entries as object, and callers cast them back to string.
        /// </summary>
        static object GetInternetConnectionErrorText(){ return Strings.InternetConnectionError; }
        static object GetNetworkConnectionRefusedText(){ return Strings.NetworkConnectionRefused; }
        static void SetControlTabIndex(object target, int value){ ((Control)target).TabIndex = value; }
        static object GetDescriptionText(){ return Strings.Description; }
        static object GetResolutionText(){ return Strings.Resolution; }
        static object GetTryYTDownloaderLiteText(){ return Strings.TryYTDownloaderLite; }
        /// <summary>
        /// LinkArea and AddLink take character positions in the label's current text, so they must
        /// match the text that is set on it.
        /// </summary>
        static void SetLinkArea(object target, LinkArea value){ ((LinkLabel)target).LinkArea = value; }
        static object GetToDownloadSingleLinkText(){ return Strings.ToDownloadSingleLink; }
        static void SetUseCompatibleTextRendering(object target, bool value){ ((LinkLabel)target).UseCompatibleTextRendering = value; }
        static object GetMakeSureYouCanText(){ return Strings.MakeSureYouCanSuccessfully; }
        static object GetAccessVideoWithBrowserText(){ return Strings.AccessVideoWithBrowser; }
        static object GetLinks(object target){ return ((LinkLabel)target).Links; }
        static object AddLink(object links, int start, int length, object linkData){ return ((LinkLabel.LinkCollection)links).Add(start, length, linkData); }
        static object GetTemporarilyDisableSoftwareText(){ return Strings.TemporarilyDisableSoftware; }
        static object GetIfNetworkBehindProxyText(){ return Strings.IfNetworkBehindProxy; }
        static object GetConfigureOurSoftwareText(){ return Strings.ConfigureOurSoftware; }
        static object GetToUseProxyText(){ return Strings.ToUseProxy; }
        static object GetContactSupportTeamText(){ return Strings.ContactSupportTeam; }
        static object GetDescribeProblemText(){ return Strings.DescribeProblem; }
        static object GetContactInternetProviderText(){ return Strings.ContactInternetProvider; }

        internal partial class AppVersion
        {
            /// <summary>
            /// Both numbers stay 0 when the constructor returns early, so a version that could not
            /// be parsed compares as 0.0.
            /// </summary>
            int major;
            int minor;

            /// <summary>
            /// Splits the text at its last dot. The part before the dot, after some table text is
            /// stripped from it, becomes major, and the part after the dot becomes minor.
            /// </summary>
            public AppVersion(string versionText)
            {
                RunPreparation();
                RegisterInstance(this);
                // With no dot at all, both numbers remain 0.
                int dotIndex = LastIndexOfChar(versionText, '.');
                if (dotIndex == -1)
                {
                    return;
                }
                // If nothing is left before the dot once the table text is removed, parsing stops
                // and minor is never read.
                string part = (string)ReplaceText(SubstringRange(versionText, 0, dotIndex), DebugMessages.StringTable.GetString(44026), "");
                if (IsNullOrEmptyText(part))
                {
                    return;
                }
                // A prefix that is not a plain integer leaves major at 0, but minor is still
                // parsed.
                if (!int.TryParse(part, out major))
                {
                    major = 0;
                }
                // Minor is taken from everything after the last dot. For "1.2.3" that gives minor
                // 3, while "1.2" fails TryParse and leaves major 0.
                part = (string)SubstringFrom(versionText, dotIndex + 1);
                if (!int.TryParse(part, out minor))
                {
                    minor = 0;
                }
            }

            /// <summary>
            /// The result tells whether the version in the text is newer than this instance, not
            /// whether parsing succeeded. False covers both rejected text and a version that is not
            /// newer.
            /// </summary>
            public bool TryParseVersion(string versionText)
            {
                // The split happens at the first occurrence of a table-defined separator, and text
                // that lacks it is rejected.
                int separatorIndex = IndexOfText(versionText, DebugMessages.StringTable.GetString(44032));
                if (separatorIndex == -1)
                {
                    return false;
                }
                // If text from another table entry appears anywhere after the separator's first
                // position, the input is also rejected.
                if (IndexOfTextFrom(versionText, DebugMessages.StringTable.GetString(44038), separatorIndex + 1) != -1)
                {
                    return false;
                }
                // Rejects text whose separator starts at its last character, which would leave
                // nothing to read as minor.
                if (separatorIndex == GetTextLength(versionText) - 1)
                {
                    return false;
                }
                // Both halves go through int.Parse, so empty or non-numeric text, for example a
                // separator at index 0, throws FormatException instead of returning false.
                string majorText = (string)SubstringRange(versionText, 0, separatorIndex);
                string minorText = (string)SubstringFrom(versionText, separatorIndex + 1);
                return IsNewerThan(ParseInt(majorText), ParseInt(minorText));
            }

            /// <summary>
            /// Compares major first and uses minor only when the majors are equal. With this at
            /// 2.5, (2,6) and (3,0) are newer, while (2,5) and (1,9) are not.
            /// </summary>
            public bool IsNewerThan(int otherMajor, int otherMinor)
            {
                return otherMajor > major || otherMajor == major && otherMinor > minor;
            }

            /// <summary>
            /// Runs on every construction, before the version text is read.
            /// </summary>
            static void RunPreparation()
            {
                ResourceHost.AppBootstrap.Initialize();
            }

            static int LastIndexOfChar(object text, char value)
            {
                return ((string)text).LastIndexOf(value);
            }

            static object SubstringRange(object text, int startIndex, int length)
            {
                return ((string)text).Substring(startIndex, length);
            }

            static object ReplaceText(object text, object oldValue, object newValue)
            {
                return ((string)text).Replace((string)oldValue, (string)newValue);
            }

            static bool IsNullOrEmptyText(object text)
            {
                return string.IsNullOrEmpty((string)text);
            }

            static object SubstringFrom(object text, int startIndex)
            {
                return ((string)text).Substring(startIndex);
            }

            static int IndexOfText(object text, object value)
            {
                return ((string)text).IndexOf((string)value);
            }

            static int IndexOfTextFrom(object text, object value, int startIndex)
            {
                return ((string)text).IndexOf((string)value, startIndex);
            }

            static int GetTextLength(object text)
            {
                return ((string)text).Length;
            }

            static int ParseInt(object text)
            {
                return int.Parse((string)text);
            }
        }

        private partial class DpiLayoutAdjuster : LayoutAdjusterBase
        {
            /// <summary>
            /// Stored as object and cast at each use: to Main for its controls and to
            /// LocalizableForm for dpiX.
            /// </summary>
            object owner;
            /// <summary>
            /// This is the baseline the DPI step scales from. Scaling from it instead of the
            /// current font means repeated Adjust calls do not shrink the font again and again.
            /// </summary>
            object originalFont;
            Point upperOriginLocation;
            Point lowerOriginLocation;

            /// <summary>
            /// Must run before Adjust. AdjustOnDpiChange reads originalFont and upperOriginLocation
            /// captured here, and a missing font would fail when its family is read.
            /// </summary>
            public override void Init(Form form = null)
            {
                base.Init(form);
                originalFont = GetControlFont(((Main)owner).contentPanel2);
                upperOriginLocation = GetControlLocation(((Main)owner).presetComboBox);
                lowerOriginLocation = GetControlLocation(((Main)owner).pasteButton);
            }

            /// <summary>
            /// The DPI step runs first, so the centring works from control widths left after any
            /// font change.
            /// </summary>
            public override void Adjust(bool cultureChanged, bool dpiChanged)
            {
                AdjustOnDpiChange();
                AdjustOnCultureChange(cultureChanged);
            }

            /// <summary>
            /// Places four controls horizontally in the middle of contentPanel2 from their current
            /// widths, whatever the argument says.
            /// </summary>
            public override void AdjustOnCultureChange(bool cultureChanged)
            {
                // The left edge is (panel width − control width) / 2 with integer division. A
                // 401-pixel panel and a 150-pixel label give 251 / 2 = 125.
                SetControlLeft(((Main)owner).infoLinkLabel,
                    (GetControlWidth(((Main)owner).contentPanel2) - GetControlWidth(((Main)owner).infoLinkLabel)) / 2);
                SetControlLeft(((Main)owner).accountLinkLabel,
                    (GetControlWidth(((Main)owner).contentPanel2) - GetControlWidth(((Main)owner).accountLinkLabel)) / 2);
                SetControlLeft(((Main)owner).siteLabel,
                    (GetControlWidth(((Main)owner).contentPanel2) - GetControlWidth(((Main)owner).siteLabel)) / 2);
                SetControlLeft(((Main)owner).donateButton,
                    (GetControlWidth(((Main)owner).contentPanel2) - GetControlWidth(((Main)owner).donateButton)) / 2);
            }

            /// <summary>
            /// Both changes are computed from the values captured in Init, so calling this again
            /// gives the same result instead of drifting.
            /// </summary>
            public override void AdjustOnDpiChange()
            {
                // 96 DPI is the 100% scaling baseline, so only scaled displays enter this branch.
                if (((LocalizableForm)owner).dpiX > 96.0f)
                {
                    // Keeps the original family and style at 90% of the original size, so a
                    // 10-point font becomes 9 points.
                    SetControlFont(((Main)owner).contentPanel2,
                        new Font((FontFamily)GetFontFamily(originalFont), 0.9f * GetFontSize(originalFont), GetFontStyle(originalFont)));
                    // Moves the combo box one pixel above its recorded position, not its current
                    // one.
                    SetControlLocation(((Main)owner).presetComboBox, new Point(upperOriginLocation.X, upperOriginLocation.Y - 1));
                }
                // Assigns the panel's current text back to it; this runs at every DPI, not only
                // above 96.
                SetControlText(((Main)owner).contentPanel2, GetControlText(((Main)owner).contentPanel2));
            }
        }

        internal partial class AppVersion
        {
            /// <summary>The obfuscator's hook on construction, as in PlaylistStore; nothing to do.</summary>
            static void RegisterInstance(object instance)
            {
            }
        }

        private partial class DpiLayoutAdjuster
        {
            /// <summary>Layout values read through Get(0) and Get(1): the designed height and width.</summary>
            readonly object[] designedSize;

            /// <summary>
            /// Records the owner and its height and width as they are at construction, in the order
            /// the existing index comments describe.
            /// </summary>
            public DpiLayoutAdjuster(Main owner)
            {
                this.owner = owner;
                designedSize = new object[] { owner.Height, owner.Width };
            }
            /// <summary>The form height first seen, by key (Get(2)).</summary>
            readonly System.Collections.Generic.Dictionary<string, int> initialHeights = new System.Collections.Generic.Dictionary<string, int>();

            /// <summary>
            /// These helpers cast their object arguments the same way as the wrappers in Main, so a
            /// wrong type throws InvalidCastException.
            /// </summary>
            static object GetControlFont(object control) { return ((Control)control).Font; }
            static void SetControlFont(object control, Font font) { ((Control)control).Font = font; }
            static int GetControlWidth(object control) { return ((Control)control).Width; }
            static void SetControlLocation(object control, Point location) { ((Control)control).Location = location; }
            static object GetControlText(object control) { return ((Control)control).Text; }
            static void SetControlText(object control, object text) { ((Control)control).Text = (string)text; }
            static object GetFontFamily(object font) { return ((Font)font).FontFamily; }
            static float GetFontSize(object font) { return ((Font)font).Size; }
            static FontStyle GetFontStyle(object font) { return ((Font)font).Style; }
        }
    }
}
