/*
 * Stores a download list, a history of completed downloads and a list of popular entries as XML
 * files in one folder under the application data folder, and reads them back. LoadList reads the
 * list file: URLs of Ready items go to pendingUrls and Completed items go to LoadedItems. It then
 * writes those items to the history file through SaveList(true) and empties LoadedItems;
 * LoadHistory later reads that file back into LoadedItems. SaveList(false) writes LoadedItems,
 * CompletedItems and part of the live items collection to the list file, and LoadPopular and
 * SavePopular read and write PopularItems. Every loader drives the single shared reader field
 * through the Read* helpers node by node, and LoadList, LoadHistory and SaveList take syncRoot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using AlnoZa.AppFx;
using AlnoZa.Controls.Dl2View;
using AlnoZa.Utils;

namespace FreeYouTubeToMP3Converter
{
    internal class DownloadListStorage
    {
        /// <summary>
        /// The element and attribute names below are used by the readers and the writers alike, so
        /// changing one changes the file format in both directions; the static constructor assigns
        /// all of them.
        /// </summary>
        public static readonly string ListElement;
        public static readonly string VersionAttribute;
        public static readonly string PopularElement;
        public static readonly string VideoElement;
        public static readonly string PlaylistElement;
        /// <summary>
        /// ItemElement1 to ItemElement5 are only recognised on reading, through IsItemElement; the
        /// writers in this class emit VideoElement, PlaylistElement, PopularElement and ListElement
        /// only.
        /// </summary>
        public static readonly string ItemElement1;
        public static readonly string ItemElement2;
        public static readonly string ItemElement3;
        public static readonly string ItemElement4;
        public static readonly string ItemElement5;
        public static readonly string ReservedAttribute;
        public static readonly string VideoCountAttribute;
        public static readonly string CheckedCountAttribute;
        public static readonly string EstimatedSizeAttribute;
        public static readonly string DefaultFormatAttribute;
        public static readonly string KindAttribute;
        public static readonly string StateAttribute;
        public static readonly string StatusAttribute;
        public static readonly string UrlAttribute;
        public static readonly string TitleAttribute;
        public static readonly string DurationAttribute;
        public static readonly string FormatAttribute;
        public static readonly string ImageAttribute;
        public static readonly string OutputFileAttribute;
        public static readonly string CheckedAttribute;
        public static readonly string LastErrorAttribute;
        public static readonly string ErrorMessageAttribute;
        public static readonly string DownloadDateAttribute;
        public static readonly string CultureAttribute;
        public static readonly string GroupIdAttribute;
        public static readonly string ImageResourceAttribute;
        public static readonly string CategoryAttribute;

        /// <summary>
        /// Filled by callers. SaveList(false) writes its Completed entries and uses it to skip the
        /// same items when it walks the items collection, and HasHistory and HasCompletedHistory
        /// inspect it.
        /// </summary>
        public List<DliItem> CompletedItems = new List<DliItem>();
        /// <summary>
        /// Holds only the Completed items that ReadItem accepts. LoadList empties it again after
        /// copying them to the history file, while LoadHistory leaves it filled.
        /// </summary>
        public List<DliItem> LoadedItems = new List<DliItem>();
        /// <summary>
        /// Filled by LoadPopular and written by SavePopular; a failed load leaves it empty.
        /// </summary>
        public List<MediaFormatHelper.PopularListItem> PopularItems = new List<MediaFormatHelper.PopularListItem>();
        /// <summary>
        /// Backing flag for HasHistory and HasCompletedHistory. ReadItem sets it when it meets a
        /// Completed entry, and Clear and EmptyFolder reset it.
        /// </summary>
        private bool hasHistory;

        /// <summary>
        /// Shared by all instances and created lazily by the first instance constructor, so static
        /// members that log rely on an instance having been built.
        /// </summary>
        private static ILogWriter log;
        private static readonly string FolderName;
        private static readonly string PopularFileName;
        private static readonly string FileVersion;
        /// <summary>
        /// These four paths are fixed in the constructor from appDataFolder and FolderName and
        /// never change afterwards.
        /// </summary>
        private string folderPath;
        private string listFilePath;
        private string popularFilePath;
        private string historyFilePath;
        /// <summary>
        /// A single reader shared by LoadList, LoadHistory and LoadPopular; the Read*, Skip* and
        /// Parse* helpers read from whatever this currently points to, so only one load can be in
        /// progress at a time.
        /// </summary>
        private XmlTextReader reader;
        /// <summary>
        /// Created only in LoadList, so GetPendingUrls, GetPendingUrlsText and the Ready branch of
        /// ReadItem need LoadList to have run first.
        /// </summary>
        private List<string> pendingUrls;
        /// <summary>
        /// The caller's live collection. It is only read, by SaveList(false), which walks it
        /// backwards from just before CurrentItem.
        /// </summary>
        private DliItemCollection items;
        /// <summary>
        /// The same pattern is used to write the download date in WriteItem and to parse it in
        /// ParseDate, so both sides stay compatible.
        /// </summary>
        private static string dateFormat;
        /// <summary>
        /// Guards the list and history files; because C# lock is reentrant, LoadList can call
        /// SaveList(true) while it still holds this lock.
        /// </summary>
        private object syncRoot = new object();
        /// <summary>
        /// Marks where SaveList(false) stops taking entries from the items collection; only entries
        /// before it are written.
        /// </summary>
        private DliItem currentItem;

        public DliItem CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; }
        }

        public bool HasHistory
        {
            // True when the flag is set or CompletedItems has any entry, whatever the states of
            // those entries.
            get { return hasHistory || CompletedItems != null && CompletedItems.Count > 0; }
            set { hasHistory = value; }
        }

        public bool HasCompletedHistory
        {
            get
            {
                // With no completed items the answer falls back to the flag; otherwise a single
                // item in Completed state is enough to return true.
                if (CompletedItems == null || CompletedItems.Count <= 0)
                {
                    return hasHistory;
                }
                foreach (DliItem item in CompletedItems)
                {
                    if (item.State == DliItem.ItemState.Completed)
                    {
                        return true;
                    }
                }
                return hasHistory;
            }
            // Writes the same flag as HasHistory, so setting either property affects both.
            set { hasHistory = value; }
        }

        /// <summary>
        /// Builds the three file paths under appDataFolder and, for each of the list and popular
        /// files that is missing, tries to move an older data folder into place. Failures are only
        /// logged, so construction does not throw for file system errors.
        /// </summary>
        public DownloadListStorage(DliItemCollection items, string appDataFolder)
        {
            V7AhnDsNOONOhnx8Bl.N270NKSvs6GseJdyPT.fRtVD3rzT6O7O();
            // The logger is shared by all instances and created only once, by the first instance.
            if (log == null)
            {
                log = Logger.GetLogger(typeof(DownloadListStorage).Name);
            }
            this.items = items;
            // All three files live in one folder whose name is FolderName; the list and history
            // files share that base name and differ only in their suffixes.
            folderPath = Path.Combine(appDataFolder, FolderName);
            listFilePath = Path.Combine(folderPath, FolderName + knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69440));
            popularFilePath = Path.Combine(folderPath, PopularFileName + knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69452));
            historyFilePath = Path.Combine(folderPath, FolderName + knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69464));

            // Migration runs only when the current list file is missing; an existing list file
            // means no migration.
            if (!File.Exists(listFilePath))
            {
                try
                {
                    // The old location is built from a second AppData root plus the application's
                    // own folder name, so both layouts keep the same last segment.
                    string oldRoot = FileUtils.GetDvsPath(FileUtils.DvsFolderType.AppData, knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69484)) + knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69500);
                    // When appDataFolder ends with the looked-up text, TrimEnd removes every
                    // trailing character from that set before Path.GetFileName takes the last
                    // segment as appName.
                    string appFolder = appDataFolder.EndsWith(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69506))
                        ? appDataFolder.TrimEnd(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69512).ToCharArray())
                        : appDataFolder;
                    string appName = Path.GetFileName(appFolder);
                    string oldFolder = Path.Combine(Path.Combine(oldRoot, appName), FolderName);
                    string oldFile = Path.Combine(oldFolder, FolderName + knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69518));
                    // The whole old folder is moved, not just the one file, so the history file,
                    // the popular file and saved thumbnails move with it.
                    if (File.Exists(oldFile))
                    {
                        // Directory.Move throws an IOException when folderPath already exists, so
                        // migration only takes effect when the new folder is absent; the catch
                        // below just logs that case.
                        Directory.Move(oldFolder, folderPath);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69530) + ex.Message);
                }
            }

            // Same migration, keyed on the popular file. If the first block already moved the old
            // folder, the old popular file no longer exists and nothing happens here.
            if (!File.Exists(popularFilePath))
            {
                try
                {
                    string oldRoot = FileUtils.GetDvsPath(FileUtils.DvsFolderType.AppData, knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69606)) + knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69622);
                    string appFolder = appDataFolder.EndsWith(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69628))
                        ? appDataFolder.TrimEnd(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69634).ToCharArray())
                        : appDataFolder;
                    string appName = Path.GetFileName(appFolder);
                    string oldFolder = Path.Combine(Path.Combine(oldRoot, appName), FolderName);
                    string oldFile = Path.Combine(oldFolder, PopularFileName + knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69640));
                    if (File.Exists(oldFile))
                    {
                        Directory.Move(oldFolder, folderPath);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69652) + ex.Message);
                }
            }
        }

        public string PopularFilePath
        {
            get { return popularFilePath; }
        }

        /// <summary>
        /// Gives callers a read-only view of the URLs that LoadList found in Ready state, in file
        /// order.
        /// </summary>
        public IList<string> GetPendingUrls()
        {
            return pendingUrls.AsReadOnly();
        }

        /// <summary>
        /// Joins the pending URLs with the looked-up separator placed between entries; with no URLs
        /// the result is null. For example, "a" and "b" become "a", then the separator, then "b".
        /// </summary>
        public string GetPendingUrlsText()
        {
            string text = null;
            foreach (string url in pendingUrls)
            {
                // The separator is added only once text is non-empty, so an empty first URL
                // produces no leading separator.
                if (!string.IsNullOrEmpty(text))
                {
                    text = text + knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69728);
                }
                text = text + url;
            }
            return text;
        }

        /// <summary>
        /// Resets only the in-memory state; no file on disk is touched.
        /// </summary>
        public void Clear()
        {
            CompletedItems.Clear();
            LoadedItems.Clear();
            CurrentItem = null;
            hasHistory = false;
        }

        /// <summary>
        /// Empties the whole storage folder, including the list, history and popular files and any
        /// thumbnails saved there, and resets the history flag.
        /// </summary>
        public void EmptyFolder()
        {
            if (log.IsInfoEnabled)
            {
                log.Info(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69734));
            }
            FileUtils.EmptyDirectory(folderPath, null);
            hasHistory = false;
        }

        /// <summary>
        /// Reads the history file into LoadedItems. Unlike LoadList, it does not clear LoadedItems
        /// first or create pendingUrls, and it does not write anything back. A missing file is
        /// simply a no-op.
        /// </summary>
        public void LoadHistory()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69776));
            }
            if (!File.Exists(historyFilePath))
            {
                return;
            }
            // Holds syncRoot so a SaveList that rewrites the history file cannot run during the
            // read.
            lock (syncRoot)
            {
                try
                {
                    // XmlResolver is set to null so the reader does not fetch external resources
                    // such as DTDs referenced by the file.
                    reader = new XmlTextReader(historyFilePath) { XmlResolver = null };
                }
                catch (Exception ex)
                {
                    if (log.IsWarningEnabled)
                    {
                        log.Warning(string.Format(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69828), ex.Message));
                    }
                }
                try
                {
                    try
                    {
                        // The file must start with an XML declaration followed by the ListElement
                        // root, and then ReadItems consumes everything up to the end of the
                        // document.
                        ReadDeclaration();
                        ReadRootElement(ListElement);
                        ReadItems();
                    }
                    catch (XmlException ex)
                    {
                        if (log.IsWarningEnabled)
                        {
                            log.Warning(string.Format(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(69986), ex.Message));
                        }
                        // A parse error discards everything read so far, so LoadedItems never
                        // holds a partial history.
                        LoadedItems.Clear();
                    }
                    catch (Exception ex)
                    {
                        if (log.IsWarningEnabled)
                        {
                            log.Warning(string.Format(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(70144), ex.Message));
                        }
                        LoadedItems.Clear();
                    }
                }
                finally
                {
                    // Closing in finally releases the file handle even when parsing failed.
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Reads popular entries into PopularItems. It does not take syncRoot, but it reuses the
        /// shared reader field. A missing file leaves PopularItems unchanged.
        /// </summary>
        public void LoadPopular()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(70266));
            }
            if (!File.Exists(popularFilePath))
            {
                return;
            }
            try
            {
                // The reader is opened without an XML resolver, as in the other loaders.
                reader = new XmlTextReader(popularFilePath) { XmlResolver = null };
            }
            catch (Exception ex)
            {
                if (log.IsWarningEnabled)
                {
                    log.Warning(string.Format(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(70318), ex.Message));
                }
            }
            try
            {
                try
                {
                    // PopularItems is emptied before parsing, and a failed load empties it again.
                    PopularItems.Clear();
                    ReadDeclaration();
                    ReadRootElement(PopularElement);
                    // After the root, every element must be named PopularElement; the root and its
                    // child entries use the same name, the layout SavePopular writes.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name == PopularElement)
                            {
                                ReadPopularItem();
                            }
                            else
                            {
                                // Any other element name aborts the whole load, and the catch
                                // below empties PopularItems.
                                throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(70476) + reader.Name);
                            }
                        }
                    }
                }
                catch (XmlException ex)
                {
                    if (log.IsWarningEnabled)
                    {
                        log.Warning(string.Format(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(70530), ex.Message));
                    }
                    PopularItems.Clear();
                }
                catch (Exception ex)
                {
                    if (log.IsWarningEnabled)
                    {
                        log.Warning(string.Format(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(70688), ex.Message));
                    }
                    PopularItems.Clear();
                }
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Reads the list file: URLs of Ready items go to a fresh pendingUrls, and Completed items
        /// go to LoadedItems. Those items are then written to the history file, replacing its
        /// previous content, and LoadedItems is emptied. Other states are skipped.
        /// </summary>
        public void LoadList()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(70810));
            }
            // The lock covers both the read and the nested SaveList(true), which takes the same
            // lock again on this thread.
            lock (syncRoot)
            {
                try
                {
                    reader = new XmlTextReader(listFilePath) { XmlResolver = null };
                }
                catch (Exception ex)
                {
                    if (log.IsErrorEnabled)
                    {
                        log.Error(string.Format(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(70862), ex.Message));
                    }
                }
                try
                {
                    try
                    {
                        // pendingUrls is recreated on every call, so URLs from an earlier load do
                        // not pile up.
                        pendingUrls = new List<string>();
                        LoadedItems.Clear();
                        ReadDeclaration();
                        ReadRootElement(ListElement);
                        ReadItems();
                        // Writes only the Completed items just read; SaveList(true) skips
                        // CompletedItems and the items collection.
                        SaveList(true);
                        // After the copy to history, LoadedItems is emptied so a later LoadHistory
                        // or SaveList(false) does not write these items twice.
                        LoadedItems.Clear();
                    }
                    catch (XmlException ex)
                    {
                        if (log.IsWarningEnabled)
                        {
                            log.Warning(string.Format(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71020), ex.Message));
                        }
                        // On a parse error LoadedItems is emptied but pendingUrls keeps whatever
                        // URLs were read before the failure, and SaveList(true) has not run.
                        LoadedItems.Clear();
                    }
                    catch
                    {
                        if (log.IsWarningEnabled)
                        {
                            log.Warning(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71178));
                        }
                        LoadedItems.Clear();
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Reads exactly one node, which must be the XML declaration; a file that starts with
        /// whitespace or a comment is rejected.
        /// </summary>
        private void ReadDeclaration()
        {
            reader.Read();
            if (reader.NodeType != XmlNodeType.XmlDeclaration)
            {
                throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71260));
            }
        }

        /// <summary>
        /// IsStartElement moves to the next content node, skipping whitespace, and checks both that
        /// it is a start element and that its name matches.
        /// </summary>
        private void ReadRootElement(string name)
        {
            reader.Read();
            if (!reader.IsStartElement(name))
            {
                throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71322) + name);
            }
        }

        /// <summary>
        /// Consumes the rest of the document after the root start. Item elements are handed to
        /// ReadItem, nested PopularElement tags are allowed, and whitespace and comments are
        /// ignored. The end of ListElement marks the list as closed, and any other node type throws
        /// XmlException.
        /// </summary>
        private void ReadItems()
        {
            // Reading goes on to the end of the stream even after the list's end tag, so this flag
            // only records that the tag was seen at some point.
            bool listClosed = false;
            while (reader.Read())
            {
                XmlNodeType nodeType = reader.NodeType;
                if (nodeType == XmlNodeType.Element)
                {
                    if (IsItemElement(reader.Name))
                    {
                        int kind;
                        // ParseInt leaves 0 for a missing or non-numeric kind, so such items are
                        // read as single videos.
                        ParseInt(reader.GetAttribute(KindAttribute), out kind);
                        ReadItem(kind);
                    }
                    else if (reader.Name != PopularElement)
                    {
                        // Unknown element names abort the load, and the caller's catch then
                        // empties LoadedItems.
                        throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71392) + reader.Name);
                    }
                }
                else if (nodeType != XmlNodeType.Comment)
                {
                    switch (nodeType)
                    {
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.EndElement:
                            // End tags of items and of PopularElement are passed over; an end tag
                            // with any other name except ListElement is an error.
                            if (!IsItemElement(reader.Name) && reader.Name != PopularElement)
                            {
                                if (reader.Name != ListElement)
                                {
                                    throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71446) + reader.Name);
                                }
                                listClosed = true;
                            }
                            break;
                        default:
                            // Text, CDATA and any other unexpected node type makes the file
                            // invalid.
                            throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71496) + reader.NodeType.ToString());
                    }
                }
                // Pumps the Windows Forms message queue after every node so the UI stays
                // responsive while a long file is parsed; it also means UI events can run in the
                // middle of a load.
                System.Windows.Forms.Application.DoEvents();
            }
            // A file cut off before the list's end tag is rejected as a whole.
            if (!listClosed)
            {
                throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71542));
            }
        }

        /// <summary>
        /// Decides per entry by its state. Ready entries add only their URL to pendingUrls, Failed
        /// and Cancelled entries are dropped, and Completed entries become DliItem objects in
        /// LoadedItems. For a skipped playlist (kind above 0), SkipPlaylist consumes its children
        /// so ReadItems resumes after them.
        /// </summary>
        private void ReadItem(int kind)
        {
            DliItem.ItemState state = ParseState(reader.GetAttribute(StateAttribute));
            // ParseState maps any unknown or missing state text to Ready, so such entries also end
            // up as pending URLs.
            if (state == DliItem.ItemState.Ready)
            {
                pendingUrls.Add(reader.GetAttribute(UrlAttribute));
                if (kind > 0)
                {
                    SkipPlaylist();
                }
                return;
            }
            if (state != DliItem.ItemState.Completed)
            {
                if (kind > 0)
                {
                    SkipPlaylist();
                }
                return;
            }
            // Finding even one Completed entry marks the storage as having history.
            HasHistory = true;
            string url = reader.GetAttribute(UrlAttribute);
            DliItem item = new DliItem(url);
            item.State = state;
            // Kind 0 is a single video and kind 1 a playlist; a Completed item of any other kind
            // is added with only its URL and state set.
            if (kind == 0)
            {
                ReadVideo(item, false);
            }
            else if (kind == 1)
            {
                ReadPlaylist(item);
            }
            LoadedItems.Add(item);
        }

        /// <summary>
        /// Turns one popular element into a PopularListItem and appends it to PopularItems, or
        /// drops it when its title matches the filter below.
        /// </summary>
        private void ReadPopularItem()
        {
            string url = reader.GetAttribute(UrlAttribute);
            string title = reader.GetAttribute(TitleAttribute);
            // Entries whose lowercased title contains the looked-up text are dropped. A missing
            // title attribute makes ToLower throw, and LoadPopular's catch then empties
            // PopularItems.
            if (title.ToLower().Contains(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71640)))
            {
                return;
            }
            string groupIdText = reader.GetAttribute(GroupIdAttribute);
            string imageResourceName = reader.GetAttribute(ImageResourceAttribute);
            string categoryText = reader.GetAttribute(CategoryAttribute);
            // uint.TryParse leaves 0 on missing or invalid text, so groupId and category both
            // default to 0.
            uint groupId = 0u;
            uint.TryParse(groupIdText, out groupId);
            uint category = 0u;
            uint.TryParse(categoryText, out category);
            // The category number is cast to the enum without checking its range, so any numeric
            // value read from the file is kept.
            MediaFormatHelper.PopularListItem item = new MediaFormatHelper.PopularListItem(url, title, groupId,
                (MediaFormatHelper.PopularListCategory)category, imageResourceName);
            PopularItems.Add(item);
        }

        /// <summary>
        /// Turns the stored date text into a DateTime. Missing text and text that fails ParseExact
        /// both yield DateTime.Now, so a bad date turns into the load time rather than an error.
        /// </summary>
        private DateTime ParseDate(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                log.Debug(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71662));
                return DateTime.Now;
            }
            DateTime result = DateTime.Now;
            CultureInfo culture = CultureInfo.InvariantCulture;
            // Five fixed substring replacements are applied in order before parsing, so the later
            // replacements see the output of the earlier ones.
            text = text.Replace(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71766), knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71772));
            text = text.Replace(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71778), knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71784));
            text = text.Replace(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71790), knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71796));
            text = text.Replace(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71802), knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71808));
            text = text.Replace(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71814), knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71820));
            try
            {
                // ParseExact with the invariant culture must match dateFormat exactly, the same
                // pattern WriteItem uses.
                result = DateTime.ParseExact(text, dateFormat, culture);
            }
            catch (Exception ex)
            {
                log.Debug(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71826) + text + knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71888) + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Copies a video element's attributes onto item and attaches a new DliItemInfo as
        /// UserData. For a playlist child (isSubItem) it also reads the checked flag and the
        /// child's own state; for a top-level video the state set by ReadItem is kept.
        /// </summary>
        private void ReadVideo(DliItem item, bool isSubItem)
        {
            string title = reader.GetAttribute(TitleAttribute);
            string duration = reader.GetAttribute(DurationAttribute);
            string format = reader.GetAttribute(FormatAttribute);
            string downloadDate = reader.GetAttribute(DownloadDateAttribute);
            string imagePath = reader.GetAttribute(ImageAttribute);
            string status = reader.GetAttribute(StatusAttribute);
            string outputFile = reader.GetAttribute(OutputFileAttribute);
            string errorMessage = reader.GetAttribute(ErrorMessageAttribute);
            string estimatedSize = reader.GetAttribute(EstimatedSizeAttribute);
            uint lastError = 0u;
            // Duration is stored as TimeSpan text: "01:02:03" parses to 3723 seconds, and
            // WriteItem writes TimeSpan.FromSeconds(3723) back as "01:02:03". Text that fails to
            // parse leaves 0.
            TimeSpan length = TimeSpan.FromSeconds(0d);
            item.Title = title;
            item.EstimatedSize = estimatedSize;
            item.ImagePath = imagePath;
            try
            {
                uint.TryParse(reader.GetAttribute(LastErrorAttribute), out lastError);
                TimeSpan.TryParse(duration, out length);
            }
            catch
            {
            }
            item.Duration = (int)length.TotalSeconds;
            item.SelectedFormat = format;
            DliItemInfo info = new DliItemInfo();
            info.InfoDetectedSuccessfully = true;
            info.BelongsToPlaylist = isSubItem;
            info.OutputFileNameAfterDownloading = outputFile;
            info.DownloadDate = ParseDate(downloadDate);
            if (isSubItem)
            {
                int checkedValue;
                ParseInt(reader.GetAttribute(CheckedAttribute), out checkedValue);
                // Only the value 1 counts as checked; a missing attribute parses to 0 and the
                // child is unchecked.
                item.Checked = checkedValue == 1;
                item.State = ParseState(reader.GetAttribute(StateAttribute));
            }
            item.Status = status;
            // A failed item with no status text gets NoVideoToDownload, which the next check then
            // treats as a fatal failure.
            if (item.State == DliItem.ItemState.Failed && string.IsNullOrEmpty(item.Status))
            {
                item.Status = AlnoZa.YouTubeResources.Strings.NoVideoToDownload;
            }
            // These three status strings mark the item as failed fatally; any other status leaves
            // IsFailedFatally unchanged.
            if (item.Status == AlnoZa.YouTubeResources.Strings.NoVideoToDownload ||
                item.Status == AlnoZa.YouTubeResources.Strings.DownloadingError ||
                item.Status == AlnoZa.YouTubeResources.Strings.ConversionError)
            {
                item.IsFailedFatally = true;
            }
            info.LastError = lastError;
            info.LastErrorMessage = errorMessage;
            item.UserData = info;
        }

        /// <summary>
        /// Reads the playlist's own attributes and then its child video elements, adding each as a
        /// sub-item of the playlist's DliItemInfo. It returns at the playlist's end tag; a
        /// self-closing playlist has no children to read.
        /// </summary>
        private void ReadPlaylist(DliItem item)
        {
            DliItemInfo info = ReadPlaylistInfo(item);
            // For an element written as a self-closing tag no end tag follows, so the loop must
            // not run or it would consume the following siblings.
            if (reader.IsEmptyElement)
            {
                return;
            }
            while (reader.Read())
            {
                XmlNodeType nodeType = reader.NodeType;
                if (nodeType == XmlNodeType.Element)
                {
                    if (!IsItemElement(reader.Name))
                    {
                        throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71904) + reader.Name);
                    }
                    // Each child becomes its own DliItem whose URL comes from the attribute named
                    // by this lookup.
                    DliItem subItem = new DliItem(reader.GetAttribute(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71894)));
                    ReadVideo(subItem, true);
                    info.AddSubItem(subItem);
                }
                else if (nodeType != XmlNodeType.Comment)
                {
                    switch (nodeType)
                    {
                        case XmlNodeType.Whitespace:
                            break;
                        case XmlNodeType.EndElement:
                            // The playlist's end tag ends the child loop; end tags of child videos
                            // are skipped, and any other end tag is an error.
                            if (reader.Name == PlaylistElement)
                            {
                                return;
                            }
                            if (reader.Name != VideoElement)
                            {
                                throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(71958) + reader.Name);
                            }
                            break;
                        default:
                            throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72008) + reader.NodeType.ToString());
                    }
                }
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Copies the playlist-level attributes onto item, marks it as a playlist and returns the
        /// new DliItemInfo that ReadPlaylist fills with children. Numbers that fail to parse stay
        /// 0.
        /// </summary>
        private DliItemInfo ReadPlaylistInfo(DliItem item)
        {
            string title = reader.GetAttribute(TitleAttribute);
            string imagePath = reader.GetAttribute(ImageAttribute);
            string status = reader.GetAttribute(StatusAttribute);
            string downloadDate = reader.GetAttribute(DownloadDateAttribute);
            string estimatedSize = reader.GetAttribute(EstimatedSizeAttribute);
            string duration = reader.GetAttribute(DurationAttribute);
            int videoCount = 0;
            int checkedCount = 0;
            int defaultFormat = 0;
            string outputFile = reader.GetAttribute(OutputFileAttribute);
            string format = reader.GetAttribute(FormatAttribute);
            string errorMessage = reader.GetAttribute(ErrorMessageAttribute);
            uint lastError = 0u;
            TimeSpan length = TimeSpan.FromSeconds(0d);
            try
            {
                uint.TryParse(reader.GetAttribute(LastErrorAttribute), out lastError);
                int.TryParse(reader.GetAttribute(VideoCountAttribute), out videoCount);
                int.TryParse(reader.GetAttribute(CheckedCountAttribute), out checkedCount);
                int.TryParse(reader.GetAttribute(DefaultFormatAttribute), out defaultFormat);
                TimeSpan.TryParse(duration, out length);
            }
            catch (Exception)
            {
            }
            // Kind is forced to Playlist here; ReadVideo never sets it, so single videos keep
            // whatever kind DliItem starts with.
            item.Kind = DliItem.ItemKind.Playlist;
            item.Title = title;
            item.VideoCount = videoCount;
            item.CheckedVideoCount = checkedCount;
            item.Duration = (int)length.TotalSeconds;
            item.EstimatedSize = estimatedSize;
            item.SelectedFormat = format;
            item.ImagePath = imagePath;
            // The state is read again from the element, so it overrides the Completed state
            // ReadItem assigned (in practice it is the same attribute).
            item.State = ParseState(reader.GetAttribute(StateAttribute));
            item.Status = status;
            if (item.State == DliItem.ItemState.Failed && string.IsNullOrEmpty(item.Status))
            {
                item.Status = AlnoZa.YouTubeResources.Strings.NoVideoToDownload;
            }
            if (item.Status == AlnoZa.YouTubeResources.Strings.NoVideoToDownload ||
                item.Status == AlnoZa.YouTubeResources.Strings.DownloadingError ||
                item.Status == AlnoZa.YouTubeResources.Strings.ConversionError)
            {
                item.IsFailedFatally = true;
            }
            DliItemInfo info = new DliItemInfo();
            info.InfoDetectedSuccessfully = true;
            info.BelongsToPlaylist = false;
            info.ItemsReadyToDownload = true;
            // The single output attribute fills both the output folder and the output file name.
            info.OutputFolder = outputFile;
            info.OutputFileNameAfterDownloading = outputFile;
            info.LastErrorMessage = errorMessage;
            info.LastError = lastError;
            info.DefaultFormatForPlaylist = defaultFormat;
            info.DownloadDate = ParseDate(downloadDate);
            item.UserData = info;
            return info;
        }

        /// <summary>
        /// Consumes a skipped playlist's children up to its end tag so ReadItems resumes at the
        /// next sibling. Only child video start and end tags, whitespace and comments are allowed
        /// inside.
        /// </summary>
        private void SkipPlaylist()
        {
            while (reader.Read())
            {
                XmlNodeType nodeType = reader.NodeType;
                if (nodeType == XmlNodeType.Element)
                {
                    // Any child element other than a video makes the file invalid.
                    if (reader.Name != VideoElement)
                    {
                        throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72054) + reader.Name);
                    }
                    continue;
                }
                if (nodeType == XmlNodeType.Comment || nodeType == XmlNodeType.Whitespace)
                {
                    continue;
                }
                if (nodeType != XmlNodeType.EndElement)
                {
                    throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72206) + reader.NodeType.ToString());
                }
                if (reader.Name == VideoElement)
                {
                    continue;
                }
                // Skipping stops at the end tag whose name comes from this lookup; any other end
                // tag apart from a video's throws.
                if (reader.Name != knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72120))
                {
                    throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72140) + reader.Name);
                }
                return;
            }
        }

        /// <summary>
        /// Matches the text exactly, case included, against the enum names Ready, Completed, Failed
        /// and Cancelled. Anything else, null or "completed" in lower case for example, yields
        /// Ready.
        /// </summary>
        private DliItem.ItemState ParseState(string text)
        {
            if (DliItem.ItemState.Ready.ToString().Equals(text))
            {
                return DliItem.ItemState.Ready;
            }
            if (DliItem.ItemState.Completed.ToString().Equals(text))
            {
                return DliItem.ItemState.Completed;
            }
            if (DliItem.ItemState.Failed.ToString().Equals(text))
            {
                return DliItem.ItemState.Failed;
            }
            if (DliItem.ItemState.Cancelled.ToString().Equals(text))
            {
                return DliItem.ItemState.Cancelled;
            }
            return DliItem.ItemState.Ready;
        }

        /// <summary>
        /// True when name is one of the seven accepted item element names, PlaylistElement and
        /// VideoElement included; matching is exact and case-sensitive.
        /// </summary>
        private bool IsItemElement(string name)
        {
            string[] names =
            {
                PlaylistElement, ItemElement1, ItemElement2, ItemElement3,
                ItemElement4, ItemElement5, VideoElement
            };
            List<string> list = new List<string>(names);
            return list.IndexOf(name) != -1;
        }

        private void ParseInt(string text, out int value)
        {
            // int.TryParse always assigns its out value, 0 on failure, so this -1 is always
            // replaced; missing or invalid text gives 0.
            value = -1;
            try
            {
                int.TryParse(text, out value);
            }
            catch (Exception)
            {
                throw new XmlException(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72252) + text);
            }
        }

        /// <summary>
        /// Writes the full list file; shorthand for SaveList(false).
        /// </summary>
        public void Save()
        {
            SaveList(false);
        }

        /// <summary>
        /// File.Delete does not throw when the file is simply absent, so only real errors such as a
        /// locked file reach the log.
        /// </summary>
        public void DeleteHistory()
        {
            try
            {
                File.Delete(historyFilePath);
            }
            catch (Exception)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72290) + historyFilePath);
                }
            }
        }

        /// <summary>
        /// Writes PopularItems to the popular file, replacing it. It creates the storage folder
        /// first if needed and gives up with a log entry when that fails. Write errors are logged,
        /// not thrown.
        /// </summary>
        public void SavePopular()
        {
            if (log.IsInfoEnabled)
            {
                log.Info(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72342));
            }
            if (!Directory.Exists(folderPath))
            {
                try
                {
                    Directory.CreateDirectory(folderPath);
                }
                catch (Exception)
                {
                    if (log.IsErrorEnabled)
                    {
                        log.Error(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72384) + folderPath);
                    }
                    return;
                }
            }
            try
            {
                // Passing null as encoding makes XmlTextWriter write UTF-8 without naming an
                // encoding in the declaration, which the readers accept.
                using (XmlTextWriter writer = new XmlTextWriter(popularFilePath, null))
                {
                    writer.WriteStartDocument();
                    // The root and each entry both use PopularElement, the nesting LoadPopular
                    // expects.
                    writer.WriteStartElement(PopularElement);
                    writer.WriteAttributeString(VersionAttribute, FileVersion);
                    foreach (MediaFormatHelper.PopularListItem popularItem in PopularItems)
                    {
                        writer.WriteStartElement(PopularElement);
                        writer.WriteAttributeString(UrlAttribute, popularItem.Url);
                        writer.WriteAttributeString(TitleAttribute, popularItem.Title);
                        writer.WriteAttributeString(GroupIdAttribute, popularItem.GroupId.ToString());
                        writer.WriteAttributeString(ImageResourceAttribute, popularItem.ImageResourceName);
                        writer.WriteAttributeString(CategoryAttribute, ((int)popularItem.Category).ToString());
                        writer.WriteFullEndElement();
                    }
                    writer.WriteFullEndElement();
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72416) + ex.Message);
                }
            }
            if (log.IsInfoEnabled)
            {
                log.Info(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72476));
            }
        }

        /// <summary>
        /// Writes the list file, or with toHistory the history file, replacing it each time. The
        /// history form contains only the Completed items in LoadedItems. The list form adds the
        /// Completed items of CompletedItems and the entries of the items collection that come
        /// before CurrentItem, newest first.
        /// </summary>
        public void SaveList(bool toHistory = false)
        {
            if (log.IsInfoEnabled)
            {
                log.Info(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72518));
            }
            // A missing folder is created first; if that fails nothing is written and the existing
            // file is kept.
            if (!Directory.Exists(folderPath))
            {
                try
                {
                    Directory.CreateDirectory(folderPath);
                }
                catch (Exception)
                {
                    if (log.IsErrorEnabled)
                    {
                        log.Error(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72538) + folderPath);
                    }
                    return;
                }
            }
            try
            {
                lock (syncRoot)
                {
                    // Opening the writer truncates the target at once, so a failure partway
                    // through leaves a partial file that the readers will reject.
                    using (XmlTextWriter writer = new XmlTextWriter(toHistory ? historyFilePath : listFilePath, null))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement(ListElement);
                        writer.WriteAttributeString(VersionAttribute, FileVersion);
                        for (int i = 0; i < LoadedItems.Count; i++)
                        {
                            DliItem item = LoadedItems[i];
                            // WriteItem opens the element and leaves it open so the caller closes
                            // it; when it returns false nothing was opened and no end tag must be
                            // written.
                            if (item.State == DliItem.ItemState.Completed && WriteItem(writer, item))
                            {
                                writer.WriteFullEndElement();
                            }
                        }
                        if (!toHistory)
                        {
                            for (int i = 0; i < CompletedItems.Count; i++)
                            {
                                DliItem item = CompletedItems[i];
                                if (item.State == DliItem.ItemState.Completed && WriteItem(writer, item))
                                {
                                    writer.WriteFullEndElement();
                                }
                            }
                            // Starts just before CurrentItem, or at the last entry when there is
                            // none. With 5 items and CurrentItem at index 3 it writes indices 2, 1
                            // and 0; CurrentItem at index 0, or missing from items (IndexOf gives
                            // -1, so -2), writes none.
                            int index = CurrentItem != null ? items.IndexOf(CurrentItem) - 1 : items.Count - 1;
                            for (; index >= 0; index--)
                            {
                                DliItem item = items[index];
                                // Items already written from CompletedItems are skipped so they do
                                // not appear twice.
                                if (CompletedItems.Count > 0 && CompletedItems.IndexOf(item) >= 0)
                                {
                                    continue;
                                }
                                // Entries from the items collection are written in any state,
                                // including Opening, unlike the Completed-only lists above.
                                if (WriteItem(writer, item))
                                {
                                    writer.WriteFullEndElement();
                                }
                            }
                        }
                        writer.WriteFullEndElement();
                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                if (log.IsErrorEnabled)
                {
                    log.Error(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72570) + ex.Message);
                }
            }
            if (log.IsInfoEnabled)
            {
                log.Info(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72630));
            }
        }

        /// <summary>
        /// Opens the element for one item and writes its attributes but never child elements, so a
        /// playlist's sub-items are not saved. It returns true when it opened an element, which the
        /// caller must close, and false when it wrote nothing.
        /// </summary>
        private bool WriteItem(XmlTextWriter writer, DliItem item)
        {
            // An item still in Opening state is saved as a plain Ready video with only URL, title,
            // duration and format, so the next LoadList lists it again as a pending URL.
            if (item.State == DliItem.ItemState.Opening)
            {
                writer.WriteStartElement(VideoElement);
                writer.WriteAttributeString(KindAttribute, knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72774));
                writer.WriteAttributeString(StateAttribute, DliItem.ItemState.Ready.ToString());
                writer.WriteAttributeString(UrlAttribute, item.Url);
                writer.WriteAttributeString(TitleAttribute, item.Title);
                writer.WriteAttributeString(DurationAttribute, TimeSpan.FromSeconds(item.Duration).ToString());
                writer.WriteAttributeString(FormatAttribute, item.SelectedFormat);
                writer.WriteAttributeString(ImageAttribute, string.Empty);
                writer.WriteAttributeString(StatusAttribute, string.Empty);
                writer.WriteAttributeString(OutputFileAttribute, string.Empty);
                return true;
            }
            DliItemInfo info;
            // Without the DliItemInfo this call supplies, the item is left out of the file
            // entirely.
            if (!vEtXMAL5PI4TjfFsIa.t5jmNacg4ecED2R0yf.VFFYngXYUV(item, out info))
            {
                return false;
            }
            // Multi-item entries become playlist elements and everything else video elements;
            // ReadItems decides between them on reading by the kind attribute, not by the element
            // name.
            writer.WriteStartElement(item.IsMultiItem ? PlaylistElement : VideoElement);
            writer.WriteAttributeString(KindAttribute, item.IsMultiItem
                ? knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72786)
                : knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72780));
            writer.WriteAttributeString(StateAttribute, item.State.ToString());
            writer.WriteAttributeString(UrlAttribute, item.Url);
            writer.WriteAttributeString(TitleAttribute, item.Title);
            writer.WriteAttributeString(EstimatedSizeAttribute, item.EstimatedSize);
            if (item.IsMultiItem)
            {
                writer.WriteAttributeString(VideoCountAttribute, item.VideoCount.ToString());
                // When the playlist's checked sub-items are known, their count replaces the stored
                // CheckedVideoCount.
                writer.WriteAttributeString(CheckedCountAttribute, info.CheckedSubItems != null
                    ? info.CheckedSubItems.Count.ToString()
                    : item.CheckedVideoCount.ToString());
                writer.WriteAttributeString(DurationAttribute, TimeSpan.FromSeconds(item.Duration).ToString());
                writer.WriteAttributeString(DefaultFormatAttribute, info.DefaultFormatForPlaylist.ToString());
            }
            else
            {
                writer.WriteAttributeString(DurationAttribute, TimeSpan.FromSeconds(item.Duration).ToString());
                writer.WriteAttributeString(FormatAttribute, item.SelectedFormat);
            }
            // Priority is an existing image file, then the stored path as is when there is no
            // thumbnail, then saving the in-memory thumbnail to a new file in the storage folder.
            if (!string.IsNullOrEmpty(item.ImagePath) && File.Exists(item.ImagePath))
            {
                writer.WriteAttributeString(ImageAttribute, item.ImagePath);
            }
            else if (item.Thumbnail == null)
            {
                writer.WriteAttributeString(ImageAttribute, item.ImagePath);
            }
            else
            {
                // The thumbnail file name is built from the title made safe for the file system
                // plus the looked-up part; an existing file of that name gets an index appended
                // instead of being overwritten.
                string fileName = string.Format(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72792),
                    FileUtils.MakeSafeName(item.Title), knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72808));
                string imagePath = Path.Combine(folderPath, fileName);
                if (File.Exists(imagePath))
                {
                    imagePath = FileUtils.AppendIndexToFileName(imagePath);
                }
                try
                {
                    // If saving the thumbnail fails, no image attribute is written and ImagePath
                    // keeps its old value.
                    item.Thumbnail.Save(imagePath);
                    writer.WriteAttributeString(ImageAttribute, imagePath);
                    item.ImagePath = imagePath;
                }
                catch (Exception ex)
                {
                    log.Error(knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72820) + ex.ToString());
                }
            }
            writer.WriteAttributeString(StatusAttribute, item.Status);
            writer.WriteAttributeString(OutputFileAttribute, info.OutputFileNameAfterDownloading);
            // Error details are written only for failed items, so Completed and Ready entries read
            // back with LastError 0.
            if (item.State == DliItem.ItemState.Failed)
            {
                writer.WriteAttributeString(LastErrorAttribute, info.LastError.ToString());
                writer.WriteAttributeString(ErrorMessageAttribute, info.LastErrorMessage);
            }
            if (item.State == DliItem.ItemState.Completed)
            {
                // The date is written with the same dateFormat and culture that ParseDate uses
                // with ParseExact, so both must stay in step.
                writer.WriteAttributeString(DownloadDateAttribute, info.DownloadDate.ToString(dateFormat, CultureInfo.InvariantCulture));
                // The current UI culture name is stored next to the date; the readers in this
                // class do not read it back.
                writer.WriteAttributeString(CultureAttribute, Thread.CurrentThread.CurrentUICulture.Name);
            }
            return true;
        }

        /// <summary>
        /// Runs once before the first use of the class and assigns every element and attribute
        /// name, the folder and file base names, the version text and the date format used by all
        /// readers and writers.
        /// </summary>
        static DownloadListStorage()
        {
            V7AhnDsNOONOhnx8Bl.N270NKSvs6GseJdyPT.fRtVD3rzT6O7O();
            ListElement = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72870);
            VersionAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72888);
            PopularElement = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72906);
            VideoElement = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72932);
            PlaylistElement = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72946);
            ItemElement1 = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72966);
            ItemElement2 = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(72992);
            ItemElement3 = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73022);
            ItemElement4 = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73048);
            ItemElement5 = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73064);
            ReservedAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73086);
            VideoCountAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73102);
            CheckedCountAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73140);
            EstimatedSizeAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73180);
            DefaultFormatAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73210);
            KindAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73266);
            StateAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73278);
            StatusAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73292);
            UrlAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73308);
            TitleAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73318);
            DurationAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73332);
            FormatAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73352);
            ImageAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73368);
            OutputFileAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73390);
            CheckedAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73414);
            LastErrorAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73432);
            ErrorMessageAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73454);
            DownloadDateAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73482);
            CultureAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73510);
            GroupIdAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73542);
            ImageResourceAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73560);
            CategoryAttribute = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73592);
            FolderName = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73634);
            PopularFileName = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73652);
            FileVersion = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73670);
            dateFormat = knJ1REaDgltNhSAeHO.ScofSi45MQ0iF0X401.xG97KPDse2(73680);
        }
    }
}
