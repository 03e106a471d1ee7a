/*
 * Saves and restores a download list as an XML file inside a folder under the given data folder,
 * and moves a list folder over from an older app-data location when no current file exists.
 * LoadList runs ReadList, which walks one shared XmlTextReader through ReadDeclaration,
 * ReadRootStart and ReadBody. Completed entries become DliItem objects in Items, entries saved as
 * Ready only add their URL to the urls list, and Failed or Cancelled top-level entries are
 * dropped. Save2 empties the folder, then writes the Completed entries of Items followed by
 * entries taken backwards from the view collection, storing each item's image as its own file
 * beside the XML. The static wrappers at the end cast object arguments and forward them to
 * framework calls.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using AlnoZa.Controls;
using AlnoZa.Utils;

namespace DownloadListPersistence
{
    /// <summary>
    /// Each instance is tied to one list location, fixed in the constructor. Items holds what the
    /// last load restored and is also the first source Save2 writes from.
    /// </summary>
    internal class DownloadListStore
    {
        /// <summary>
        /// These element and attribute names are shared by the read and write paths, so both sides
        /// use the same text. They are typed object and cast to string where they are used.
        /// </summary>
        public static readonly object RootElementName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57052);
        public static readonly object VersionAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57070);
        public static readonly object ItemElementName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57088);
        public static readonly object PlaylistElementName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57102);
        public static readonly object SubItemElementName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57122);
        public static readonly object VideoElementName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57148);
        public static readonly object ImageElementName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57178);
        public static readonly object ErrorElementName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57204);
        public static readonly object StatusElementName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57220);
        public static readonly object FolderAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57242);
        public static readonly object VideoCountAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57258);
        public static readonly object CheckedSubItemCountAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57296);
        public static readonly object EstimatedSizeAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57336);
        public static readonly object DefaultFormatAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57366);
        public static readonly object KindAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57422);
        public static readonly object StateAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57434);
        public static readonly object StatusAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57448);
        public static readonly object UrlAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57464);
        public static readonly object TitleAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57474);
        public static readonly object DurationAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57488);
        public static readonly object SelectedFormatAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57508);
        public static readonly object ImageAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57524);
        public static readonly object OutputFileNameAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57546);
        public static readonly object CheckedAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57570);
        public static readonly object LastErrorAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57588);
        public static readonly object LastErrorMessageAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57610);
        public static readonly object DownloadDateAttributeName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57638);
        private object syncRoot = new object();
        /// <summary>
        /// ReadList clears this before reading and again on any read failure, so after a failed
        /// load it is empty. Save2 writes its Completed entries first and skips them in the later
        /// view pass.
        /// </summary>
        public List<DliItem> Items = new List<DliItem>();
        /// <summary>
        /// Static, so it is shared by all instances; the first constructor call creates it.
        /// </summary>
        private static ILogWriter logger;
        /// <summary>
        /// Names both the list folder and, with a suffix appended, the file inside it.
        /// </summary>
        private static readonly object ListName = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57666);
        /// <summary>
        /// Written as the root's version attribute by Save2; ReadList never checks it.
        /// </summary>
        private static readonly object ListVersion = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57684);
        /// <summary>
        /// Holds the XML file and every image file Save2 writes; EmptyOutputFolder and Save2 delete
        /// its contents.
        /// </summary>
        private string listFolder;
        private string listFilePath;
        /// <summary>
        /// Shared cursor for all read helpers. Each helper assumes the reader sits where the
        /// previous helper left it, so they must run in the order ReadList calls them.
        /// </summary>
        private XmlTextReader reader;
        /// <summary>
        /// Null until ReadList runs; after that it holds the URLs of entries saved in the Ready
        /// state, in file order.
        /// </summary>
        private List<string> urls;
        /// <summary>
        /// Supplies the entries for Save2's second pass, which are looked up by index.
        /// </summary>
        private Dl2View.DliItemCollection viewItems;
        private DliItem currentItem;

        /// <summary>
        /// Marks where Save2's backward pass over the view starts: only view items before this one
        /// are saved. If it is null, the pass starts from the last view item.
        /// </summary>
        public DliItem CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; }
        }

        /// <summary>
        /// Computes the list paths, then tries a one-time migration only when no list file exists
        /// at the new location. A failed migration is logged and the constructor still completes.
        /// </summary>
        public DownloadListStore(Dl2View.DliItemCollection collection, string dataFolder)
        {
            // The logger is created once and reused by every later instance.
            if (logger == null)
            {
                logger = AlnoZa.AppFx.Logger.GetLogger((string)GetMemberName(typeof(DownloadListStore)));
            }
            viewItems = collection;
            // For example, the folder is dataFolder combined with ListName, and the file is that
            // folder combined with ListName plus a suffix.
            listFolder = (string)CombinePath(dataFolder, ListName);
            listFilePath = (string)CombinePath(listFolder, ConcatStrings(ListName, LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55400)));
            // An existing list file means nothing needs migrating, so the old location is never
            // examined.
            if (FileExists(listFilePath))
            {
                return;
            }
            try
            {
                string oldDataFolder = (string)ConcatStrings(FileUtils.GetDvsPath(FileUtils.DvsFolderType.AppData, LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55412)), LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55428));
                object folderPath;
                // TrimEnd removes every trailing character in the given set, repeatedly, so the
                // name taken next is the last path segment without those characters.
                if (EndsWithText(dataFolder, LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55434)))
                {
                    folderPath = TrimEndChars(dataFolder, ToCharArray2(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55440)));
                }
                else
                {
                    folderPath = dataFolder;
                }
                string folderName = (string)GetFileNameOf((string)folderPath);
                // The old list folder is rebuilt as the old data folder, then the last segment of
                // dataFolder, then ListName. This mirrors the new layout under a different root.
                string oldListFolder = (string)CombinePath(CombinePath(oldDataFolder, folderName), ListName);
                string oldListFile = (string)CombinePath(oldListFolder, ConcatStrings(ListName, LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55446)));
                // The old file is checked with a suffix string that differs from the one used for
                // listFilePath.
                if (FileExists(oldListFile))
                {
                    // Directory.Move throws if listFolder already exists, for example when the
                    // folder exists without the file. That exception lands in the catch below and
                    // the old folder stays where it is.
                    MoveDirectory(oldListFolder, listFolder);
                }
            }
            catch (Exception ex)
            {
                // The error is logged but not rethrown, so a failed migration leaves an object
                // that simply loads nothing.
                logger.Error((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55458), GetExceptionMessage(ex)));
            }
        }

        /// <summary>
        /// urls is assigned only by ReadList, so this is valid after LoadList. The returned
        /// wrapper cannot be used to change the list.
        /// </summary>
        public IList<string> GetUrls()
        {
            return urls.AsReadOnly();
        }

        /// <summary>
        /// Joins urls with a separator. Result starts null, and string.Concat treats null as empty,
        /// so the first URL is taken as is. For ["a","b"] the result is "a", then the separator,
        /// then "b". With no URLs it returns null.
        /// </summary>
        public string JoinUrls()
        {
            string result = null;
            foreach (string url in urls)
            {
                // The separator goes in only once result is non-empty. If the first URL is empty,
                // no separator precedes the second.
                if (!IsNullOrEmptyText(result))
                {
                    result = (string)ConcatStrings(result, LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55534));
                }
                result = (string)ConcatStrings(result, url);
            }
            return result;
        }

        /// <summary>
        /// Also resets CurrentItem, so a following Save2 walks the whole view collection.
        /// </summary>
        public void ClearItems()
        {
            ClearList(Items);
            CurrentItem = null;
        }

        public void EmptyOutputFolder()
        {
            if (logger.IsInfoEnabled)
            {
                logger.Info(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55542));
            }
            // Deletes the saved list and its images together, because both live in listFolder.
            FileUtils.EmptyDirectory(listFolder, null);
        }

        /// <summary>
        /// The public entry point for loading. Afterwards Items and urls reflect the file, or are
        /// empty or partial if reading failed.
        /// </summary>
        public void LoadList()
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55584));
            }
            ReadList();
            if (logger.IsDebugEnabled)
            {
                logger.Debug(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55602));
            }
        }

        /// <summary>
        /// Reading happens in two steps. Reader creation errors are logged in the first try. In the
        /// second, any exception while parsing leaves Items empty, and the reader is closed in
        /// every case.
        /// </summary>
        private void ReadList()
        {
            try
            {
                reader = new XmlTextReader(listFilePath);
                // With DTD processing prohibited, a DOCTYPE in the file makes the reader throw
                // XmlException.
                reader.DtdProcessing = DtdProcessing.Prohibit;
            }
            catch (Exception e)
            {
                if (logger.IsErrorEnabled)
                {
                    logger.Error((string)FormatText(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55620), GetExceptionMessage(e)));
                }
            }
            try
            {
                // urls gets a fresh list and Items is cleared before parsing, so a reload never
                // appends to earlier results.
                urls = new List<string>();
                ClearList(Items);
                ReadDeclaration();
                ReadRootStart((string)RootElementName);
                ReadBody();
            }
            catch (XmlException e)
            {
                if (logger.IsErrorEnabled)
                {
                    logger.Error((string)FormatText(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55778), GetExceptionMessage(e)));
                }
                // Only Items is cleared here. URLs collected before the error stay in urls.
                ClearList(Items);
            }
            catch
            {
                if (logger.IsErrorEnabled)
                {
                    logger.Error(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(55936));
                }
                // Any non-XML failure, such as the file being unreadable, ends the same way:
                // logged, with Items cleared.
                ClearList(Items);
            }
            finally
            {
                CloseReader(reader);
            }
        }

        /// <summary>
        /// The file's first node must be the XML declaration, which the writer's WriteStartDocument
        /// always emits. Anything else throws.
        /// </summary>
        private void ReadDeclaration()
        {
            ReadNode(reader);
            if (GetNodeType(reader) != XmlNodeType.XmlDeclaration)
            {
                throw new XmlException(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56018));
            }
        }

        /// <summary>
        /// IsStartElement first moves to content, skipping whitespace, comments and processing
        /// instructions. It is true only for a start element with exactly this name.
        /// </summary>
        private void ReadRootStart(string name)
        {
            ReadNode(reader);
            if (!IsStartElementNamed(reader, name))
            {
                throw new XmlException((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56080), name));
            }
        }

        /// <summary>
        /// Reads the root's children until the end of the file. It throws on any unexpected node
        /// and requires the root's end tag to have been seen.
        /// </summary>
        private void ReadBody()
        {
            bool rootClosed = false;
            while (ReadNode(reader))
            {
                XmlNodeType nodeType = GetNodeType(reader);
                if (nodeType == XmlNodeType.Element)
                {
                    // Top-level elements must carry one of the names IsKnownElement accepts. The
                    // root name is not in that list, so a nested root start element throws.
                    if (!IsKnownElement((string)GetNodeName(reader)))
                    {
                        throw new XmlException((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56150), GetNodeName(reader)));
                    }
                    int kind;
                    // A missing or non-numeric kind attribute becomes 0, so such an entry is read
                    // as a single item.
                    ParseInt((string)GetAttributeValue(reader, KindAttributeName), out kind);
                    ReadItem(kind);
                }
                else if (nodeType != XmlNodeType.Comment)
                {
                    switch (nodeType)
                    {
                    case XmlNodeType.Whitespace:
                        break;
                    // End tags of known names close entries and are ignored. The root's name is
                    // not in the known list, so its end tag is checked separately and sets
                    // rootClosed.
                    case XmlNodeType.EndElement:
                        if (!IsKnownElement((string)GetNodeName(reader)))
                        {
                            if (!StringEquals(GetNodeName(reader), RootElementName))
                            {
                                throw new XmlException((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56204), GetNodeName(reader)));
                            }
                            rootClosed = true;
                        }
                        break;
                    default:
                        throw new XmlException((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56254), GetNodeType(reader).ToString()));
                    }
                }
                // Pumps pending window messages after each node. For a long list, the calling
                // thread's message loop keeps running during the load.
                ProcessUiEvents();
            }
            // A file cut off before the root's end tag reaches EOF with rootClosed still false and
            // is rejected as a whole, which clears Items.
            if (!rootClosed)
            {
                throw new XmlException(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56300));
            }
        }

        /// <summary>
        /// Chooses what to keep by the state attribute. Ready adds the URL to urls. Failed and
        /// Cancelled are skipped. Completed builds a DliItem: kind 0 reads attributes, kind 1 reads
        /// a playlist, and any other kind adds an item with only its URL and state.
        /// </summary>
        private void ReadItem(int kind)
        {
            DliItem.ItemState state = ParseState((string)GetAttributeValue(reader, StateAttributeName));
            // Ready entries include items saved in the Opening state, because WriteItemStart
            // writes those as Ready.
            if (state == DliItem.ItemState.Ready)
            {
                urls.Add((string)GetAttributeValue(reader, UrlAttributeName));
                // For a playlist, the nested sub-item elements must be consumed here. Otherwise
                // ReadBody would see them as top-level entries.
                if (kind > 0)
                {
                    SkipItemContent();
                }
                return;
            }
            if (state != DliItem.ItemState.Completed)
            {
                if (kind > 0)
                {
                    SkipItemContent();
                }
                return;
            }
            string url = (string)GetAttributeValue(reader, UrlAttributeName);
            DliItem item = new DliItem(url);
            item.State = state;
            // The state was set above, so ReadItemAttributes' Failed check never applies to
            // top-level items; it matters only for sub-items.
            if (kind == 0)
            {
                ReadItemAttributes(item, false);
            }
            else if (kind == 1)
            {
                ReadPlaylist(item);
            }
            Items.Add(item);
        }

        /// <summary>
        /// Copies one element's attributes into item and attaches a new DliItemInfo as UserData.
        /// belongsToPlaylist also makes it read the checked flag and the state, which sub-items
        /// carry but get from no other source.
        /// </summary>
        private void ReadItemAttributes(DliItem item, bool belongsToPlaylist)
        {
            string title = (string)GetAttributeValue(reader, TitleAttributeName);
            string duration = (string)GetAttributeValue(reader, DurationAttributeName);
            string selectedFormat = (string)GetAttributeValue(reader, SelectedFormatAttributeName);
            string downloadDateText = (string)GetAttributeValue(reader, DownloadDateAttributeName);
            string imagePath = (string)GetAttributeValue(reader, ImageAttributeName);
            string status = (string)GetAttributeValue(reader, StatusAttributeName);
            string outputFileName = (string)GetAttributeValue(reader, OutputFileNameAttributeName);
            string lastErrorMessage = (string)GetAttributeValue(reader, LastErrorMessageAttributeName);
            string estimatedSize = (string)GetAttributeValue(reader, EstimatedSizeAttributeName);
            // Stays 0 when the attribute is missing or not a valid unsigned number.
            uint lastError = 0u;
            item.Title = title;
            item.Duration = duration;
            item.SelectedFormat = selectedFormat;
            item.EstimatedSize = estimatedSize;
            try
            {
                // The last error is parsed before the image is loaded, so a failed image load does
                // not lose it.
                uint.TryParse((string)GetAttributeValue(reader, LastErrorAttributeName), out lastError);
                // The image is copied, so the file is not kept open. A null or empty path throws,
                // and the exception is swallowed.
                item.Image = (System.Drawing.Image)LoadImageFromFile(imagePath);
            }
            catch
            {
            }
            DliItemInfo info = new DliItemInfo();
            info.InfoDetectedSuccessfully = true;
            info.BelongsToPlaylist = belongsToPlaylist;
            info.OutputFullFileName = outputFileName;
            DateTime downloadDate;
            // The download date is written with DateTime.ToString and read with TryParse, both in
            // the current culture. A missing or unparsable value leaves DownloadDate unset.
            if (DateTime.TryParse(downloadDateText, out downloadDate))
            {
                info.DownloadDate = downloadDate;
            }
            if (belongsToPlaylist)
            {
                int checkedValue;
                ParseInt((string)GetAttributeValue(reader, CheckedAttributeName), out checkedValue);
                // Only the exact value 1 counts as checked; a missing attribute parses as 0 and
                // leaves the item unchecked.
                item.Checked = checkedValue == 1;
                item.State = ParseState((string)GetAttributeValue(reader, StateAttributeName));
            }
            item.Status = status;
            // A Failed item with no status gets NoVideoToDownload. The next check then marks it
            // fatally failed.
            if (item.State == DliItem.ItemState.Failed && IsNullOrEmptyText(item.Status))
            {
                item.Status = FreeAllDownload.StringResources.NoVideoToDownload;
            }
            // Any of these three status texts, whether read from the file or filled in above,
            // marks the item as fatally failed.
            if (StringEquals(item.Status, FreeAllDownload.StringResources.NoVideoToDownload)
                || StringEquals(item.Status, FreeAllDownload.StringResources.DownloadingError)
                || StringEquals(item.Status, FreeAllDownload.StringResources.ConversionError))
            {
                item.IsFailedFatally = true;
            }
            info.LastError = lastError;
            info.LastErrorMessage = lastErrorMessage;
            item.UserData = info;
        }

        /// <summary>
        /// Reads the playlist's own attributes, then each child element as a sub-item, until the
        /// playlist's end tag. A self-closing playlist has no children and ends right after its
        /// attributes.
        /// </summary>
        private void ReadPlaylist(DliItem playlist)
        {
            DliItemInfo info = ReadPlaylistInfo(playlist);
            // ReadPlaylistInfo only calls GetAttribute, which does not move the reader. So the
            // reader is still on the playlist element here.
            if (IsEmptyElement(reader))
            {
                return;
            }
            while (ReadNode(reader))
            {
                XmlNodeType nodeType = GetNodeType(reader);
                if (nodeType == XmlNodeType.Element)
                {
                    if (!IsKnownElement((string)GetNodeName(reader)))
                    {
                        throw new XmlException((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56408), GetNodeName(reader)));
                    }
                    // Any element with a name IsKnownElement accepts is read as a sub-item,
                    // whatever that name is.
                    DliItem subItem = new DliItem((string)GetAttributeValue(reader, LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56398)));
                    ReadItemAttributes(subItem, true);
                    info.AddSubItem(subItem);
                }
                else if (nodeType != XmlNodeType.Comment)
                {
                    switch (nodeType)
                    {
                    case XmlNodeType.EndElement:
                        // The playlist's end tag ends the loop. Control then returns to ReadBody
                        // at the next top-level node.
                        if (StringsAreEqual(GetNodeName(reader), PlaylistElementName))
                        {
                            return;
                        }
                        // End tags of item elements belong to sub-items and are skipped. Any other
                        // end tag throws.
                        if (StringsDiffer(GetNodeName(reader), ItemElementName))
                        {
                            throw new XmlException((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56462), GetNodeName(reader)));
                        }
                        break;
                    case XmlNodeType.Whitespace:
                        break;
                    default:
                        throw new XmlException((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56512), GetNodeType(reader).ToString()));
                    }
                }
                ProcessUiEvents();
            }
        }

        /// <summary>
        /// Fills the playlist DliItem from the element's attributes and returns the DliItemInfo it
        /// attaches, so ReadPlaylist can add sub-items to it.
        /// </summary>
        private DliItemInfo ReadPlaylistInfo(DliItem playlist)
        {
            string title = (string)GetAttributeValue(reader, TitleAttributeName);
            string imagePath = (string)GetAttributeValue(reader, ImageAttributeName);
            string status = (string)GetAttributeValue(reader, StatusAttributeName);
            string downloadDateText = (string)GetAttributeValue(reader, DownloadDateAttributeName);
            string estimatedSize = (string)GetAttributeValue(reader, EstimatedSizeAttributeName);
            string duration = (string)GetAttributeValue(reader, DurationAttributeName);
            int videoCount = 0;
            int checkedVideoCount = 0;
            int defaultFormat = 0;
            string outputFileName = (string)GetAttributeValue(reader, OutputFileNameAttributeName);
            // WriteItemStart writes no selected format for multi-items, so this reads null for
            // files that Save2 wrote.
            string selectedFormat = (string)GetAttributeValue(reader, SelectedFormatAttributeName);
            string lastErrorMessage = (string)GetAttributeValue(reader, LastErrorMessageAttributeName);
            uint lastError = 0u;
            // The numeric parses run before the image load, so an image that fails to load does
            // not reset the counts. Missing counts stay 0.
            try
            {
                uint.TryParse((string)GetAttributeValue(reader, LastErrorAttributeName), out lastError);
                int.TryParse((string)GetAttributeValue(reader, VideoCountAttributeName), out videoCount);
                int.TryParse((string)GetAttributeValue(reader, CheckedSubItemCountAttributeName), out checkedVideoCount);
                int.TryParse((string)GetAttributeValue(reader, DefaultFormatAttributeName), out defaultFormat);
                playlist.Image = (System.Drawing.Image)LoadImageFromFile(imagePath);
            }
            catch (Exception)
            {
            }
            playlist.Kind = DliItem.ItemKind.Playlist;
            playlist.Title = title;
            playlist.VideoCount = videoCount;
            playlist.CheckedVideoCount = checkedVideoCount;
            playlist.Duration = duration;
            playlist.EstimatedSize = estimatedSize;
            playlist.SelectedFormat = selectedFormat;
            // ReadItem only calls this for Completed entries, and this reads the same attribute
            // again, so the state stays Completed.
            playlist.State = ParseState((string)GetAttributeValue(reader, StateAttributeName));
            playlist.Status = status;
            if (playlist.State == DliItem.ItemState.Failed && IsNullOrEmptyText(playlist.Status))
            {
                playlist.Status = FreeAllDownload.StringResources.NoVideoToDownload;
            }
            if (StringEquals(playlist.Status, FreeAllDownload.StringResources.NoVideoToDownload)
                || StringEquals(playlist.Status, FreeAllDownload.StringResources.DownloadingError)
                || StringEquals(playlist.Status, FreeAllDownload.StringResources.ConversionError))
            {
                playlist.IsFailedFatally = true;
            }
            DliItemInfo info = new DliItemInfo();
            info.InfoDetectedSuccessfully = true;
            info.BelongsToPlaylist = false;
            // The stored output file name serves as both the playlist's output folder and its full
            // file name.
            info.ItemsReadyToDownload = true;
            info.OutputFolder = outputFileName;
            info.OutputFullFileName = outputFileName;
            info.LastErrorMessage = lastErrorMessage;
            info.LastError = lastError;
            info.DefaultFormatForPlaylist = defaultFormat;
            DateTime downloadDate;
            if (DateTime.TryParse(downloadDateText, out downloadDate))
            {
                info.DownloadDate = downloadDate;
            }
            playlist.UserData = info;
            return info;
        }

        /// <summary>
        /// Consumes the nested content of a skipped playlist. Only item elements may appear inside,
        /// and their end tags are passed over. The one other end-tag name allowed ends the skip;
        /// any other end tag or unexpected node throws.
        /// </summary>
        private void SkipItemContent()
        {
            while (ReadNode(reader))
            {
                XmlNodeType nodeType = GetNodeType(reader);
                if (nodeType == XmlNodeType.Element)
                {
                    if (StringsDiffer(GetNodeName(reader), ItemElementName))
                    {
                        throw new XmlException((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56558), GetNodeName(reader)));
                    }
                }
                else if (nodeType != XmlNodeType.Comment)
                {
                    switch (nodeType)
                    {
                    case XmlNodeType.Whitespace:
                        break;
                    case XmlNodeType.EndElement:
                        if (StringsAreEqual(GetNodeName(reader), ItemElementName))
                        {
                            break;
                        }
                        if (!StringsAreEqual(GetNodeName(reader), LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56624)))
                        {
                            throw new XmlException((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56644), GetNodeName(reader)));
                        }
                        return;
                    default:
                        throw new XmlException((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56710), GetNodeType(reader).ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Matches the text exactly and case-sensitively against four state names. Any other text,
        /// including null, a differing case or other state names, yields Ready. For example,
        /// "Completed" gives Completed, but "completed" gives Ready.
        /// </summary>
        private DliItem.ItemState ParseState(string text)
        {
            if (StringEquals(DliItem.ItemState.Ready.ToString(), text))
            {
                return DliItem.ItemState.Ready;
            }
            if (StringEquals(DliItem.ItemState.Completed.ToString(), text))
            {
                return DliItem.ItemState.Completed;
            }
            if (StringEquals(DliItem.ItemState.Failed.ToString(), text))
            {
                return DliItem.ItemState.Failed;
            }
            if (StringEquals(DliItem.ItemState.Cancelled.ToString(), text))
            {
                return DliItem.ItemState.Cancelled;
            }
            return DliItem.ItemState.Ready;
        }

        /// <summary>
        /// Builds the name list on each call and compares names with ordinal string equality. The
        /// root element's name is not included.
        /// </summary>
        private bool IsKnownElement(string name)
        {
            string[] names = new string[]
            {
                (string)PlaylistElementName,
                (string)SubItemElementName,
                (string)VideoElementName,
                (string)ImageElementName,
                (string)ErrorElementName,
                (string)StatusElementName,
                (string)ItemElementName
            };
            List<string> known = new List<string>(names);
            return known.IndexOf(name) != -1;
        }

        /// <summary>
        /// int.TryParse overwrites the -1 with 0 when parsing fails. So "abc" or null yields 0, and
        /// "7" yields 7.
        /// </summary>
        private void ParseInt(string text, out int value)
        {
            value = -1;
            try
            {
                int.TryParse(text, out value);
            }
            catch (Exception)
            {
                throw new XmlException((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56756), text));
            }
        }

        /// <summary>
        /// Rewrites the whole list. It empties the folder, recreates it, and writes Completed
        /// entries from Items followed by view items before CurrentItem, newest index first. Write
        /// errors are logged and may leave a partial file.
        /// </summary>
        public void Save2()
        {
            if (logger.IsInfoEnabled)
            {
                logger.Info(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56794));
            }
            // Deleting first clears out the XML and images from the previous save, so each save
            // produces a fresh set of image files.
            FileUtils.EmptyDirectory(listFolder, null);
            try
            {
                // Directory.CreateDirectory succeeds if the folder already exists. A failure here
                // ends the save before the file is opened.
                CreateDirectory(listFolder);
            }
            catch (Exception)
            {
                if (logger.IsErrorEnabled)
                {
                    logger.Error((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56814), listFolder));
                }
                return;
            }
            try
            {
                using (XmlTextWriter writer = new XmlTextWriter(listFilePath, null))
                {
                    WriteDocumentStart(writer);
                    // Writes the version attribute on the root; the root is closed at the end.
                    WriteStartElement2(writer, RootElementName);
                    WriteAttribute(writer, VersionAttributeName, ListVersion);
                    for (int i = 0; i < GetCount(Items); i++)
                    {
                        DliItem item = Items[i];
                        // WriteItemStart returns false only before it writes anything, so skipping
                        // the end element here keeps the document balanced.
                        if (item.State == DliItem.ItemState.Completed && WriteItemStart(writer, item))
                        {
                            WriteSubItems(writer, item);
                            WriteFullEndElement2(writer);
                        }
                    }
                    int index;
                    if (CurrentItem != null)
                    {
                        // IndexOf minus one starts just before the current item. For five view
                        // items with CurrentItem at index 3, indices 2, 1 and 0 are written. If
                        // CurrentItem is not in the view, IndexOf gives -1, the start becomes -2,
                        // and nothing is written.
                        index = viewItems.IndexOf(CurrentItem) - 1;
                    }
                    else
                    {
                        index = viewItems.Count - 1;
                    }
                    for (; index >= 0; index--)
                    {
                        DliItem viewItem = viewItems[index];
                        // Items already written in the first pass are skipped, so an item that is
                        // in both lists appears only once. The count check avoids searching an
                        // empty list.
                        if (GetCount(Items) > 0 && Items.IndexOf(viewItem) >= 0)
                        {
                            continue;
                        }
                        // Unlike the first pass, view items are written in any state. ReadItem
                        // later keeps only the Completed and Ready ones.
                        if (WriteItemStart(writer, viewItem))
                        {
                            WriteSubItems(writer, viewItem);
                            WriteFullEndElement2(writer);
                        }
                    }
                    // Closes the root with an explicit end tag, then flushes before the using
                    // block disposes the writer.
                    WriteFullEndElement2(writer);
                    FlushWriter(writer);
                }
            }
            catch (Exception ex)
            {
                // An exception is logged here after part of the document may already be on disk.
                if (logger.IsErrorEnabled)
                {
                    logger.Error((string)ConcatStrings(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56846), GetExceptionMessage(ex)));
                }
            }
            if (logger.IsInfoEnabled)
            {
                logger.Info(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56906));
            }
        }

        /// <summary>
        /// Writes one element per sub-item of a multi-item whose info is available. Sub-items in
        /// the Opening state are saved as Cancelled with empty details. Sub-items that are neither
        /// Opening nor yield info are left out.
        /// </summary>
        private void WriteSubItems(XmlTextWriter writer, DliItem playlist)
        {
            DliItemInfo info;
            if (!ItemInfoAccessor.Ih3pE0Dy5Dc8RBUXj7.XYMNPXnaAk(playlist, out info))
            {
                return;
            }
            // Single items and playlists without a sub-item list produce no child elements.
            if (!playlist.IsMultiItem || info.SubItems == null)
            {
                return;
            }
            foreach (DliItem subItem in info.SubItems)
            {
                DliItemInfo subInfo;
                if (subItem.State == DliItem.ItemState.Opening)
                {
                    WriteStartElement2(writer, ItemElementName);
                    WriteAttribute(writer, KindAttributeName, LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56926));
                    // Opening sub-items get a state of Cancelled, and their status attribute is
                    // the current time, formatted with a fixed format string.
                    WriteAttribute(writer, StateAttributeName, DliItem.ItemState.Cancelled.ToString());
                    WriteAttribute(writer, UrlAttributeName, subItem.Url);
                    WriteAttribute(writer, TitleAttributeName, subItem.Title);
                    WriteAttribute(writer, DurationAttributeName, string.Empty);
                    WriteAttribute(writer, SelectedFormatAttributeName, string.Empty);
                    WriteAttribute(writer, ImageAttributeName, string.Empty);
                    WriteAttribute(writer, StatusAttributeName, GetNow().ToString(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56932)));
                    WriteAttribute(writer, OutputFileNameAttributeName, string.Empty);
                    WriteEndElement2(writer);
                }
                else if (ItemInfoAccessor.Ih3pE0Dy5Dc8RBUXj7.XYMNPXnaAk(subItem, out subInfo))
                {
                    WriteStartElement2(writer, ItemElementName);
                    WriteAttribute(writer, StateAttributeName, subItem.State.ToString());
                    WriteAttribute(writer, UrlAttributeName, subItem.Url);
                    WriteAttribute(writer, TitleAttributeName, subItem.Title);
                    WriteAttribute(writer, DurationAttributeName, subItem.Duration);
                    WriteAttribute(writer, SelectedFormatAttributeName, subItem.SelectedFormat);
                    WriteAttribute(writer, EstimatedSizeAttributeName, subItem.EstimatedSize);
                    // The image file name is built from the title made safe for file names.
                    // AppendIndexToFileName is applied to that path, so same-titled items in one
                    // save do not reuse a file.
                    string imageName = (string)FormatText3(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56960), FileUtils.MakeSafeName(subItem.Title), LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56976));
                    string imagePath = (string)CombinePath(listFolder, imageName);
                    string uniqueImagePath = FileUtils.AppendIndexToFileName(imagePath);
                    // Saving a null image throws. It is caught, and the empty attribute makes the
                    // load side's image read fail and be ignored.
                    try
                    {
                        SaveImage(subItem.Image, uniqueImagePath);
                        WriteAttribute(writer, ImageAttributeName, uniqueImagePath);
                    }
                    catch (Exception)
                    {
                        WriteAttribute(writer, ImageAttributeName, string.Empty);
                    }
                    // The two literals written here are the ones read back by ReadItemAttributes,
                    // where only the value 1 counts as checked.
                    WriteAttribute(writer, CheckedAttributeName, subItem.Checked ? LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56994) : LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(56988));
                    WriteAttribute(writer, StatusAttributeName, subItem.Status);
                    WriteAttribute(writer, OutputFileNameAttributeName, subInfo.OutputFullFileName);
                    // Error details are written only for Failed sub-items, and the download date
                    // only for Completed ones. Other states omit those attributes, so they read
                    // back as defaults.
                    if (subItem.State == DliItem.ItemState.Failed)
                    {
                        WriteAttribute(writer, LastErrorAttributeName, subInfo.LastError.ToString());
                        WriteAttribute(writer, LastErrorMessageAttributeName, subInfo.LastErrorMessage);
                    }
                    if (subItem.State == DliItem.ItemState.Completed)
                    {
                        WriteAttribute(writer, DownloadDateAttributeName, subInfo.DownloadDate.ToString());
                    }
                    // Sub-items have only attributes, so this produces a self-closing element.
                    // ReadPlaylist therefore sees no end tag for them.
                    WriteEndElement2(writer);
                }
            }
        }

        /// <summary>
        /// Writes an entry's start tag and attributes but leaves the element open for the caller.
        /// It returns false without writing anything when no info is available.
        /// </summary>
        private bool WriteItemStart(XmlTextWriter writer, DliItem item)
        {
            // Opening items are saved as plain Ready entries with no image, status or output. On
            // the next load they return only as URLs in urls.
            if (item.State == DliItem.ItemState.Opening)
            {
                WriteStartElement2(writer, ItemElementName);
                WriteAttribute(writer, KindAttributeName, LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57000));
                WriteAttribute(writer, StateAttributeName, DliItem.ItemState.Ready.ToString());
                WriteAttribute(writer, UrlAttributeName, item.Url);
                WriteAttribute(writer, TitleAttributeName, item.Title);
                WriteAttribute(writer, DurationAttributeName, item.Duration);
                WriteAttribute(writer, SelectedFormatAttributeName, item.SelectedFormat);
                WriteAttribute(writer, ImageAttributeName, string.Empty);
                WriteAttribute(writer, StatusAttributeName, string.Empty);
                WriteAttribute(writer, OutputFileNameAttributeName, string.Empty);
                return true;
            }
            DliItemInfo info;
            if (!ItemInfoAccessor.Ih3pE0Dy5Dc8RBUXj7.XYMNPXnaAk(item, out info))
            {
                return false;
            }
            // Multi-items use the playlist element name and a kind attribute different from single
            // items. ReadItem depends on that kind to choose ReadPlaylist.
            WriteStartElement2(writer, item.IsMultiItem ? PlaylistElementName : ItemElementName);
            WriteAttribute(writer, KindAttributeName, item.IsMultiItem ? LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57012) : LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57006));
            WriteAttribute(writer, StateAttributeName, item.State.ToString());
            WriteAttribute(writer, UrlAttributeName, item.Url);
            WriteAttribute(writer, TitleAttributeName, item.Title);
            WriteAttribute(writer, EstimatedSizeAttributeName, item.EstimatedSize);
            if (item.IsMultiItem)
            {
                WriteAttribute(writer, VideoCountAttributeName, item.VideoCount.ToString());
                string checkedCount;
                // Without a checked sub-item list, a fixed literal is written in place of a count.
                if (info.CheckedSubItems != null)
                {
                    checkedCount = GetCount(info.CheckedSubItems).ToString();
                }
                else
                {
                    checkedCount = LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57018);
                }
                WriteAttribute(writer, CheckedSubItemCountAttributeName, checkedCount);
                WriteAttribute(writer, DurationAttributeName, item.Duration);
                WriteAttribute(writer, DefaultFormatAttributeName, info.DefaultFormatForPlaylist.ToString());
            }
            else
            {
                WriteAttribute(writer, DurationAttributeName, item.Duration);
                WriteAttribute(writer, SelectedFormatAttributeName, item.SelectedFormat);
            }
            // Everything from building the image name to saving it sits in one try. Any failure,
            // such as a missing image, writes an empty image attribute and the save continues.
            try
            {
                string imageName = (string)FormatText3(LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57024), FileUtils.MakeSafeName(item.Title), LocalizedStrings.exrURy9mEymYZF1NBb.APWvdcy8yH(57040));
                string imagePath = (string)CombinePath(listFolder, imageName);
                string uniqueImagePath = FileUtils.AppendIndexToFileName(imagePath);
                SaveImage(item.Image, uniqueImagePath);
                WriteAttribute(writer, ImageAttributeName, uniqueImagePath);
            }
            catch (Exception)
            {
                WriteAttribute(writer, ImageAttributeName, string.Empty);
            }
            WriteAttribute(writer, StatusAttributeName, item.Status);
            WriteAttribute(writer, OutputFileNameAttributeName, info.OutputFullFileName);
            if (item.State == DliItem.ItemState.Failed)
            {
                WriteAttribute(writer, LastErrorAttributeName, info.LastError.ToString());
                WriteAttribute(writer, LastErrorMessageAttributeName, info.LastErrorMessage);
            }
            if (item.State == DliItem.ItemState.Completed)
            {
                WriteAttribute(writer, DownloadDateAttributeName, info.DownloadDate.ToString());
            }
            // The element is still open; Save2 writes sub-items and then closes it.
            return true;
        }

        /// <summary>
        /// The helpers below cast their object arguments to the expected type. Passing the wrong
        /// type throws InvalidCastException.
        /// </summary>
        internal static object GetMemberName(object e)
        {
            return ((System.Reflection.MemberInfo)e).Name;
        }

        internal static object CombinePath(object e, object m)
        {
            return System.IO.Path.Combine((string)e, (string)m);
        }

        internal static object ConcatStrings(object e, object m)
        {
            return string.Concat((string)e, (string)m);
        }

        /// <summary>
        /// File.Exists returns false rather than throwing for null, empty or invalid paths.
        /// </summary>
        internal static bool FileExists(object e)
        {
            return System.IO.File.Exists((string)e);
        }

        internal static bool EndsWithText(object e, object m)
        {
            return ((string)e).EndsWith((string)m);
        }

        internal static object ToCharArray2(object e)
        {
            return ((string)e).ToCharArray();
        }

        internal static object TrimEndChars(object e, object m)
        {
            return ((string)e).TrimEnd((char[])m);
        }

        internal static object GetFileNameOf(object e)
        {
            return System.IO.Path.GetFileName((string)e);
        }

        /// <summary>
        /// Directory.Move throws IOException when the destination already exists.
        /// </summary>
        internal static void MoveDirectory(object e, object m)
        {
            System.IO.Directory.Move((string)e, (string)m);
        }

        internal static object GetExceptionMessage(object e)
        {
            return ((Exception)e).Message;
        }

        internal static bool IsNullOrEmptyText(object e)
        {
            return string.IsNullOrEmpty((string)e);
        }

        internal static void ClearList(object e)
        {
            ((List<DliItem>)e).Clear();
        }

        internal static object FormatText(object e, object m)
        {
            return string.Format((string)e, m);
        }

        internal static void CloseReader(object e)
        {
            ((XmlReader)e).Close();
        }

        internal static bool ReadNode(object e)
        {
            return ((XmlReader)e).Read();
        }

        internal static XmlNodeType GetNodeType(object e)
        {
            return ((XmlReader)e).NodeType;
        }

        internal static bool IsStartElementNamed(object e, object m)
        {
            return ((XmlReader)e).IsStartElement((string)m);
        }

        internal static object GetNodeName(object e)
        {
            return ((XmlReader)e).Name;
        }

        internal static object GetAttributeValue(object e, object m)
        {
            return ((XmlReader)e).GetAttribute((string)m);
        }

        /// <summary>
        /// Calls Equals on the first argument, so the first argument must not be null. The second
        /// may be null and then simply compares unequal.
        /// </summary>
        internal static bool StringEquals(object e, object m)
        {
            return ((string)e).Equals((string)m);
        }

        /// <summary>
        /// Application.DoEvents processes all pending window messages on the calling thread before
        /// returning.
        /// </summary>
        internal static void ProcessUiEvents()
        {
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Disposing the image loaded by FromFile releases its hold on the file. The caller owns
        /// the returned Bitmap.
        /// </summary>
        internal static object LoadImageFromFile(object e)
        {
            using (System.Drawing.Image image = System.Drawing.Image.FromFile((string)e))
                return new System.Drawing.Bitmap(image);
        }

        internal static bool IsEmptyElement(object e)
        {
            return ((XmlReader)e).IsEmptyElement;
        }

        /// <summary>
        /// Unlike StringEquals, the == operator accepts null on either side.
        /// </summary>
        internal static bool StringsAreEqual(object e, object m)
        {
            return (string)e == (string)m;
        }

        internal static bool StringsDiffer(object e, object m)
        {
            return (string)e != (string)m;
        }

        internal static object CreateDirectory(object e)
        {
            return System.IO.Directory.CreateDirectory((string)e);
        }

        internal static void WriteDocumentStart(object e)
        {
            ((XmlWriter)e).WriteStartDocument();
        }

        internal static void WriteStartElement2(object e, object m)
        {
            ((XmlWriter)e).WriteStartElement((string)m);
        }

        internal static void WriteAttribute(object e, object m, object o)
        {
            ((XmlWriter)e).WriteAttributeString((string)m, (string)o);
        }

        internal static void WriteFullEndElement2(object e)
        {
            ((XmlWriter)e).WriteFullEndElement();
        }

        /// <summary>
        /// Throws InvalidCastException for anything other than a List&lt;DliItem&gt;.
        /// </summary>
        internal static int GetCount(object e)
        {
            return ((List<DliItem>)e).Count;
        }

        internal static void FlushWriter(object e)
        {
            ((XmlWriter)e).Flush();
        }

        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        internal static object FormatText3(object e, object m, object o)
        {
            return string.Format((string)e, m, o);
        }

        internal static void SaveImage(object e, object m)
        {
            ((System.Drawing.Image)e).Save((string)m);
        }

        internal static void WriteEndElement2(object e)
        {
            ((XmlWriter)e).WriteEndElement();
        }
    }
}
