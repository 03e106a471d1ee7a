/*
 * Saves the download list to an XML file, with thumbnail images beside it in one folder, and reads
 * it back. SaveList empties the folder, then writes the items in RestoredItems followed by the
 * not-yet-restored items of the shared item collection. Each item is an element whose attributes
 * hold its state, URL, title, format, size, thumbnail path and error details, and multi-items nest
 * their sub-items as child elements. LoadList walks the file node by node and rejects unexpected
 * nodes. Items saved as Ready only add their URL to a URL list, while Completed, Cancelled and
 * Failed items are rebuilt as DliItem objects in RestoredItems. LoadList must run before
 * RestoreUrls or GetUrlsText.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using AlnoZa.Controls;
using AlnoZa.Utils;

namespace FreeYouTubeToMP3Converter
{
	/// <summary>
	/// Provides a way to serialize and deserialize download list to/from file.
	/// </summary>
	internal class DownloadListSerializer
	{
		/// <summary>
		/// Element and attribute names of the saved file. The writer and every reader method use
		/// these same fields, so changing a value changes both sides, and files written with the
		/// earlier names stop matching.
		/// </summary>
		public static readonly string RootElement = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38452);
		public static readonly string VersionAttribute = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38470);
		public static readonly string Item = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38488);
		public static readonly string MultiItem = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38502);
		public static readonly string ReservedElement1 = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38522);
		public static readonly string ReservedElement2 = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38548);
		public static readonly string ReservedElement3 = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38578);
		public static readonly string ReservedElement4 = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38604);
		public static readonly string ReservedElement5 = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38620);
		public static readonly string ReservedAttribute = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38642);
		public static readonly string VideoItemsCount = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38658);
		public static readonly string VideoCheckedCount = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38696);
		public static readonly string VideoEstimatedSize = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38736);
		public static readonly string VideoDefaultFormatForPlaylist = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38766);
		public static readonly string ItemType = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38822);
		public static readonly string VideoItemState = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38834);
		public static readonly string VideoConversionState = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38848);
		public static readonly string VideoItemUrl = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38864);
		public static readonly string VideoItemTitle = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38874);
		public static readonly string VideoDuration = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38888);
		public static readonly string VideoSelectedFormat = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38908);
		public static readonly string VideoThumbnailImageFile = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38924);
		public static readonly string VideoOutputFileName = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38946);
		public static readonly string VideoDownloadStatus = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38970);
		public static readonly string VideoErrorCode = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38988);
		public static readonly string VideoErrorMessage = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(39010);

		/// <summary>
		/// Filled by ReadList with the Completed, Cancelled and Failed items from the file.
		/// SaveList writes these first, then uses the list to skip the same objects when it walks
		/// the item collection.
		/// </summary>
		public List<DliItem> RestoredItems = new List<DliItem>();

		/// <summary>
		/// Static and created by the first constructor call, so all instances share one logger.
		/// </summary>
		private static ILogWriter logger;
		private static readonly string DownloadListSub = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(39038);
		private static readonly string FormatVersion = FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(39056);

		/// <summary>
		/// The folder is the caller's folder plus DownloadListSub, and the file sits inside it.
		/// SaveList and RemoveList empty this whole folder, thumbnails included.
		/// </summary>
		private string dowloadListFolder;
		private string dowloadListFilePath;
		private XmlTextReader xmlReader;
		/// <summary>
		/// Null until ReadList runs, so RestoreUrls and GetUrlsText need LoadList to have been
		/// called first.
		/// </summary>
		private List<string> loadedUrls;
		/// <summary>
		/// Item collection passed in by the caller. SaveList reads items from it by index and never
		/// changes it.
		/// </summary>
		private DliView.DliItemCollection itemCollection;

		/// <summary>
		/// Marks a cut-off in the item collection. When set, SaveList writes only the items before
		/// it, and skips this item and every item after it.
		/// </summary>
		public DliItem CurrentItem { get; set; }

		public DownloadListSerializer(DliView.DliItemCollection itemCollection, string dowloadListFolder)
		{
			// Only the first instance creates the shared logger. Later instances reuse it.
			if (logger == null)
			{
				logger = AlnoZa.AppFx.Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.Name);
			}

			this.itemCollection = itemCollection;
			this.dowloadListFolder = Path.Combine(dowloadListFolder, DownloadListSub);
			this.dowloadListFilePath = Path.Combine(this.dowloadListFolder, String.Concat(DownloadListSub, FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(36740)));

			// An existing list at the new location wins, and the migration below is skipped.
			if (File.Exists(this.dowloadListFilePath))
			{
				return;
			}

			// Migration step: if a list exists under an older root built from the AppData path,
			// the whole old folder is moved to the new location. Directory.Move throws when the
			// target already exists or the volumes differ. The catch below only logs the error, so
			// construction never fails because of this step.
			try
			{
				string oldRoot = String.Concat(FileUtils.GetDvsPath(FileUtils.DvsFolderType.AppData, FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(36752)), FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(36768));

				// When the folder ends with the fixed suffix, the listed characters are trimmed
				// from its end before Path.GetFileName takes the last segment. That segment is
				// then used as the sub-folder name under the old root.
				string folder = dowloadListFolder.EndsWith(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(36774))
					? dowloadListFolder.TrimEnd(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(36780).ToCharArray())
					: dowloadListFolder;
				string name = Path.GetFileName(folder);

				string oldListFolder = Path.Combine(Path.Combine(oldRoot, name), DownloadListSub);
				string oldListFilePath = Path.Combine(oldListFolder, String.Concat(DownloadListSub, FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(36786)));

				if (File.Exists(oldListFilePath))
				{
					Directory.Move(oldListFolder, this.dowloadListFolder);
				}
			}
			catch (Exception ex)
			{
				logger.Error(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(36798), ex.Message));
			}
		}

		/// <summary>
		/// Returns urls of the items that were saved as ready to download.
		/// </summary>
		/// <returns></returns>
		public IList<string> RestoreUrls()
		{
			// Read-only view over the URLs of items saved as Ready, in file order.
			return loadedUrls.AsReadOnly();
		}

		/// <summary>
		/// Returns urls of the items that were saved as ready to download, joined into one text.
		/// </summary>
		public string GetUrlsText()
		{
			// Starts as null, so an empty URL list returns null rather than an empty string.
			string urlsText = null;

			foreach (string url in loadedUrls)
			{
				// A separator is added only after non-empty text. For example, ["a", "b"] gives
				// "a\r\nb", while ["", "b"] gives just "b" because the empty first URL leaves the
				// text empty.
				if (!String.IsNullOrEmpty(urlsText))
				{
					urlsText = urlsText + "\r\n";
				}
				urlsText = urlsText + url;
			}

			return urlsText;
		}

		public void ClearRestoredItems()
		{
			// After this, SaveList writes only items from the item collection. Clearing
			// CurrentItem also removes the cut-off, so the whole collection is walked.
			RestoredItems.Clear();
			CurrentItem = null;
		}

		/// <summary>
		/// Removes list previously saved by serializer instance.
		/// </summary>
		public void RemoveList()
		{
			if (logger.IsInfoEnabled)
			{
				logger.Info(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(36882));
			}

			// Deletes everything in the list folder, both the XML file and the saved thumbnails.
			FileUtils.EmptyDirectory(dowloadListFolder, null);
		}

		/// <summary>
		/// Loads previously saved download list.
		/// </summary>
		public void LoadList()
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(36924));
			}

			// ReadList catches parse failures itself. A broken file leaves RestoredItems empty
			// instead of throwing.
			ReadList();

			if (logger.IsDebugEnabled)
			{
				logger.Debug(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(36942));
			}
		}

		private void ReadList()
		{
			try
			{
				// DTD processing is prohibited, so a file that contains a DTD raises an
				// XmlException. That exception is caught below like any other parse error.
				xmlReader = new XmlTextReader(dowloadListFilePath);
				xmlReader.DtdProcessing = DtdProcessing.Prohibit;
			}
			catch (Exception ex)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug(String.Format(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(36960), ex.Message));
				}
			}

			try
			{
				try
				{
					// A new URL list is created on every load. The catch blocks clear only
					// RestoredItems, so URLs collected before a failure stay in loadedUrls.
					loadedUrls = new List<string>();
					RestoredItems.Clear();
					ReadXmlDeclaration();
					// The reads must happen in this order: declaration, then root start element,
					// then the items. Each step checks the node the previous step left the reader
					// on.
					ReadStartElement(RootElement);
					ReadItems();
				}
				catch (XmlException ex)
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug(String.Format(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37118), ex.Message));
					}
					RestoredItems.Clear();
				}
				catch
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37276));
					}
					RestoredItems.Clear();
				}
			}
			finally
			{
				// Closing the reader releases the file, so a later SaveList can empty the folder.
				xmlReader.Close();
			}
		}

		private void ReadXmlDeclaration()
		{
			// The first node must be the XML declaration. XmlTextWriter.WriteStartDocument in
			// SaveList writes one, so lists saved by this class pass this check.
			xmlReader.Read();
			if (xmlReader.NodeType != XmlNodeType.XmlDeclaration)
			{
				throw new XmlException(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37358));
			}
		}

		private void ReadStartElement(string name)
		{
			// IsStartElement first calls MoveToContent, which skips whitespace and comments. The
			// check therefore passes even if such nodes come before the root element.
			xmlReader.Read();
			if (!xmlReader.IsStartElement(name))
			{
				throw new XmlException(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37420), name));
			}
		}

		private void ReadItems()
		{
			// Set only when the root end tag is seen. A file cut off before that end tag fails the
			// check after the loop, and the whole restore is dropped.
			bool rootClosed = false;

			while (xmlReader.Read())
			{
				XmlNodeType nodeType = xmlReader.NodeType;

				if (nodeType == XmlNodeType.Element)
				{
					// Only the seven names from IsKnownElement may open an item. Any other element
					// aborts the load through an XmlException.
					if (!IsKnownElement(xmlReader.Name))
					{
						throw new XmlException(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37490), xmlReader.Name));
					}

					int itemType;
					// A missing or non-numeric type attribute parses to 0, so such an element is
					// read as a single video item.
					ParseInt(xmlReader.GetAttribute(ItemType), out itemType);
					ReadItem(itemType);
				}
				else if (nodeType != XmlNodeType.Comment)
				{
					switch (nodeType)
					{
						case XmlNodeType.Whitespace:
							break;
						// SaveList closes top-level items with WriteFullEndElement, so single
						// items arrive with explicit end tags. These known end tags are ignored
						// here, and only the root end tag marks the file as complete.
						case XmlNodeType.EndElement:
							if (!IsKnownElement(xmlReader.Name))
							{
								if (!xmlReader.Name.Equals(RootElement))
								{
									throw new XmlException(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37544), xmlReader.Name));
								}
								rootClosed = true;
							}
							break;
						default:
							throw new XmlException(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37594), xmlReader.NodeType.ToString()));
					}
				}

				// Pumps pending window messages between nodes, so the UI stays responsive while a
				// long list loads.
				Application.DoEvents();
			}

			if (!rootClosed)
			{
				throw new XmlException(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37640));
			}
		}

		private void ReadItem(int itemType)
		{
			// The state is read before anything else, because it decides whether the item is only
			// a URL to reload or a finished entry to rebuild.
			DliItem.ItemState state = ParseItemState(xmlReader.GetAttribute(VideoItemState));

			if (state == DliItem.ItemState.Ready)
			{
				loadedUrls.Add(xmlReader.GetAttribute(VideoItemUrl));

				// For a Ready multi-item, the child elements must still be consumed so that the
				// outer loop resumes after them. Their contents are discarded.
				if (itemType > 0)
				{
					SkipPlaylistItems();
				}
				return;
			}

			// Only finished states are rebuilt as items. ParseItemState returns just four states,
			// and Ready was handled above.
			if (state != DliItem.ItemState.Completed && state != DliItem.ItemState.Cancelled && state != DliItem.ItemState.Failed)
			{
				return;
			}

			DliItem item = new DliItem(xmlReader.GetAttribute(VideoItemUrl));
			item.State = state;

			// Type 0 is a single video and type 1 a multi-item. Any other number restores the item
			// with only its URL and state.
			if (itemType == 0)
			{
				ReadVideoItem(item, false);
			}
			else if (itemType == 1)
			{
				ReadPlaylistItem(item);
			}

			RestoredItems.Add(item);
		}

		/// <summary>
		/// Fills a DliItem from the attributes of the current element without moving the reader, so
		/// the caller's loop keeps its position. Sub-items of a multi-item also take their checked
		/// flag and their own state from the element.
		/// </summary>
		private void ReadVideoItem(DliItem item, bool belongsToPlaylist)
		{
			string title = xmlReader.GetAttribute(VideoItemTitle);
			string duration = xmlReader.GetAttribute(VideoDuration);
			string selectedFormat = xmlReader.GetAttribute(VideoSelectedFormat);
			string thumbnailFile = xmlReader.GetAttribute(VideoThumbnailImageFile);
			string status = xmlReader.GetAttribute(VideoConversionState);
			string outputFileName = xmlReader.GetAttribute(VideoOutputFileName);
			string errorMessage = xmlReader.GetAttribute(VideoErrorMessage);
			string estimatedSize = xmlReader.GetAttribute(VideoEstimatedSize);
			uint errorCode = 0;

			item.Title = title;
			item.Duration = duration;
			item.SelectedFormat = selectedFormat;
			item.EstimatedSize = estimatedSize;

			try
			{
				// A missing error code leaves 0. A missing or unreadable thumbnail makes
				// Image.FromFile throw, which leaves item.Image unset. The error code is parsed
				// first, so it is kept even when the image fails.
				uint.TryParse(xmlReader.GetAttribute(VideoErrorCode), out errorCode);
				using (Image image = Image.FromFile(thumbnailFile))
					item.Image = new Bitmap(image);
			}
			catch (Exception)
			{
			}

			DliItemInfo info = new DliItemInfo();
			info.InfoDetectedSuccessfully = true;
			info.BelongsToPlaylist = belongsToPlaylist;
			info.OutputFullFileName = outputFileName;

			if (belongsToPlaylist)
			{
				int downloadStatus;
				ParseInt(xmlReader.GetAttribute(VideoDownloadStatus), out downloadStatus);
				// The writer stores a fixed flag string here. Only a value that parses to 1 counts
				// as checked, and a missing attribute parses to 0, which means unchecked.
				item.Checked = downloadStatus == 1;
				item.State = ParseItemState(xmlReader.GetAttribute(VideoItemState));
			}

			item.Status = status;

			// A failed item saved without status text gets the detection error text, so it still
			// counts as a fatal failure in the check below.
			if (item.State == DliItem.ItemState.Failed && String.IsNullOrEmpty(item.Status))
			{
				item.Status = FreeAllDownload.StringResources.DetectionError;
			}

			// Only these three error texts mark the item as failed fatally. Any other saved
			// status, such as a timestamp written for a sub-item that was still opening, leaves
			// the flag unset.
			if (item.Status.Equals(FreeAllDownload.StringResources.DetectionError) ||
				item.Status.Equals(FreeAllDownload.StringResources.DownloadingError) ||
				item.Status.Equals(FreeAllDownload.StringResources.ConversionError))
			{
				item.IsFailedFatally = true;
			}

			// The error code and message were written only for Failed items. For other states they
			// restore as 0 and null.
			info.LastError = errorCode;
			info.LastErrorMessage = errorMessage;
			item.UserData = info;
		}

		private void ReadPlaylistItem(DliItem item)
		{
			// The parent's attributes must be read before the reader moves on to the children,
			// because each Read leaves the parent element behind.
			DliItemInfo info = ReadPlaylistInfo(item);

			// An empty multi-item element has no child nodes and no end tag. Reading on would
			// consume the next top-level item.
			if (xmlReader.IsEmptyElement)
			{
				return;
			}

			while (xmlReader.Read())
			{
				XmlNodeType nodeType = xmlReader.NodeType;

				if (nodeType == XmlNodeType.Element)
				{
					if (!IsKnownElement(xmlReader.Name))
					{
						throw new XmlException(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37748), xmlReader.Name));
					}

					// The sub-item URL comes from a fixed attribute name. ReadVideoItem is called
					// with belongsToPlaylist set, so it also applies the checked flag and the
					// sub-item's own state.
					DliItem subItem = new DliItem(xmlReader.GetAttribute(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37738)));
					ReadVideoItem(subItem, true);
					info.AddSubItem(subItem);
				}
				else if (nodeType != XmlNodeType.Comment)
				{
					switch (nodeType)
					{
						case XmlNodeType.Whitespace:
							break;
						case XmlNodeType.EndElement:
							// The multi-item's end tag ends this item, and it is consumed here.
							// Sub-item end tags are skipped, and any other end tag aborts the
							// load.
							if (xmlReader.Name == MultiItem)
							{
								return;
							}
							if (xmlReader.Name != Item)
							{
								throw new XmlException(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37802), xmlReader.Name));
							}
							break;
						default:
							throw new XmlException(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37852), xmlReader.NodeType.ToString()));
					}
				}

				Application.DoEvents();
			}
		}

		private DliItemInfo ReadPlaylistInfo(DliItem item)
		{
			string title = xmlReader.GetAttribute(VideoItemTitle);
			string thumbnailFile = xmlReader.GetAttribute(VideoThumbnailImageFile);
			string status = xmlReader.GetAttribute(VideoConversionState);
			string estimatedSize = xmlReader.GetAttribute(VideoEstimatedSize);
			string duration = xmlReader.GetAttribute(VideoDuration);
			// Counts and the default format stay 0 when their attributes are missing or not
			// numeric.
			int videoCount = 0;
			int checkedVideoCount = 0;
			int defaultFormat = 0;
			string outputFolder = xmlReader.GetAttribute(VideoOutputFileName);
			string selectedFormat = xmlReader.GetAttribute(VideoSelectedFormat);
			string errorMessage = xmlReader.GetAttribute(VideoErrorMessage);
			uint errorCode = 0;

			try
			{
				uint.TryParse(xmlReader.GetAttribute(VideoErrorCode), out errorCode);
				// The numbers are parsed before the thumbnail is loaded, so a failing
				// Image.FromFile does not discard them.
				int.TryParse(xmlReader.GetAttribute(VideoItemsCount), out videoCount);
				int.TryParse(xmlReader.GetAttribute(VideoCheckedCount), out checkedVideoCount);
				int.TryParse(xmlReader.GetAttribute(VideoDefaultFormatForPlaylist), out defaultFormat);
				using (Image image = Image.FromFile(thumbnailFile))
					item.Image = new Bitmap(image);
			}
			catch (Exception)
			{
			}

			item.Kind = DliItem.ItemKind.Playlist;
			item.Title = title;
			item.VideoCount = videoCount;
			item.CheckedVideoCount = checkedVideoCount;
			item.Duration = duration;
			item.EstimatedSize = estimatedSize;
			item.SelectedFormat = selectedFormat;
			// The state read here overwrites the one ReadItem already set, taken from the same
			// attribute.
			item.State = ParseItemState(xmlReader.GetAttribute(VideoItemState));
			item.Status = status;

			if (item.State == DliItem.ItemState.Failed && String.IsNullOrEmpty(item.Status))
			{
				item.Status = FreeAllDownload.StringResources.DetectionError;
			}

			if (item.Status.Equals(FreeAllDownload.StringResources.DetectionError) ||
				item.Status.Equals(FreeAllDownload.StringResources.DownloadingError) ||
				item.Status.Equals(FreeAllDownload.StringResources.ConversionError))
			{
				item.IsFailedFatally = true;
			}

			DliItemInfo info = new DliItemInfo();
			info.InfoDetectedSuccessfully = true;
			info.BelongsToPlaylist = false;
			info.ItemsReadyToDownload = true;
			// The saved output attribute restores both the output folder and the full file name.
			info.OutputFolder = outputFolder;
			info.OutputFullFileName = outputFolder;
			info.LastErrorMessage = errorMessage;
			info.LastError = errorCode;
			info.DefaultFormatForPlaylist = defaultFormat;
			item.UserData = info;

			return info;
		}

		/// <summary>
		/// Consumes the children of a multi-item saved as Ready. Elements named Item and their end
		/// tags are passed over, and the loop stops at the end tag with the fixed name. Any other
		/// element, end tag or node type aborts the load.
		/// </summary>
		private void SkipPlaylistItems()
		{
			while (xmlReader.Read())
			{
				XmlNodeType nodeType = xmlReader.NodeType;

				if (nodeType == XmlNodeType.Element)
				{
					if (xmlReader.Name != Item)
					{
						throw new XmlException(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37898), xmlReader.Name));
					}
				}
				else if (nodeType != XmlNodeType.Comment)
				{
					switch (nodeType)
					{
						case XmlNodeType.Whitespace:
							break;
						case XmlNodeType.EndElement:
							if (xmlReader.Name != Item)
							{
								if (xmlReader.Name == FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37964))
								{
									return;
								}
								throw new XmlException(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(37984), xmlReader.Name));
							}
							break;
						default:
							throw new XmlException(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38050), xmlReader.NodeType.ToString()));
					}
				}
			}
		}

		/// <summary>
		/// Compares with the enum names, which the writer produced with ToString. Null, empty or
		/// any other text falls back to Ready, so such an item is treated as a URL to download
		/// again.
		/// </summary>
		private DliItem.ItemState ParseItemState(string value)
		{
			if (DliItem.ItemState.Ready.ToString().Equals(value))
			{
				return DliItem.ItemState.Ready;
			}
			if (DliItem.ItemState.Completed.ToString().Equals(value))
			{
				return DliItem.ItemState.Completed;
			}
			if (DliItem.ItemState.Failed.ToString().Equals(value))
			{
				return DliItem.ItemState.Failed;
			}
			if (DliItem.ItemState.Cancelled.ToString().Equals(value))
			{
				return DliItem.ItemState.Cancelled;
			}
			return DliItem.ItemState.Ready;
		}

		private bool IsKnownElement(string name)
		{
			// A new list of the seven accepted names is built on each call. The comparison is
			// exact and case-sensitive.
			string[] names = new string[] { MultiItem, ReservedElement1, ReservedElement2, ReservedElement3, ReservedElement4, ReservedElement5, Item };
			List<string> knownNames = new List<string>(names);
			return knownNames.IndexOf(name) != -1;
		}

		private void ParseInt(string value, out int result)
		{
			// int.TryParse always assigns its out value, 0 on failure, so the -1 never survives.
			// For example, "abc" or null gives 0 and "1" gives 1.
			result = -1;
			try
			{
				int.TryParse(value, out result);
			}
			catch (Exception)
			{
				throw new XmlException(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38096), value));
			}
		}

		/// <summary>
		/// Saves list of files to download.
		/// </summary>
		public void SaveList()
		{
			if (logger.IsInfoEnabled)
			{
				logger.Info("Saving download list...");
			}

			// The old file and its thumbnails are deleted before writing. If a step below fails,
			// the previous list is already gone.
			FileUtils.EmptyDirectory(dowloadListFolder, null);

			try
			{
				Directory.CreateDirectory(dowloadListFolder);
			}
			catch (Exception)
			{
				if (logger.IsErrorEnabled)
				{
					logger.Error(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38184), dowloadListFolder));
				}
				// Without the folder neither the file nor the thumbnails can be written, so saving
				// stops and no list is left.
				return;
			}

			try
			{
				// A null encoding makes XmlTextWriter write UTF-8 with no encoding attribute in
				// the declaration.
				using (XmlTextWriter writer = new XmlTextWriter(dowloadListFilePath, null))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement(RootElement);
					writer.WriteAttributeString(VersionAttribute, FormatVersion);

					// Restored items are written first, in their stored order. WriteItem leaves
					// the start element open when it returns true, so the sub-items must be
					// written and the element closed here.
					foreach (DliItem restoredItem in RestoredItems)
					{
						if (WriteItem(writer, restoredItem))
						{
							WriteSubItems(writer, restoredItem);
							// WriteFullEndElement forces an explicit end tag even for an item with
							// no children, which the readers skip as a known end tag.
							writer.WriteFullEndElement();
						}
					}

					// The walk runs backward from just before CurrentItem down to index 0. For
					// example, with 5 items and CurrentItem at index 2 it writes indexes 1 and 0.
					// With no CurrentItem it writes 4 down to 0. If CurrentItem is not in the
					// collection, IndexOf gives -1 and nothing is written.
					int lastIndex = CurrentItem != null ? itemCollection.IndexOf(CurrentItem) - 1 : itemCollection.Count - 1;
					for (int i = lastIndex; i >= 0; i--)
					{
						DliItem listItem = itemCollection[i];
						// Items already written from RestoredItems are skipped, so no item appears
						// twice. The count test skips the search when nothing was restored.
						if (RestoredItems.Count <= 0 || RestoredItems.IndexOf(listItem) < 0)
						{
							if (WriteItem(writer, listItem))
							{
								WriteSubItems(writer, listItem);
								writer.WriteFullEndElement();
							}
						}
					}

					// Closes the root element. The reader treats a file without this end tag as
					// broken.
					writer.WriteFullEndElement();
					writer.Flush();
				}
			}
			catch (Exception ex)
			{
				if (logger.IsErrorEnabled)
				{
					logger.Error(String.Concat(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38216), ex.Message));
				}
			}

			if (logger.IsInfoEnabled)
			{
				logger.Info("Download list successfully saved.");
			}
		}

		private void WriteSubItems(XmlTextWriter writer, DliItem item)
		{
			DliItemInfo info;
			// Nothing is written unless mmKkouoB06 supplies the item info, the item is a
			// multi-item and its sub-item list exists.
			if (!ux6ilNEjZD8YWRW9bN.S7nDONCil47wrxASdn.mmKkouoB06(item, out info))
			{
				return;
			}
			if (!item.IsMultiItem || info.SubItems == null)
			{
				return;
			}

			foreach (DliItem subItem in info.SubItems)
			{
				DliItemInfo subItemInfo;

				// A sub-item still opening has no info yet. It is saved as Cancelled with empty
				// fields, and the current time goes into the conversion-state attribute.
				if (subItem.State == DliItem.ItemState.Opening)
				{
					writer.WriteStartElement(Item);
					writer.WriteAttributeString(ItemType, FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38326));
					writer.WriteAttributeString(VideoItemState, DliItem.ItemState.Cancelled.ToString());
					writer.WriteAttributeString(VideoItemUrl, subItem.Url);
					writer.WriteAttributeString(VideoItemTitle, subItem.Title);
					writer.WriteAttributeString(VideoDuration, string.Empty);
					writer.WriteAttributeString(VideoSelectedFormat, string.Empty);
					writer.WriteAttributeString(VideoThumbnailImageFile, string.Empty);
					writer.WriteAttributeString(VideoConversionState, DateTime.Now.ToString(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38332)));
					writer.WriteAttributeString(VideoOutputFileName, string.Empty);
					writer.WriteEndElement();
				}
				else if (ux6ilNEjZD8YWRW9bN.S7nDONCil47wrxASdn.mmKkouoB06(subItem, out subItemInfo))
				{
					writer.WriteStartElement(Item);
					writer.WriteAttributeString(VideoItemState, subItem.State.ToString());
					writer.WriteAttributeString(VideoItemUrl, subItem.Url);
					writer.WriteAttributeString(VideoItemTitle, subItem.Title);
					writer.WriteAttributeString(VideoDuration, subItem.Duration);
					writer.WriteAttributeString(VideoSelectedFormat, subItem.SelectedFormat);
					writer.WriteAttributeString(VideoEstimatedSize, subItem.EstimatedSize);

					// Each thumbnail is named from the title made safe with FileUtils.MakeSafeName
					// and stored in the list folder. The final path comes from
					// FileUtils.AppendIndexToFileName.
					string thumbnailName = String.Format(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38360), FileUtils.MakeSafeName(subItem.Title), FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38376));
					string thumbnailPath = Path.Combine(dowloadListFolder, thumbnailName);
					string thumbnailFile = FileUtils.AppendIndexToFileName(thumbnailPath);

					try
					{
						// If the image is missing or cannot be saved, an empty path is written. On
						// load, the thumbnail step then fails quietly and the item has no image.
						subItem.Image.Save(thumbnailFile);
						writer.WriteAttributeString(VideoThumbnailImageFile, thumbnailFile);
					}
					catch (Exception)
					{
						writer.WriteAttributeString(VideoThumbnailImageFile, string.Empty);
					}

					// One of two fixed flag strings. ReadVideoItem counts the sub-item as checked
					// only when the value parses to 1.
					writer.WriteAttributeString(VideoDownloadStatus, subItem.Checked ? FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38394) : FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38388));
					writer.WriteAttributeString(VideoConversionState, subItem.Status);
					writer.WriteAttributeString(VideoOutputFileName, subItemInfo.OutputFullFileName);

					// Error details are written only for failed items, which matches how
					// ReadVideoItem defaults them to 0 and null.
					if (subItem.State == DliItem.ItemState.Failed)
					{
						writer.WriteAttributeString(VideoErrorCode, subItemInfo.LastError.ToString());
						writer.WriteAttributeString(VideoErrorMessage, subItemInfo.LastErrorMessage);
					}

					writer.WriteEndElement();
				}
			}
		}

		/// <summary>
		/// Opens an element and writes the item's attributes, but never closes it. A true result
		/// tells SaveList to write sub-items and the end tag. A false result means nothing was
		/// written.
		/// </summary>
		private bool WriteItem(XmlTextWriter writer, DliItem item)
		{
			// An item still opening is saved as Ready, so the next load only returns its URL for
			// download again. This path needs no item info.
			if (item.State == DliItem.ItemState.Opening)
			{
				writer.WriteStartElement(Item);
				writer.WriteAttributeString(ItemType, FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38400));
				writer.WriteAttributeString(VideoItemState, DliItem.ItemState.Ready.ToString());
				writer.WriteAttributeString(VideoItemUrl, item.Url);
				writer.WriteAttributeString(VideoItemTitle, item.Title);
				writer.WriteAttributeString(VideoDuration, item.Duration);
				writer.WriteAttributeString(VideoSelectedFormat, item.SelectedFormat);
				writer.WriteAttributeString(VideoThumbnailImageFile, string.Empty);
				writer.WriteAttributeString(VideoConversionState, string.Empty);
				writer.WriteAttributeString(VideoOutputFileName, string.Empty);
				return true;
			}

			DliItemInfo info;
			// Without item info from mmKkouoB06 the item is left out of the file entirely, and the
			// caller writes no end tag.
			if (!ux6ilNEjZD8YWRW9bN.S7nDONCil47wrxASdn.mmKkouoB06(item, out info))
			{
				return false;
			}

			// Multi-items use the MultiItem element name and a different type value. The reader
			// later relies on that element name to find where a multi-item ends.
			writer.WriteStartElement(item.IsMultiItem ? MultiItem : Item);
			writer.WriteAttributeString(ItemType, item.IsMultiItem ? FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38412) : FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38406));
			writer.WriteAttributeString(VideoItemState, item.State.ToString());
			writer.WriteAttributeString(VideoItemUrl, item.Url);
			writer.WriteAttributeString(VideoItemTitle, item.Title);
			writer.WriteAttributeString(VideoEstimatedSize, item.EstimatedSize);

			if (item.IsMultiItem)
			{
				writer.WriteAttributeString(VideoItemsCount, item.VideoCount.ToString());
				// A fixed string is written when no checked sub-items are recorded. Otherwise the
				// number of checked sub-items is written.
				writer.WriteAttributeString(VideoCheckedCount, info.CheckedSubItems == null ? FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38418) : info.CheckedSubItems.Count.ToString());
				writer.WriteAttributeString(VideoDuration, item.Duration);
				writer.WriteAttributeString(VideoDefaultFormatForPlaylist, info.DefaultFormatForPlaylist.ToString());
			}
			else
			{
				writer.WriteAttributeString(VideoDuration, item.Duration);
				writer.WriteAttributeString(VideoSelectedFormat, item.SelectedFormat);
			}

			// Building the name and saving the image share one try, so any failure in either
			// writes an empty thumbnail path instead of stopping the save.
			try
			{
				string thumbnailName = String.Format(FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38424), FileUtils.MakeSafeName(item.Title), FvKnpKpQ25sZ7l1YRv.DblYpGSkYHSMBYe1SQ.WWFETAmcqw(38440));
				string thumbnailPath = Path.Combine(dowloadListFolder, thumbnailName);
				string thumbnailFile = FileUtils.AppendIndexToFileName(thumbnailPath);
				item.Image.Save(thumbnailFile);
				writer.WriteAttributeString(VideoThumbnailImageFile, thumbnailFile);
			}
			catch (Exception)
			{
				writer.WriteAttributeString(VideoThumbnailImageFile, string.Empty);
			}

			writer.WriteAttributeString(VideoConversionState, item.Status);
			writer.WriteAttributeString(VideoOutputFileName, info.OutputFullFileName);

			// Error details are written only for failed items. The reader defaults them for every
			// other state.
			if (item.State == DliItem.ItemState.Failed)
			{
				writer.WriteAttributeString(VideoErrorCode, info.LastError.ToString());
				writer.WriteAttributeString(VideoErrorMessage, info.LastErrorMessage);
			}

			return true;
		}
	}
}
