/*
 * Keeps a download list and a list of popular-site suggestions as XML files in a storage folder
 * under the given data folder, and reads them back. Loading the main file records the links of
 * Ready entries in _readyUrls, builds items for Completed entries in PendingItems, writes those to
 * a backup file and empties PendingItems, after which LoadBackup reads the backup into
 * PendingItems again. Saving writes completed PendingItems, then completed Items, then rows of the
 * shared DliItemCollection above CurrentItem. All reads go through the one _reader field, and the
 * main and backup files are read and written under _fileLock. Element names, attribute names and
 * file suffixes come from the string table in the static constructor, and both the read and write
 * sides use these same fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using AlnoZa.AppFx;
using static AlnoZa.Controls.Dl2View;
using AlnoZa.Utils;

namespace DownloadQueueStore
{
	internal partial class PlaylistStore : IDisposable
	{
		/// <summary>
		/// Element and attribute names for the XML files, set once by the static constructor; the
		/// readers compare node names against these fields and the writers emit them, so reading
		/// and writing use the same names.
		/// </summary>
		public static readonly string RootElementName;
		public static readonly string FormatVersionName;
		public static readonly string ItemElementName;
		public static readonly string SubItemElementName;
		public static readonly string PlaylistElementName;
		public static readonly string ItemsElementName;
		public static readonly string PopularElementName;
		public static readonly string ListElementName;
		public static readonly string ContainerElementName;
		public static readonly string EntryElementName;
		public static readonly string ReservedElementName;
		public static readonly string VideoCountAttribute;
		public static readonly string CheckedVideoCountAttribute;
		public static readonly string EstimatedSizeAttribute;
		public static readonly string DefaultFormatAttribute;
		public static readonly string TypeAttribute;
		public static readonly string StateAttribute;
		public static readonly string StatusAttribute;
		public static readonly string UrlAttribute;
		public static readonly string TitleAttribute;
		public static readonly string DurationAttribute;
		public static readonly string SelectedFormatAttribute;
		public static readonly string ImagePathAttribute;
		public static readonly string OutputFileNameAttribute;
		public static readonly string CheckedAttribute;
		public static readonly string LastErrorAttribute;
		public static readonly string LastErrorMessageAttribute;
		public static readonly string DownloadDateAttribute;
		public static readonly string CultureAttribute;
		public static readonly string GroupIdAttribute;
		public static readonly string ImageResourceNameAttribute;
		public static readonly string CategoryAttribute;

		/// <summary>
		/// Finished rows taken from the live collection by RefreshItems; SaveItems writes their
		/// Completed entries and then skips these rows when it walks the collection.
		/// </summary>
		public List<DliItem> Items;
		/// <summary>
		/// Completed entries read from a file; LoadPlaylistFile fills it only long enough to write
		/// the backup and then empties it, and LoadBackup refills it from that backup.
		/// </summary>
		public List<DliItem> PendingItems;
		/// <summary>
		/// Suggestion entries read by LoadPopularList; Load sets this to null when it is empty, and
		/// Save then skips writing the suggestion file.
		/// </summary>
		public List<MediaFormatHelper.PopularListItem> PopularItems;

		/// <summary>
		/// Shared by all instances and created by the first constructor that runs, so static code
		/// here must not log before an instance exists.
		/// </summary>
		private static ILogWriter log;
		/// <summary>
		/// Used both as the name of the storage folder and as the base name of the main and backup
		/// files inside it.
		/// </summary>
		private static readonly string StorageName;
		private static readonly string PopularFileBaseName;
		private static readonly string FormatVersion;
		/// <summary>
		/// Used both to write download dates and to parse them back with ParseExact, so stored
		/// dates keep their meaning only while this format stays the same.
		/// </summary>
		private static string _dateFormat;

		private bool _hasChanges;
		private string _storageDirectory;
		private string _playlistFilePath;
		private string _popularFilePath;
		private string _backupFilePath;
		/// <summary>
		/// The one reader shared by every load method; each load replaces it with a new reader and
		/// closes it in its finally block.
		/// </summary>
		private XmlTextReader _reader;
		/// <summary>
		/// Created by LoadPlaylistFile, so GetReadyUrls, GetUrls and JoinUrls need a load to have
		/// run first; ReadItem also adds to it when LoadBackup runs.
		/// </summary>
		private List<string> _readyUrls;
		/// <summary>
		/// The live list of rows; SaveItems walks it and RefreshItems copies its Completed rows
		/// into Items.
		/// </summary>
		private DliItemCollection _collection;
		/// <summary>
		/// Held while the main and backup files are read or written. C# locks are reentrant, so
		/// LoadPlaylistFile can call SaveItems while it holds this lock.
		/// </summary>
		private object _fileLock;
		/// <summary>
		/// Marks a position in _collection; SaveItems writes only the rows above it.
		/// </summary>
		private DliItem _currentItem;

		static PlaylistStore()
		{
			// The resource host is initialized before the string-table lookups below.
			ResourceHost.AppBootstrap.Initialize();
			RootElementName = DebugMessages.StringTable.GetString(74490);
			FormatVersionName = DebugMessages.StringTable.GetString(74508);
			ItemElementName = DebugMessages.StringTable.GetString(74526);
			SubItemElementName = DebugMessages.StringTable.GetString(74552);
			PlaylistElementName = DebugMessages.StringTable.GetString(74566);
			ItemsElementName = DebugMessages.StringTable.GetString(74586);
			PopularElementName = DebugMessages.StringTable.GetString(74612);
			ListElementName = DebugMessages.StringTable.GetString(74642);
			ContainerElementName = DebugMessages.StringTable.GetString(74668);
			EntryElementName = DebugMessages.StringTable.GetString(74684);
			ReservedElementName = DebugMessages.StringTable.GetString(74706);
			VideoCountAttribute = DebugMessages.StringTable.GetString(74722);
			CheckedVideoCountAttribute = DebugMessages.StringTable.GetString(74760);
			EstimatedSizeAttribute = DebugMessages.StringTable.GetString(74800);
			DefaultFormatAttribute = DebugMessages.StringTable.GetString(74830);
			TypeAttribute = DebugMessages.StringTable.GetString(74886);
			StateAttribute = DebugMessages.StringTable.GetString(74898);
			StatusAttribute = DebugMessages.StringTable.GetString(74912);
			UrlAttribute = DebugMessages.StringTable.GetString(74928);
			TitleAttribute = DebugMessages.StringTable.GetString(74938);
			DurationAttribute = DebugMessages.StringTable.GetString(74952);
			SelectedFormatAttribute = DebugMessages.StringTable.GetString(74972);
			ImagePathAttribute = DebugMessages.StringTable.GetString(74988);
			OutputFileNameAttribute = DebugMessages.StringTable.GetString(75010);
			CheckedAttribute = DebugMessages.StringTable.GetString(75034);
			LastErrorAttribute = DebugMessages.StringTable.GetString(75052);
			LastErrorMessageAttribute = DebugMessages.StringTable.GetString(75074);
			DownloadDateAttribute = DebugMessages.StringTable.GetString(75102);
			CultureAttribute = DebugMessages.StringTable.GetString(75130);
			GroupIdAttribute = DebugMessages.StringTable.GetString(75162);
			ImageResourceNameAttribute = DebugMessages.StringTable.GetString(75180);
			CategoryAttribute = DebugMessages.StringTable.GetString(75212);
			StorageName = DebugMessages.StringTable.GetString(75254);
			PopularFileBaseName = DebugMessages.StringTable.GetString(75272);
			FormatVersion = DebugMessages.StringTable.GetString(75290);
			_dateFormat = DebugMessages.StringTable.GetString(75300);
		}

		/// <summary>
		/// Sets up the lists and builds the storage paths from dataFolder. When a file is not yet
		/// at its new location, the constructor moves an older storage folder into place.
		/// </summary>
		public PlaylistStore(DliItemCollection collection, string dataFolder)
		{
			ResourceHost.AppBootstrap.Initialize();
			Items = new List<DliItem>();
			PendingItems = new List<DliItem>();
			PopularItems = new List<MediaFormatHelper.PopularListItem>();
			_fileLock = new object();
			RegisterInstance(this);
			// Only the first instance creates the shared logger.
			if (log == null)
			{
				log = Logger.GetLogger(typeof(PlaylistStore).Name);
			}
			_collection = collection;
			// The main list, the suggestion file and the backup all sit in one folder and differ
			// only by base name and suffix.
			_storageDirectory = Path.Combine(dataFolder, StorageName);
			_playlistFilePath = Path.Combine(_storageDirectory, StorageName + DebugMessages.StringTable.GetString(70946));
			_popularFilePath = Path.Combine(_storageDirectory, PopularFileBaseName + DebugMessages.StringTable.GetString(70958));
			_backupFilePath = Path.Combine(_storageDirectory, StorageName + DebugMessages.StringTable.GetString(70970));

			// When there is no main list file, the constructor looks for one under an older
			// application-data root, in a subfolder named after the last segment of dataFolder,
			// and moves that whole directory to the new location.
			if (!File.Exists(_playlistFilePath))
			{
				try
				{
					string oldRoot = FileUtils.GetDvsPath(FileUtils.DvsFolderType.AppData, DebugMessages.StringTable.GetString(70990)) + DebugMessages.StringTable.GetString(71006);
					// Characters from the string table are trimmed from the end of dataFolder, so
					// Path.GetFileName returns its last segment, which names the subfolder under
					// the old root.
					string folder = dataFolder.EndsWith(DebugMessages.StringTable.GetString(71012))
						? dataFolder.TrimEnd(DebugMessages.StringTable.GetString(71018).ToCharArray())
						: dataFolder;
					string folderName = Path.GetFileName(folder);
					string oldDirectory = Path.Combine(Path.Combine(oldRoot, folderName), StorageName);
					string oldFile = Path.Combine(oldDirectory, StorageName + DebugMessages.StringTable.GetString(71024));
					if (File.Exists(oldFile))
					{
						// Directory.Move throws when the destination already exists, so this move
						// only works while the new storage folder is absent; the exception is
						// caught below.
						Directory.Move(oldDirectory, _storageDirectory);
					}
				}
				catch (Exception e)
				{
					// A failed move is only logged and construction goes on with the new paths.
					log.Error(DebugMessages.StringTable.GetString(71036) + e.Message);
				}
			}

			// The same move is tried again for the suggestion file. If the first block already
			// moved the folder, the old file no longer exists and no second move happens.
			if (!File.Exists(_popularFilePath))
			{
				try
				{
					string oldRoot = FileUtils.GetDvsPath(FileUtils.DvsFolderType.AppData, DebugMessages.StringTable.GetString(71112)) + DebugMessages.StringTable.GetString(71128);
					string folder = dataFolder.EndsWith(DebugMessages.StringTable.GetString(71134))
						? dataFolder.TrimEnd(DebugMessages.StringTable.GetString(71140).ToCharArray())
						: dataFolder;
					string folderName = Path.GetFileName(folder);
					string oldDirectory = Path.Combine(Path.Combine(oldRoot, folderName), StorageName);
					string oldFile = Path.Combine(oldDirectory, PopularFileBaseName + DebugMessages.StringTable.GetString(71146));
					if (File.Exists(oldFile))
					{
						Directory.Move(oldDirectory, _storageDirectory);
					}
				}
				catch (Exception e)
				{
					log.Error(DebugMessages.StringTable.GetString(71158) + e.Message);
				}
			}
		}

		public DliItem CurrentItem
		{
			get
			{
				return _currentItem;
			}
			set
			{
				_currentItem = value;
			}
		}

		/// <summary>
		/// Reads as true while Items has any entry, even after it is set to false; the flag counts
		/// only when Items is empty.
		/// </summary>
		public bool HasChanges
		{
			get
			{
				return _hasChanges || (Items != null && Items.Count > 0);
			}
			set
			{
				_hasChanges = value;
			}
		}

		/// <summary>
		/// Returns true as soon as one entry in Items is Completed, so Items of [Failed, Completed]
		/// gives true; when none is Completed it returns the pending-changes flag.
		/// </summary>
		public bool AllItemsCompleted
		{
			get
			{
				if (Items != null && Items.Count > 0)
				{
					foreach (DliItem item in Items)
					{
						if (item.State == DliItem.ItemState.Completed)
						{
							return true;
						}
					}
				}
				return _hasChanges;
			}
		}

		public void SetPendingChanges(bool value)
		{
			_hasChanges = value;
		}

		public string PopularFilePath
		{
			get
			{
				return _popularFilePath;
			}
		}

		/// <summary>
		/// A read-only view over the links gathered by the last LoadPlaylistFile.
		/// </summary>
		public IList<string> GetReadyUrls()
		{
			return _readyUrls.AsReadOnly();
		}

		/// <summary>
		/// Puts the string-table separator between links, and returns null for an empty list. For
		/// ["a","b"] the result is "a", the separator, then "b". The separator is added only once
		/// the result is non-empty, so leading empty links add nothing.
		/// </summary>
		public string JoinUrls()
		{
			string result = null;
			foreach (string url in _readyUrls)
			{
				if (!string.IsNullOrEmpty(result))
				{
					result = result + DebugMessages.StringTable.GetString(71234);
				}
				result = result + url;
			}
			return result;
		}

		/// <summary>
		/// Clears only the lists in memory and the current row; the files, _readyUrls and
		/// PopularItems stay as they are.
		/// </summary>
		public void Reset()
		{
			Items.Clear();
			PendingItems.Clear();
			CurrentItem = null;
			_hasChanges = false;
		}

		/// <summary>
		/// This folder also holds the thumbnails WriteItem saves, so those images go too.
		/// </summary>
		public void ClearStorageDirectory()
		{
			if (log.IsInfoEnabled)
			{
				log.Info(DebugMessages.StringTable.GetString(71240));
			}
			FileUtils.EmptyDirectory(_storageDirectory, null);
			_hasChanges = false;
		}

		/// <summary>
		/// Reads the backup into PendingItems without clearing it first. When the backup is
		/// missing, nothing changes. Any read error empties PendingItems completely, so a bad
		/// backup gives no partial history.
		/// </summary>
		public void LoadBackup()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug(DebugMessages.StringTable.GetString(71282));
			}
			if (!File.Exists(_backupFilePath))
			{
				return;
			}

			lock (_fileLock)
			{
				try
				{
					_reader = new XmlTextReader(_backupFilePath) { XmlResolver = null };
				}
				catch (Exception e)
				{
					if (log.IsWarningEnabled)
					{
						log.Warning(string.Format(DebugMessages.StringTable.GetString(71334), e.Message));
					}
				}
				try
				{
					try
					{
						// The backup must begin with an XML declaration and the root element;
						// ReadItems then reads the rest until the root closes.
						ReadDeclaration();
						ReadStartElement(RootElementName);
						ReadItems();
					}
					catch (XmlException e)
					{
						if (log.IsWarningEnabled)
						{
							log.Warning(string.Format(DebugMessages.StringTable.GetString(71492), e.Message));
						}
						PendingItems.Clear();
					}
					catch (Exception e)
					{
						if (log.IsWarningEnabled)
						{
							log.Warning(string.Format(DebugMessages.StringTable.GetString(71650), e.Message));
						}
						PendingItems.Clear();
					}
				}
				finally
				{
					_reader.Close();
				}
			}
		}

		/// <summary>
		/// Rebuilds PopularItems from the suggestion file. Unlike the main list and backup, this
		/// read does not take _fileLock.
		/// </summary>
		public void LoadPopularList()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug(DebugMessages.StringTable.GetString(71772));
			}
			if (!File.Exists(_popularFilePath))
			{
				return;
			}

			try
			{
				_reader = new XmlTextReader(_popularFilePath) { XmlResolver = null };
			}
			catch (Exception e)
			{
				if (log.IsWarningEnabled)
				{
					log.Warning(string.Format(DebugMessages.StringTable.GetString(71824), e.Message));
				}
			}
			try
			{
				try
				{
					// Previous suggestions are cleared first, and a failed read clears them again.
					PopularItems.Clear();
					ReadDeclaration();
					// The suggestion file uses the same element name for the root and for each
					// entry; SavePopularList writes it the same way.
					ReadStartElement(ItemElementName);
					// Any element other than an entry stops the whole read, and the catch blocks
					// below then empty the list.
					while (_reader.Read())
					{
						if (_reader.NodeType == XmlNodeType.Element)
						{
							if (_reader.Name.Equals(ItemElementName))
							{
								ReadPopularItem();
							}
							else
							{
								throw new XmlException(DebugMessages.StringTable.GetString(71982) + _reader.Name);
							}
						}
					}
				}
				catch (XmlException e)
				{
					if (log.IsWarningEnabled)
					{
						log.Warning(string.Format(DebugMessages.StringTable.GetString(72036), e.Message));
					}
					PopularItems.Clear();
				}
				catch (Exception e)
				{
					if (log.IsWarningEnabled)
					{
						log.Warning(string.Format(DebugMessages.StringTable.GetString(72194), e.Message));
					}
					PopularItems.Clear();
				}
			}
			finally
			{
				_reader.Close();
			}
		}

		/// <summary>
		/// Reads the main file, sends its Completed entries to the backup through SaveItems(true),
		/// then empties PendingItems, so after this the finished history is only in the backup
		/// until LoadBackup reads it.
		/// </summary>
		public void LoadPlaylistFile()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug(DebugMessages.StringTable.GetString(72316));
			}

			lock (_fileLock)
			{
				try
				{
					_reader = new XmlTextReader(_playlistFilePath) { XmlResolver = null };
				}
				catch (Exception e)
				{
					if (log.IsErrorEnabled)
					{
						log.Error(string.Format(DebugMessages.StringTable.GetString(72368), e.Message));
					}
				}
				try
				{
					try
					{
						// A new list on each call keeps repeated loads from adding the same links
						// twice.
						_readyUrls = new List<string>();
						PendingItems.Clear();
						ReadDeclaration();
						ReadStartElement(RootElementName);
						ReadItems();
						// With toBackup true, SaveItems writes only the Completed PendingItems,
						// not Items or the collection.
						SaveItems(true);
						PendingItems.Clear();
					}
					catch (XmlException e)
					{
						if (log.IsWarningEnabled)
						{
							log.Warning(string.Format(DebugMessages.StringTable.GetString(72526), e.Message));
						}
						PendingItems.Clear();
					}
					catch
					{
						if (log.IsWarningEnabled)
						{
							log.Warning(DebugMessages.StringTable.GetString(72684));
						}
						PendingItems.Clear();
					}
				}
				finally
				{
					_reader.Close();
				}
			}
		}

		/// <summary>
		/// The first node must be the XML declaration; WriteStartDocument in the save methods
		/// writes it.
		/// </summary>
		private void ReadDeclaration()
		{
			_reader.Read();
			if (_reader.NodeType != XmlNodeType.XmlDeclaration)
			{
				throw new XmlException(DebugMessages.StringTable.GetString(72766));
			}
		}

		/// <summary>
		/// IsStartElement moves past whitespace and comments before it checks the name, so
		/// whitespace between the declaration and the root element is allowed.
		/// </summary>
		private void ReadStartElement(string name)
		{
			_reader.Read();
			if (!_reader.IsStartElement(name))
			{
				throw new XmlException(DebugMessages.StringTable.GetString(72828) + name);
			}
		}

		/// <summary>
		/// Reads entries until the end of the file. Known element names start an entry, item-named
		/// elements are passed over, and comments and whitespace are ignored. Any other node type
		/// throws. If the file ends before the root end tag, that also throws.
		/// </summary>
		private void ReadItems()
		{
			bool rootClosed = false;
			while (_reader.Read())
			{
				switch (_reader.NodeType)
				{
					case XmlNodeType.Element:
						if (IsKnownElement(_reader.Name))
						{
							int kind;
							// int.TryParse sets the value to 0 on failure, so an entry with no
							// type or a non-numeric type is read as kind 0, a single item.
							ParseInt(_reader.GetAttribute(TypeAttribute), out kind);
							// WriteItem writes a playlist's type as string-table text, which is
							// read back as kind 1 whatever that text is.
							if (_reader.GetAttribute(TypeAttribute) == DebugMessages.StringTable.GetString(74406))
							{
								kind = 1;
							}
							// Only kinds 0 and 1 read attributes; a Completed entry of any other
							// kind is still added, with only its link and state.
							ReadItem(kind);
						}
						else if (!_reader.Name.Equals(ItemElementName))
						{
							throw new XmlException(DebugMessages.StringTable.GetString(72898) + _reader.Name);
						}
						break;
					case XmlNodeType.Comment:
					case XmlNodeType.Whitespace:
						break;
					case XmlNodeType.EndElement:
						// End tags of entries are ignored; only the root end tag marks the file as
						// complete, and any other end tag throws.
						if (!IsKnownElement(_reader.Name) && !_reader.Name.Equals(ItemElementName))
						{
							if (!_reader.Name.Equals(RootElementName))
							{
								throw new XmlException(DebugMessages.StringTable.GetString(72952) + _reader.Name);
							}
							rootClosed = true;
						}
						break;
					default:
						throw new XmlException(DebugMessages.StringTable.GetString(73002) + _reader.NodeType.ToString());
				}
				// Processes pending Windows messages after each node, so the UI keeps responding
				// during a long read.
				Application.DoEvents();
			}
			if (!rootClosed)
			{
				throw new XmlException(DebugMessages.StringTable.GetString(73048));
			}
		}

		/// <summary>
		/// Sorts an entry by its state: a Ready entry only gives its link, and a Completed entry
		/// becomes an item in PendingItems.
		/// </summary>
		private void ReadItem(int kind)
		{
			DliItem.ItemState state = ParseItemState(_reader.GetAttribute(StateAttribute));
			if (state == DliItem.ItemState.Ready)
			{
				// A playlist in Ready state gives only its own link, and its children are skipped.
				_readyUrls.Add(_reader.GetAttribute(UrlAttribute));
				if (kind > 0)
				{
					SkipSubItems();
				}
				return;
			}
			// Only Ready and Completed entries are kept. Failed and Cancelled top-level entries
			// are dropped on load, a playlist with its children.
			if (state != DliItem.ItemState.Completed)
			{
				if (kind > 0)
				{
					SkipSubItems();
				}
				return;
			}

			// Restoring a finished entry counts as a pending change.
			HasChanges = true;
			DliItem item = new DliItem(_reader.GetAttribute(UrlAttribute));
			item.State = state;
			if (kind == 0)
			{
				ReadItemAttributes(item, false);
			}
			else if (kind == 1)
			{
				ReadPlaylist(item);
			}
			PendingItems.Add(item);
		}

		/// <summary>
		/// Adds one suggestion entry from the element's attributes. Entries whose title, in lower
		/// case, contains the string-table text are dropped. An entry with no title makes ToLower
		/// fail, and the general catch in LoadPopularList then clears the whole list.
		/// </summary>
		private void ReadPopularItem()
		{
			string url = _reader.GetAttribute(UrlAttribute);
			string title = _reader.GetAttribute(TitleAttribute);
			if (title.ToLower().Contains(DebugMessages.StringTable.GetString(73146)))
			{
				return;
			}
			string groupIdText = _reader.GetAttribute(GroupIdAttribute);
			string imageResourceName = _reader.GetAttribute(ImageResourceNameAttribute);
			string categoryText = _reader.GetAttribute(CategoryAttribute);
			uint groupId = 0;
			// A missing or non-numeric group or category becomes 0; the category number is cast to
			// the enum without any range check.
			uint.TryParse(groupIdText, out groupId);
			uint category = 0;
			uint.TryParse(categoryText, out category);
			MediaFormatHelper.PopularListItem item = new MediaFormatHelper.PopularListItem(
				url, title, groupId, (MediaFormatHelper.PopularListCategory)category, imageResourceName);
			PopularItems.Add(item);
		}

		/// <summary>
		/// Returns the stored download date, or the current time when the text is empty or does not
		/// parse.
		/// </summary>
		private DateTime ParseDownloadDate(string date)
		{
			if (string.IsNullOrEmpty(date))
			{
				log.Debug(DebugMessages.StringTable.GetString(73168));
				return DateTime.Now;
			}

			DateTime result = DateTime.Now;
			CultureInfo culture = CultureInfo.InvariantCulture;
			// Five fixed string-table replacements are applied before parsing, so stored dates
			// that differ from _dateFormat only in those pieces still parse.
			date = date.Replace(DebugMessages.StringTable.GetString(73272), DebugMessages.StringTable.GetString(73278));
			date = date.Replace(DebugMessages.StringTable.GetString(73284), DebugMessages.StringTable.GetString(73290));
			date = date.Replace(DebugMessages.StringTable.GetString(73296), DebugMessages.StringTable.GetString(73302));
			date = date.Replace(DebugMessages.StringTable.GetString(73308), DebugMessages.StringTable.GetString(73314));
			date = date.Replace(DebugMessages.StringTable.GetString(73320), DebugMessages.StringTable.GetString(73326));
			try
			{
				// Parses with the same format and invariant culture that the writers use, so the
				// date does not depend on the machine's culture.
				result = DateTime.ParseExact(date, _dateFormat, culture);
			}
			catch (Exception e)
			{
				log.Debug(DebugMessages.StringTable.GetString(73332) + date + DebugMessages.StringTable.GetString(73394) + e.ToString());
			}
			return result;
		}

		/// <summary>
		/// Copies an element's attributes onto a single item. For a top-level entry the state set
		/// by ReadItem stays; for a playlist child, the checked flag and the state come from the
		/// element itself.
		/// </summary>
		private void ReadItemAttributes(DliItem item, bool belongsToPlaylist)
		{
			string title = _reader.GetAttribute(TitleAttribute);
			string duration = _reader.GetAttribute(DurationAttribute);
			string selectedFormat = _reader.GetAttribute(SelectedFormatAttribute);
			string downloadDate = _reader.GetAttribute(DownloadDateAttribute);
			string imagePath = _reader.GetAttribute(ImagePathAttribute);
			string status = _reader.GetAttribute(StatusAttribute);
			string outputFileName = _reader.GetAttribute(OutputFileNameAttribute);
			string lastErrorMessage = _reader.GetAttribute(LastErrorMessageAttribute);
			string estimatedSize = _reader.GetAttribute(EstimatedSizeAttribute);
			uint lastError = 0;
			TimeSpan durationSpan = TimeSpan.FromSeconds(0);

			item.Title = title;
			item.EstimatedSize = estimatedSize;
			item.ImagePath = imagePath;
			// TimeSpan.TryParse reads the text that TimeSpan.ToString writes: "00:03:25" gives 205
			// seconds, and bad or missing text leaves zero.
			try
			{
				uint.TryParse(_reader.GetAttribute(LastErrorAttribute), out lastError);
				TimeSpan.TryParse(duration, out durationSpan);
			}
			catch
			{
			}
			// The cast drops fractional seconds; "1.02:00:00" gives 93600.
			item.Duration = (int)durationSpan.TotalSeconds;
			item.SelectedFormat = selectedFormat;

			DliItemInfo info = new DliItemInfo();
			info.InfoDetectedSuccessfully = true;
			info.BelongsToPlaylist = belongsToPlaylist;
			info.OutputFileNameAfterDownloading = outputFileName;
			info.DownloadDate = ParseDownloadDate(downloadDate);

			if (belongsToPlaylist)
			{
				int isChecked;
				ParseInt(_reader.GetAttribute(CheckedAttribute), out isChecked);
				// Only the exact value 1 counts as checked; WriteSubItem writes "1" or "0".
				item.Checked = isChecked == 1;
				item.State = ParseItemState(_reader.GetAttribute(StateAttribute));
			}
			item.Status = status;

			// A Failed item with no status gets the no-video text, and the check below then marks
			// it as failed fatally.
			if (item.State == DliItem.ItemState.Failed && string.IsNullOrEmpty(item.Status))
			{
				item.Status = AlnoZa.YouTubeResources.Strings.NoVideoToDownload;
			}
			// Three status texts mark an item as failed fatally. The comparison is exact against
			// the current resource strings, so a status saved in another UI language does not
			// match.
			if (item.Status.Equals(AlnoZa.YouTubeResources.Strings.NoVideoToDownload) ||
				item.Status.Equals(AlnoZa.YouTubeResources.Strings.DownloadingError) ||
				item.Status.Equals(AlnoZa.YouTubeResources.Strings.ConversionError))
			{
				item.IsFailedFatally = true;
			}

			info.LastError = lastError;
			info.LastErrorMessage = lastErrorMessage;
			item.UserData = info;
		}

		/// <summary>
		/// Reads a playlist's attributes, then its children until the playlist end tag; each known
		/// child element becomes a sub-item.
		/// </summary>
		private void ReadPlaylist(DliItem playlist)
		{
			DliItemInfo info = ReadPlaylistAttributes(playlist);
			// For a self-closing element XmlTextReader produces no end-tag node, so the loop below
			// would run past the playlist; the method returns here instead.
			if (_reader.IsEmptyElement)
			{
				return;
			}

			while (_reader.Read())
			{
				switch (_reader.NodeType)
				{
					case XmlNodeType.Element:
						if (!IsKnownElement(_reader.Name))
						{
							throw new XmlException(DebugMessages.StringTable.GetString(73410) + _reader.Name);
						}
						// The sub-item link is read under its own string-table attribute name, not
						// UrlAttribute; WriteSubItem writes it under the same name.
						DliItem subItem = new DliItem(_reader.GetAttribute(DebugMessages.StringTable.GetString(73400)));
						ReadItemAttributes(subItem, true);
						info.AddSubItem(subItem);
						break;
					case XmlNodeType.Comment:
					case XmlNodeType.Whitespace:
						break;
					case XmlNodeType.EndElement:
						// The playlist's end tag ends the children; sub-item end tags are passed
						// over, and any other end tag throws.
						if (_reader.Name == PlaylistElementName)
						{
							return;
						}
						if (_reader.Name != SubItemElementName)
						{
							throw new XmlException(DebugMessages.StringTable.GetString(73464) + _reader.Name);
						}
						break;
					default:
						throw new XmlException(DebugMessages.StringTable.GetString(73514) + _reader.NodeType.ToString());
				}
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Builds the playlist's info from its attributes. The output attribute is stored both as
		/// the output folder and as the file name after downloading, which is what WriteItem writes
		/// back under that attribute.
		/// </summary>
		private DliItemInfo ReadPlaylistAttributes(DliItem playlist)
		{
			string title = _reader.GetAttribute(TitleAttribute);
			string imagePath = _reader.GetAttribute(ImagePathAttribute);
			string status = _reader.GetAttribute(StatusAttribute);
			string downloadDate = _reader.GetAttribute(DownloadDateAttribute);
			string estimatedSize = _reader.GetAttribute(EstimatedSizeAttribute);
			string duration = _reader.GetAttribute(DurationAttribute);
			int videoCount = 0;
			int checkedVideoCount = 0;
			int defaultFormat = 0;
			string outputFolder = _reader.GetAttribute(OutputFileNameAttribute);
			string selectedFormat = _reader.GetAttribute(SelectedFormatAttribute);
			string lastErrorMessage = _reader.GetAttribute(LastErrorMessageAttribute);
			uint lastError = 0;
			TimeSpan durationSpan = TimeSpan.FromSeconds(0);

			try
			{
				uint.TryParse(_reader.GetAttribute(LastErrorAttribute), out lastError);
				int.TryParse(_reader.GetAttribute(VideoCountAttribute), out videoCount);
				int.TryParse(_reader.GetAttribute(CheckedVideoCountAttribute), out checkedVideoCount);
				int.TryParse(_reader.GetAttribute(DefaultFormatAttribute), out defaultFormat);
				TimeSpan.TryParse(duration, out durationSpan);
			}
			catch (Exception)
			{
			}

			playlist.Kind = DliItem.ItemKind.Playlist;
			playlist.Title = title;
			playlist.VideoCount = videoCount;
			playlist.CheckedVideoCount = checkedVideoCount;
			playlist.Duration = (int)durationSpan.TotalSeconds;
			playlist.EstimatedSize = estimatedSize;
			playlist.SelectedFormat = selectedFormat;
			playlist.ImagePath = imagePath;
			// Re-reads the same state attribute that ReadItem parsed, so on the load path the
			// playlist stays Completed.
			playlist.State = ParseItemState(_reader.GetAttribute(StateAttribute));
			playlist.Status = status;

			if (playlist.State == DliItem.ItemState.Failed && string.IsNullOrEmpty(playlist.Status))
			{
				playlist.Status = AlnoZa.YouTubeResources.Strings.NoVideoToDownload;
			}
			if (playlist.Status.Equals(AlnoZa.YouTubeResources.Strings.NoVideoToDownload) ||
				playlist.Status.Equals(AlnoZa.YouTubeResources.Strings.DownloadingError) ||
				playlist.Status.Equals(AlnoZa.YouTubeResources.Strings.ConversionError))
			{
				playlist.IsFailedFatally = true;
			}

			DliItemInfo info = new DliItemInfo();
			info.InfoDetectedSuccessfully = true;
			info.BelongsToPlaylist = false;
			info.ItemsReadyToDownload = true;
			info.OutputFolder = outputFolder;
			info.OutputFileNameAfterDownloading = outputFolder;
			info.LastErrorMessage = lastErrorMessage;
			info.LastError = lastError;
			info.DefaultFormatForPlaylist = defaultFormat;
			info.DownloadDate = ParseDownloadDate(downloadDate);
			playlist.UserData = info;
			return info;
		}

		/// <summary>
		/// Reads past the children of a playlist that is not kept, up to the playlist end tag. Only
		/// sub-item elements may appear inside; anything else throws.
		/// </summary>
		private void SkipSubItems()
		{
			while (_reader.Read())
			{
				switch (_reader.NodeType)
				{
					case XmlNodeType.Element:
						if (_reader.Name != SubItemElementName)
						{
							throw new XmlException(DebugMessages.StringTable.GetString(73560) + _reader.Name);
						}
						break;
					case XmlNodeType.Comment:
					case XmlNodeType.Whitespace:
						break;
					case XmlNodeType.EndElement:
						if (_reader.Name == SubItemElementName)
						{
							break;
						}
						if (_reader.Name != PlaylistElementName)
						{
							throw new XmlException(DebugMessages.StringTable.GetString(73646) + _reader.Name);
						}
						return;
					default:
						throw new XmlException(DebugMessages.StringTable.GetString(73712) + _reader.NodeType.ToString());
				}
			}
		}

		/// <summary>
		/// Needs an exact, case-sensitive match with an enum name; null or any other text gives
		/// Ready, so an entry stored as "completed" would be treated as a ready link.
		/// </summary>
		private DliItem.ItemState ParseItemState(string state)
		{
			if (DliItem.ItemState.Ready.ToString().Equals(state))
			{
				return DliItem.ItemState.Ready;
			}
			if (DliItem.ItemState.Completed.ToString().Equals(state))
			{
				return DliItem.ItemState.Completed;
			}
			if (DliItem.ItemState.Failed.ToString().Equals(state))
			{
				return DliItem.ItemState.Failed;
			}
			if (DliItem.ItemState.Cancelled.ToString().Equals(state))
			{
				return DliItem.ItemState.Cancelled;
			}
			return DliItem.ItemState.Ready;
		}

		/// <summary>
		/// Seven element names count as entries. The sub-item name is among them, so ReadItems
		/// treats a top-level single item as an entry too.
		/// </summary>
		private bool IsKnownElement(string name)
		{
			string[] names = new string[7];
			names[0] = PlaylistElementName;
			names[1] = ItemsElementName;
			names[2] = PopularElementName;
			names[3] = ListElementName;
			names[4] = ContainerElementName;
			names[5] = EntryElementName;
			names[6] = SubItemElementName;
			List<string> known = new List<string>(names);
			return known.IndexOf(name) != -1;
		}

		/// <summary>
		/// The result is 0 when the value is null or not a number, because TryParse overwrites the
		/// starting -1.
		/// </summary>
		private void ParseInt(string value, out int result)
		{
			result = -1;
			try
			{
				int.TryParse(value, out result);
			}
			catch (Exception)
			{
				throw new XmlException(DebugMessages.StringTable.GetString(73758) + value);
			}
		}

		/// <summary>
		/// Logging the state saves the main list file through SaveItems(false) between the two
		/// messages.
		/// </summary>
		public void LogDebugState()
		{
			log.Debug(DebugMessages.StringTable.GetString(73796));
			SaveItems(false);
			log.Debug(DebugMessages.StringTable.GetString(73852));
		}

		/// <summary>
		/// File.Delete does not throw when the file is absent; other failures are only logged.
		/// </summary>
		public void DeleteBackupFile()
		{
			try
			{
				File.Delete(_backupFilePath);
			}
			catch (Exception)
			{
				if (log.IsErrorEnabled)
				{
					log.Error(DebugMessages.StringTable.GetString(73910) + _backupFilePath);
				}
			}
		}

		/// <summary>
		/// Writes PopularItems to the suggestion file, creating the storage folder if needed; if
		/// the folder cannot be created, nothing is written.
		/// </summary>
		public void SavePopularList()
		{
			if (log.IsInfoEnabled)
			{
				log.Info(DebugMessages.StringTable.GetString(73962));
			}
			if (!Directory.Exists(_storageDirectory))
			{
				try
				{
					Directory.CreateDirectory(_storageDirectory);
				}
				catch (Exception)
				{
					if (log.IsErrorEnabled)
					{
						log.Error(DebugMessages.StringTable.GetString(74004) + _storageDirectory);
					}
					return;
				}
			}

			try
			{
				// A null encoding makes XmlTextWriter write UTF-8.
				using (XmlTextWriter writer = new XmlTextWriter(_popularFilePath, null))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement(ItemElementName);
					writer.WriteAttributeString(FormatVersionName, FormatVersion);
					foreach (MediaFormatHelper.PopularListItem item in PopularItems)
					{
						writer.WriteStartElement(ItemElementName);
						writer.WriteAttributeString(UrlAttribute, item.Url);
						writer.WriteAttributeString(TitleAttribute, item.Title);
						writer.WriteAttributeString(GroupIdAttribute, item.GroupId.ToString());
						writer.WriteAttributeString(ImageResourceNameAttribute, item.ImageResourceName);
						// The category is stored as its number, which ReadPopularItem parses and
						// casts back.
						writer.WriteAttributeString(CategoryAttribute, ((int)item.Category).ToString());
						writer.WriteFullEndElement();
					}
					writer.WriteFullEndElement();
					writer.Flush();
					writer.Close();
				}
			}
			catch (Exception e)
			{
				if (log.IsErrorEnabled)
				{
					log.Error(DebugMessages.StringTable.GetString(74036) + e.Message);
				}
			}

			if (log.IsInfoEnabled)
			{
				log.Info(DebugMessages.StringTable.GetString(74096));
			}
		}

		/// <summary>
		/// Writes Completed PendingItems first. For the main file it then writes Completed Items,
		/// then walks _collection upward from the row just above CurrentItem, or from the last row
		/// when there is none, and skips rows already in Items. Errors are logged, not thrown.
		/// </summary>
		public void SaveItems(bool toBackup = false)
		{
			if (log.IsInfoEnabled)
			{
				log.Info(DebugMessages.StringTable.GetString(74138));
			}
			if (!Directory.Exists(_storageDirectory))
			{
				try
				{
					Directory.CreateDirectory(_storageDirectory);
				}
				catch (Exception)
				{
					if (log.IsErrorEnabled)
					{
						log.Error(DebugMessages.StringTable.GetString(74158) + _storageDirectory);
					}
					return;
				}
			}

			try
			{
				lock (_fileLock)
				{
					using (XmlTextWriter writer = new XmlTextWriter(toBackup ? _backupFilePath : _playlistFilePath, null))
					{
						writer.WriteStartDocument();
						writer.WriteStartElement(RootElementName);
						writer.WriteAttributeString(FormatVersionName, FormatVersion);

						for (int i = 0; i < PendingItems.Count; i++)
						{
							DliItem item = PendingItems[i];
							// WriteItem returns false when it opened no element, and then there is
							// nothing to close.
							if (item.State == DliItem.ItemState.Completed && WriteItem(writer, item))
							{
								writer.WriteFullEndElement();
							}
						}

						if (!toBackup)
						{
							for (int i = 0; i < Items.Count; i++)
							{
								DliItem item = Items[i];
								if (item.State == DliItem.ItemState.Completed && WriteItem(writer, item))
								{
									writer.WriteFullEndElement();
								}
							}

							// With five rows and CurrentItem at index 3, the walk covers 2, 1 and
							// 0. If CurrentItem is not in the collection, IndexOf gives -1, the
							// walk starts at -2 and writes nothing.
							int index = CurrentItem != null
								? _collection.IndexOf(CurrentItem) - 1
								: _collection.Count - 1;
							for (; index >= 0; index--)
							{
								DliItem item = _collection[index];
								// Rows already written from Items are skipped, so no entry appears
								// twice.
								if (Items.Count > 0 && Items.IndexOf(item) >= 0)
								{
									continue;
								}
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
			catch (Exception e)
			{
				if (log.IsErrorEnabled)
				{
					log.Error(DebugMessages.StringTable.GetString(74190) + e.Message);
				}
			}

			if (log.IsInfoEnabled)
			{
				log.Info(DebugMessages.StringTable.GetString(74250));
			}
		}

		/// <summary>
		/// Opens an element for one row and writes its attributes, leaving the element open for the
		/// caller to close. Returns false without writing anything when the row has no download
		/// info.
		/// </summary>
		private bool WriteItem(XmlTextWriter writer, DliItem item)
		{
			// A row still opening is stored as a Ready single entry with its link and empty
			// fields, so the next load returns it as a ready link.
			if (item.State == DliItem.ItemState.Opening)
			{
				writer.WriteStartElement(SubItemElementName);
				writer.WriteAttributeString(TypeAttribute, DebugMessages.StringTable.GetString(74394));
				writer.WriteAttributeString(StateAttribute, DliItem.ItemState.Ready.ToString());
				writer.WriteAttributeString(UrlAttribute, item.Url);
				writer.WriteAttributeString(TitleAttribute, item.Title);
				writer.WriteAttributeString(DurationAttribute, TimeSpan.FromSeconds(item.Duration).ToString());
				writer.WriteAttributeString(SelectedFormatAttribute, item.SelectedFormat);
				writer.WriteAttributeString(ImagePathAttribute, string.Empty);
				writer.WriteAttributeString(StatusAttribute, string.Empty);
				writer.WriteAttributeString(OutputFileNameAttribute, string.Empty);
				return true;
			}

			DliItemInfo info;
			if (!DownloadTools.DownloadHelpers.TryGetInfo(item, out info))
			{
				return false;
			}

			writer.WriteStartElement(item.IsMultiItem ? PlaylistElementName : SubItemElementName);
			writer.WriteAttributeString(TypeAttribute, item.IsMultiItem ? DebugMessages.StringTable.GetString(74406) : DebugMessages.StringTable.GetString(74400));
			writer.WriteAttributeString(StateAttribute, item.State.ToString());
			writer.WriteAttributeString(UrlAttribute, item.Url);
			writer.WriteAttributeString(TitleAttribute, item.Title);
			writer.WriteAttributeString(EstimatedSizeAttribute, item.EstimatedSize);
			if (item.IsMultiItem)
			{
				writer.WriteAttributeString(VideoCountAttribute, item.VideoCount.ToString());
				// The checked count comes from the info's checked list when there is one,
				// otherwise from the row.
				writer.WriteAttributeString(CheckedVideoCountAttribute, info.CheckedSubItems != null
					? info.CheckedSubItems.Count.ToString()
					: item.CheckedVideoCount.ToString());
				writer.WriteAttributeString(DurationAttribute, TimeSpan.FromSeconds(item.Duration).ToString());
				writer.WriteAttributeString(DefaultFormatAttribute, info.DefaultFormatForPlaylist.ToString());
			}
			else
			{
				writer.WriteAttributeString(DurationAttribute, TimeSpan.FromSeconds(item.Duration).ToString());
				writer.WriteAttributeString(SelectedFormatAttribute, item.SelectedFormat);
			}

			// When the image file is missing but a thumbnail is in memory, the thumbnail is saved
			// in the storage folder under a name built from the safe title. An index is added if
			// that name is taken. If saving fails, no image attribute is written.
			if ((string.IsNullOrEmpty(item.ImagePath) || !File.Exists(item.ImagePath)) && item.Thumbnail != null)
			{
				// try to restore thumbnail
				string imageName = string.Format(DebugMessages.StringTable.GetString(74412), FileUtils.MakeSafeName(item.Title), DebugMessages.StringTable.GetString(74428));
				string imagePath = Path.Combine(_storageDirectory, imageName);
				if (File.Exists(imagePath))
				{
					imagePath = FileUtils.AppendIndexToFileName(imagePath);
				}
				try
				{
					item.Thumbnail.Save(imagePath);
					writer.WriteAttributeString(ImagePathAttribute, imagePath);
					item.ImagePath = imagePath;
				}
				catch (Exception e)
				{
					log.Error(DebugMessages.StringTable.GetString(74440) + e.ToString());
				}
			}
			else
			{
				writer.WriteAttributeString(ImagePathAttribute, item.ImagePath);
			}

			writer.WriteAttributeString(StatusAttribute, item.Status);
			writer.WriteAttributeString(OutputFileNameAttribute, info.OutputFileNameAfterDownloading);
			// Error attributes are written only for Failed rows, and the date and UI culture only
			// for Completed rows; the date uses the format that ParseDownloadDate reads.
			if (item.State == DliItem.ItemState.Failed)
			{
				writer.WriteAttributeString(LastErrorAttribute, info.LastError.ToString());
				writer.WriteAttributeString(LastErrorMessageAttribute, info.LastErrorMessage);
			}
			if (item.State == DliItem.ItemState.Completed)
			{
				writer.WriteAttributeString(DownloadDateAttribute, info.DownloadDate.ToString(_dateFormat, CultureInfo.InvariantCulture));
				writer.WriteAttributeString(CultureAttribute, Thread.CurrentThread.CurrentUICulture.Name);
			}
			// A playlist's sub-items go inside its element, which the caller closes.
			if (item.IsMultiItem && info.SubItems != null)
			{
				foreach (DliItem subItem in info.SubItems)
				{
					WriteSubItem(writer, subItem);
				}
			}
			return true;
		}

		/// <summary>
		/// Writes a sub-item element with the attributes ReadItemAttributes reads back, the link
		/// under the name ReadPlaylist takes it from.
		/// </summary>
		private void WriteSubItem(XmlTextWriter writer, DliItem subItem)
		{
			DliItemInfo info;
			writer.WriteStartElement(SubItemElementName);
			// The link, state and checked flag come first, and ReadPlaylist and ReadItemAttributes
			// read them back.
			writer.WriteAttributeString(DebugMessages.StringTable.GetString(73400), subItem.Url);
			writer.WriteAttributeString(StateAttribute, subItem.State.ToString());
			writer.WriteAttributeString(CheckedAttribute, subItem.Checked ? "1" : "0");
			writer.WriteAttributeString(TitleAttribute, subItem.Title);
			writer.WriteAttributeString(EstimatedSizeAttribute, subItem.EstimatedSize);
			writer.WriteAttributeString(DurationAttribute, TimeSpan.FromSeconds(subItem.Duration).ToString());
			writer.WriteAttributeString(SelectedFormatAttribute, subItem.SelectedFormat);
			writer.WriteAttributeString(ImagePathAttribute, subItem.ImagePath);
			writer.WriteAttributeString(StatusAttribute, subItem.Status);
			// Output, error and date attributes are written only when the sub-item has info;
			// without them, reading gives an empty output name and the current time as the date.
			if (DownloadTools.DownloadHelpers.TryGetInfo(subItem, out info))
			{
				writer.WriteAttributeString(OutputFileNameAttribute, info.OutputFileNameAfterDownloading);
				writer.WriteAttributeString(LastErrorAttribute, info.LastError.ToString());
				writer.WriteAttributeString(LastErrorMessageAttribute, info.LastErrorMessage);
				writer.WriteAttributeString(DownloadDateAttribute, info.DownloadDate.ToString(_dateFormat, CultureInfo.InvariantCulture));
			}
			// With only attributes this may write a self-closing element; ReadPlaylist relies on
			// no sub-item end tags, so both forms read back the same.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Restores the saved list: the ready links (GetUrls), the finished items as history
		/// (PendingItems) and the popular-sites list, which stays null when none was saved.
		/// </summary>
		public void Load()
		{
			// LoadPlaylistFile must come first: it creates the ready-link list and writes the
			// completed entries to the backup that LoadBackup reads into PendingItems.
			LoadPlaylistFile();
			LoadBackup();
			LoadPopularList();
			if (PopularItems.Count == 0)
			{
				PopularItems = null;
			}
		}

		/// <summary>Saves the list and, when there is one, the popular-sites list.</summary>
		public void Save()
		{
			// With the default argument, SaveItems writes the main list file, not the backup.
			SaveItems();
			if (PopularItems != null)
			{
				SavePopularList();
			}
		}

		/// <summary>Closes a reader left open and empties the lists.</summary>
		public void Dispose()
		{
			if (_reader != null)
			{
				_reader.Close();
			}
			// Only the lists in memory are cleared; the files stay on disk.
			Reset();
		}

		/// <summary>The links of the ready items read by Load.</summary>
		public IList<string> GetUrls()
		{
			return GetReadyUrls();
		}

		/// <summary>
		/// Rebuilds Items from the list: its Completed rows, top to bottom. CurrentItem becomes
		/// the last of them, as after a removal.
		/// </summary>
		public void RefreshItems()
		{
			Items.Clear();
			// Items follows the collection's order, so the last completed row becomes CurrentItem.
			// For rows [A Completed, B Ready, C Completed, D Failed], Items is [A, C], and
			// SaveItems then walks indexes 1 and 0: it writes B and skips A, and D is not reached.
			foreach (DliItem item in _collection)
			{
				if (item.State == DliItem.ItemState.Completed)
				{
					Items.Add(item);
				}
			}
			CurrentItem = Items.Count == 0 ? null : Items[Items.Count - 1];
		}

		/// <summary>True when there is history to show (the history menu item).</summary>
		public bool CanShowHistory
		{
			get
			{
				// Counts both the rows taken from the list and the history restored from the
				// backup.
				return Items.Count > 0 || PendingItems.Count > 0;
			}
		}

		/// <summary>True when there is history to clear (the clear-history menu item).</summary>
		public bool CanClearHistory
		{
			get
			{
				return CanShowHistory;
			}
		}

		/// <summary>True when a finished item in Items, or one of its sub-items, has its downloaded file on disk.</summary>
		public bool HasConvertibleItems()
		{
			// Rows without info are skipped; File.Exists returns false for a null or empty path,
			// so items with no output name do not count.
			foreach (DliItem item in Items)
			{
				DliItemInfo info;
				if (!DownloadTools.DownloadHelpers.TryGetInfo(item, out info))
				{
					continue;
				}
				if (File.Exists(info.OutputFileNameAfterDownloading))
				{
					return true;
				}
				if (info.SubItems != null)
				{
					foreach (DliItem subItem in info.SubItems)
					{
						DliItemInfo subInfo;
						if (DownloadTools.DownloadHelpers.TryGetInfo(subItem, out subInfo) && File.Exists(subInfo.OutputFileNameAfterDownloading))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
