using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ETModel
{
	/// <summary>
	/// 资源包
	/// </summary>
	public abstract class ResourcePackage : IDisposable
	{
		public readonly string Name;
		public readonly DirectoryEntry Root;
		/// <summary>
		/// Maps each directory's relative path to its entry, with both separators ignored and case
		/// ignored, so lookups skip walking the entry tree.
		/// </summary>
		protected readonly TrieMap<DirectoryEntry> m_Directories;

		protected const char DirectorySeparator = '/';
		protected const char AltDirectorySeparator = '\\';

		protected static char[] SeparatorChars
			=> m_SeparatorChars ?? (m_SeparatorChars = new[] { AltDirectorySeparator, DirectorySeparator });

		private static char[] m_SeparatorChars;

		protected abstract void BuildTree();

		public abstract byte[] ReadAllBytes(FileEntry entry);
		public abstract string ReadAllText(FileEntry entry, Encoding encoding);
		public abstract Stream OpenFile(FileEntry entry);

		public TrieMap<DirectoryEntry> Directories
		{
			get => m_Directories;
		}

		protected ResourcePackage(string packageName)
		{
			Name = packageName;
			Root = new DirectoryEntry(this, "/", "/");
			// Separators are not stored in the trie, so "a/b" and "a\\b" reach the same node.
			m_Directories = new TrieMap<DirectoryEntry>(DirectorySeparator, AltDirectorySeparator, true);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public override string ToString()
		{
			return $"{GetType().Name}@{Name}";
		}

		/// <summary>
		/// Gets the child files matching the search pattern in the specified directory and return their full paths.
		/// </summary>
		/// <param name="path">Directory path to search for.</param>
		/// <param name="searchPattern">Search pattern.</param>
		/// <param name="searchOption">Specifies whether to search the current directory, or the current directory and all subdirectories.</param>
		/// <returns>Enumerator for file full paths.</returns>
		/// <exception cref="ArgumentNullException">The <strong>searchPattern</strong> is null.</exception>
		protected IEnumerable<string> InternalGetFiles(string path, string searchPattern, SearchOption searchOption)
		{
			var parentEntry = FindParentEntry(path, searchPattern);
			if (parentEntry == null)
				return Enumerable.Empty<string>();

			var searchRegex = BuildSearchRegex(searchPattern);
			// An empty pattern matches nothing and returns an empty sequence.
			if (searchRegex == null) return Enumerable.Empty<string>();

			// Results are produced lazily, so the tree is walked only while the caller enumerates.
			IEnumerable<string> Search(Entry root, Regex regex, bool recursive)
			{
				foreach (var child in root)
				{
					if (child.IsDirectory)
					{
						if (recursive)
						{
							foreach (var childPath in Search(child, regex, true))
								yield return childPath;
						}
					}
					else if (regex.IsMatch(child.Name))
						yield return child.FullName;
				}
			}

			if (searchOption == SearchOption.TopDirectoryOnly)
				return Search(parentEntry, searchRegex, false);
			return Search(parentEntry, searchRegex, true);
		}

		/// <summary>
		/// Gets the child files matching the search pattern in the specified directory and return metadata.
		/// </summary>
		/// <param name="path">Directory path to search for.</param>
		/// <param name="searchPattern">Search pattern.</param>
		/// <param name="searchOption">Specifies whether to search the current directory, or the current directory and all subdirectories.</param>
		/// <returns>Enumerator for file entries.</returns>
		/// <exception cref="ArgumentNullException">The <strong>searchPattern</strong> is null.</exception>
		protected IEnumerable<Entry> InternalGetFileEntries(string path, string searchPattern, SearchOption searchOption)
		{
			var parentEntry = FindParentEntry(path, searchPattern);
			if (parentEntry == null)
				return Enumerable.Empty<Entry>();

			var searchRegex = BuildSearchRegex(searchPattern);
			if (searchRegex == null) return Enumerable.Empty<Entry>();

			IEnumerable<Entry> Search(Entry root, Regex regex, bool recursive)
			{
				foreach (var child in root)
				{
					if (child.IsDirectory)
					{
						if (recursive)
						{
							foreach (var childPath in Search(child, regex, true))
								yield return childPath;
						}
					}
					else if (regex.IsMatch(child.Name))
						yield return child;
				}
			}

			if (searchOption == SearchOption.TopDirectoryOnly)
				return Search(parentEntry, searchRegex, false);
			return Search(parentEntry, searchRegex, true);
		}

		/// <summary>
		/// Gets the child directories matching the search pattern in the specified directory and return their full paths.
		/// </summary>
		/// <param name="path">Directory path to search for.</param>
		/// <param name="searchPattern">Search pattern.</param>
		/// <param name="searchOption">Specifies whether to search the current directory, or the current directory and all subdirectories.</param>
		/// <returns>Enumerator for directory full paths.</returns>
		/// <exception cref="ArgumentNullException">The <strong>searchPattern</strong> is null.</exception>
		protected IEnumerable<string> InternalGetDirectories(string path, string searchPattern, SearchOption searchOption)
		{
			var parentEntry = FindParentEntry(path, searchPattern);
			if (parentEntry == null) return Enumerable.Empty<string>();

			var searchRegex = BuildSearchRegex(searchPattern);
			if (searchRegex == null) return Enumerable.Empty<string>();

			IEnumerable<string> Search(Entry root, Regex regex, bool recursive)
			{
				foreach (var child in root)
				{
					if (child.IsDirectory)
					{
						if (regex.IsMatch(child.Name))
							yield return child.FullName;
						if (recursive)
						{
							foreach (var childPath in Search(child, regex, true))
								yield return childPath;
						}
					}
				}
			}

			if (searchOption == SearchOption.TopDirectoryOnly)
				return Search(parentEntry, searchRegex, false);
			return Search(parentEntry, searchRegex, true);
		}

		/// <summary>
		/// Gets the child directories matching the search pattern in the specified directory and return metadata.
		/// </summary>
		/// <param name="path">Directory path to search for.</param>
		/// <param name="searchPattern">Search pattern.</param>
		/// <param name="searchOption">Specifies whether to search the current directory, or the current directory and all subdirectories.</param>
		/// <returns>Enumerator for directory entries.</returns>
		/// <exception cref="ArgumentNullException">The <strong>searchPattern</strong> is null.</exception>
		protected IEnumerable<Entry> InternalGetDirectoryEntries(string path, string searchPattern, SearchOption searchOption)
		{
			var parentEntry = FindParentEntry(path, searchPattern);
			if (parentEntry == null) return Enumerable.Empty<Entry>();

			var searchRegex = BuildSearchRegex(searchPattern);
			if (searchRegex == null) return Enumerable.Empty<Entry>();

			IEnumerable<Entry> Search(Entry root, Regex regex, bool recursive)
			{
				foreach (var child in root)
				{
					if (child.IsDirectory)
					{
						if (regex.IsMatch(child.Name))
							yield return child;
						if (recursive)
						{
							foreach (var childPath in Search(child, regex, true))
								yield return childPath;
						}
					}
				}
			}

			if (searchOption == SearchOption.TopDirectoryOnly)
				return Search(parentEntry, searchRegex, false);
			return Search(parentEntry, searchRegex, true);
		}

		/// <summary>
		/// Gets the child files and directories matching the search pattern in the specified directory and return their full paths.
		/// </summary>
		/// <param name="path">Directory path to search for.</param>
		/// <param name="searchPattern">Search pattern.</param>
		/// <param name="searchOption">Specifies whether to search the current directory, or the current directory and all subdirectories.</param>
		/// <returns>Enumerator for file and directory full paths.</returns>
		/// <exception cref="ArgumentNullException">The <strong>searchPattern</strong> is null.</exception>
		protected IEnumerable<Entry> InternalGetEntries(string path, string searchPattern, SearchOption searchOption)
		{
			var parentEntry = FindParentEntry(path, searchPattern);
			if (parentEntry == null) return Enumerable.Empty<Entry>();

			var searchRegex = BuildSearchRegex(searchPattern);
			if (searchRegex == null) return Enumerable.Empty<Entry>();

			IEnumerable<Entry> Search(Entry root, Regex regex, bool recursive)
			{
				foreach (var child in root)
				{
					// Unlike the file and directory searches, both kinds are matched here, and
					// directories are recursed into whether or not their own name matches.
					if (regex.IsMatch(child.Name))
						yield return child;
					if (child.IsDirectory && recursive)
					{
						foreach (var childPath in Search(child, regex, true))
							yield return childPath;
					}
				}
			}

			if (searchOption == SearchOption.TopDirectoryOnly)
				return Search(parentEntry, searchRegex, false);
			return Search(parentEntry, searchRegex, true);
		}

		/// <summary>
		/// Build a regular expression for file system name matching.
		/// </summary>
		/// <param name="searchPattern">Search pattern for file entry.</param>
		/// <returns>Regular expression</returns>
		/// <exception cref="ArgumentNullException">The <strong>searchPattern</strong> is null.</exception>
		protected Regex BuildSearchRegex(string searchPattern)
		{
			if (searchPattern == null)
				throw new ArgumentNullException(nameof(searchPattern));

			if (String.IsNullOrEmpty(searchPattern))
				return null;

			// Only the part after the last separator is turned into a regex; the directory part is
			// resolved by FindParentEntry.
			var last = searchPattern.LastIndexOfAny(SeparatorChars);
			last = last >= 0 ? last + 1 : 0;
			// A pattern ending in a separator, such as "sub/", matches every name.
			if (last == searchPattern.Length)
				return new Regex(".*");

			int i = 0;
			int count = searchPattern.Length;
			// Worst case every character needs two output chars ('.' becomes "\\." and '*' becomes
			// ".*") plus '^' and '$', e.g. "*.txt" needs at most 12.
			Span<char> pattern = stackalloc char[(count - last) * 2 + 2];

			pattern[i++] = '^';
			for (int j = last; j < count; j++)
			{
				char c = searchPattern[j];
				switch (c)
				{
					case '.':
						pattern[i++] = '\\';
						break;
					case '?':
						pattern[i++] = '.';
						break;
					case '*':
						pattern[i++] = '.';
						// use ".*" to match "*"
						break;
				}

				// Other regex metacharacters such as '+', '(' or '[' are copied unescaped and keep
				// their regex meaning.
				pattern[i++] = c;
			}

			pattern[i++] = '$';
			// The regex is anchored and case-sensitive, e.g. "*.txt" becomes "^.*\\.txt$", while
			// entry lookups themselves ignore case.
			return new Regex(pattern.Slice(0, i).ToString());
		}

		/// <summary>
		/// Reads all content from a file and returns it as a byte array.
		/// </summary>
		/// <param name="path">File path.</param>
		/// <returns>The content from a file. Returns null If it not found.</returns>
		protected byte[] InternalReadAllBytes(string path)
		{
			return FindEntry(path)?.ReadAllBytes();
		}

		/// <summary>
		/// Reads all content from a file and returns it as a string.
		/// </summary>
		/// <param name="path">File path.</param>
		/// <param name="encoding">Text encoding.</param>
		/// <returns>The content from a file. Returns null If it not found.</returns>
		protected string InternalReadAllText(string path, Encoding encoding)
		{
			return FindEntry(path)?.ReadAllText(encoding);
		}

		protected Stream InternalOpenFile(string path)
		{
			var entry = FindEntry(path);
			if (entry != null)
				return entry.OpenFile();
			// A missing path yields Stream.Null rather than null, so callers can always dispose
			// the result.
			return Stream.Null;
		}

		public IEnumerable<string> GetFiles(SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetFiles("", "*", searchOption);
		public IEnumerable<string> GetFiles(string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetFiles("", searchPattern, searchOption);
		public IEnumerable<string> GetFiles(string path, string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetFiles(NormalizePath(path), searchPattern, searchOption);

		public IEnumerable<Entry> GetFileEntries(SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetFileEntries("", "*", searchOption);
		public IEnumerable<Entry> GetFileEntries(string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetFileEntries("", searchPattern, searchOption);
		public IEnumerable<Entry> GetFileEntries(string path, string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetFileEntries(NormalizePath(path), searchPattern, searchOption);

		public IEnumerable<string> GetDirectories(SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetDirectories("", "*", searchOption);
		public IEnumerable<string> GetDirectories(string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetDirectories("", searchPattern, searchOption);
		public IEnumerable<string> GetDirectories(string path, string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetDirectories(NormalizePath(path), searchPattern, searchOption);

		public IEnumerable<Entry> GetDirectoryEntries(SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetDirectoryEntries("", "*", searchOption);
		public IEnumerable<Entry> GetDirectoryEntries(string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetDirectoryEntries("", searchPattern, searchOption);
		public IEnumerable<Entry> GetDirectoryEntries(string path, string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetDirectoryEntries(NormalizePath(path), searchPattern, searchOption);

		public IEnumerable<Entry> GetEntries(SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetEntries("", "*", searchOption);
		public IEnumerable<Entry> GetEntries(string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetEntries("", searchPattern, searchOption);
		public IEnumerable<Entry> GetEntries(string path, string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
			=> InternalGetEntries(NormalizePath(path), searchPattern, searchOption);

		public bool Exists(string path)
		{
			if (string.IsNullOrEmpty(path))
				return false;

			return FindEntry(path) != null;
		}
		public bool ExistsFile(string file)
		{
			if (string.IsNullOrEmpty(file))
				return false;

			var entry = FindEntry(file);
			return entry != null && !entry.IsDirectory;
		}
		public bool ExistsDirectory(string path)
		{
			if (string.IsNullOrEmpty(path))
				return false;

			var entry = FindEntry(path);
			return entry != null && entry.IsDirectory;
		}

		public Stream OpenFile(string path) => InternalOpenFile(NormalizePath(path));

		public byte[] ReadAllBytes(string path) => InternalReadAllBytes(NormalizePath(path));
		public string ReadAllText(string path) => InternalReadAllText(NormalizePath(path), Encoding.UTF8);
		public string ReadAllText(string path, Encoding encoding) => InternalReadAllText(NormalizePath(path), encoding);

		protected static string NormalizePath(string path)
		{
			if (path == null)
				return String.Empty;
			// Leading and trailing separators are dropped, so "/a/b/" and "a/b" find the same
			// entry.
			return path.Trim().Trim(SeparatorChars);
		}

		protected static string NormalizeFile(string file)
		{
			if (file == null)
				return String.Empty;
			// Unlike NormalizePath, a trailing separator is kept, so the separator loop in
			// FindParentEntry still walks the last directory of the pattern.
			return file.Trim().TrimStart(SeparatorChars);
		}

		public void BindEntry(Entry entry)
		{
			if (entry is DirectoryEntry dir)
			{
				// Only directories are indexed in the trie; files are found through their parent's
				// child map.
				m_Directories.Add(dir.FullName, dir);
			}
		}

		/// <summary>
		/// Find the specified file or directory by entire path.
		/// </summary>
		/// <param name="path">entire path.</param>
		/// <returns>file or directory entry or null.</returns>
		public Entry FindEntry(string @path)
		{
			// Every separator-delimited segment except the last must be an indexed directory; the
			// last may be a directory or a file.
			@path = NormalizePath(@path);
			int startIndex = 0;
			int length = @path.Length;
			if (length == 0) return null; // path is empty or null
			var node = m_Directories.Root;

			// find directory entry
			for (int j = 0; j < length; ++j)
			{
				var c = @path[j];
				switch (c)
				{
					case DirectorySeparator:
					case AltDirectorySeparator:
						// Each segment continues from the previous node, so the trie path
						// accumulates across segments instead of restarting.
						node = FindDirectoryNode(node, @path, startIndex, j - startIndex);
						// find done.
						if (node == null || !node.IsTerminal)
							return null;
						startIndex = j + 1;
						break;
				}
			}

			// find as directory
			if (startIndex < length)
			{
				// First tries the last segment as a directory; otherwise it is looked up as a
				// child of the directory already reached.
				var terminal = FindDirectoryNode(node, @path, startIndex, length - startIndex);
				// find done.
				if (terminal == null || !terminal.IsTerminal)
				{
					// find file in root
					if (node.IsRoot)
						return Root.GetChild(@path.Substring(startIndex, length - startIndex));
					return node.Value.GetChild(@path.Substring(startIndex, length - startIndex));
				}
				node = terminal;
			}

			return node.Value;
		}

		/// <summary>
		/// Find the parent of the specified file or directory. Normal search will return null.
		/// </summary>
		/// <param name="path">entire path.</param>
		/// <param name="file">file name</param>
		/// <returns>file or directory parent entry or null.</returns>
		protected Entry FindParentEntry(string path, string file = null)
		{
			var node = m_Directories.Root;
			path = NormalizeFile(path);

			int startIndex = 0;
			int length = path.Length;

			// find directory entry
			for (int j = 0; j < length; ++j)
			{
				var c = path[j];
				switch (c)
				{
					case DirectorySeparator:
					case AltDirectorySeparator:
						node = FindDirectoryNode(node, path, startIndex, j - startIndex);
						// find done.
						if (node == null || !node.IsTerminal)
							return null;
						startIndex = j + 1;
						break;
				}
			}

			// find as directory
			if (startIndex < length)
			{
				// find last as directory
				node = FindDirectoryNode(node, path, startIndex, length - startIndex);
				// find done.
				if (node == null || !node.IsTerminal)
				{
					return null;
				}
			}

			file = NormalizeFile(file);
			length = file.Length;
			startIndex = 0;
			for (int j = 0; j < length; ++j)
			{
				var c = file[j];
				switch (c)
				{
					case DirectorySeparator:
					case AltDirectorySeparator:
						node = FindDirectoryNode(node, file, startIndex, j - startIndex);
						// find done.
						if (node == null || !node.IsTerminal)
							return null;
						startIndex = j + 1;
						break;
				}
			}

			// An empty path with no directory segments stays at the trie root, which maps to Root.
			if (node.IsRoot)
				return Root;

			return node.Value;
		}

		/// <summary>
		/// Find the directory node from the trie map tree.
		/// </summary>
		/// <param name="root">root of the directory tree.</param>
		/// <param name="path">entire path.</param>
		/// <param name="startIndex">begin find index of path.</param>
		/// <param name="length">length find of path.</param>
		/// <returns></returns>
		protected TrieMapNode<DirectoryEntry> FindDirectoryNode(TrieMapNode<DirectoryEntry> root, string path, int startIndex, int length)
		{
			return TrieMap<DirectoryEntry>.FindNode(root, path, startIndex, length, DirectorySeparator, AltDirectorySeparator);
		}

		public string DebugTrace()
		{
			void Build(DirectoryEntry parent, StringBuilder builder)
			{
				foreach (var child in parent)
				{
					builder.AppendLine(child.ToString());
					if (child.IsDirectory)
						Build(child as DirectoryEntry, builder);
				}
			}

			var builder = new StringBuilder();
			Build(this.Root, builder);

			return builder.ToString();
		}

		/// <summary>
		/// 入口
		/// </summary>
		public abstract class Entry
		{
			public readonly ResourcePackage Owner;
			public readonly string Name;
			public readonly string FullName;
			protected DirectoryEntry m_Parent;

			public abstract bool IsDirectory { get; }

			public abstract Stream OpenFile();

			public abstract string ReadAllText(Encoding encoding);

			public abstract byte[] ReadAllBytes();

			public DirectoryEntry Parent
			{
				get => m_Parent;
				set => m_Parent = value;
			}

			public bool IsRoot => m_Parent == null;

			protected Entry(ResourcePackage owner, string name, string fullName)
			{
				Owner = owner;
				Name = name;
				FullName = fullName;
			}

			public override string ToString()
			{
				return $"{Owner.Name}@{FullName}";
			}

			public virtual void AddChild(Entry entry, bool overwrite = false)
			{
				throw new NotSupportedException();
			}

			public virtual Entry GetChild(string name)
			{
				return null;
			}

			public string ReadAllText()
			{
				return ReadAllText(Encoding.UTF8);
			}

			public virtual IEnumerator<Entry> GetEnumerator()
			{
				yield break;
			}
		}

		public class DirectoryEntry : Entry
		{
			/// <summary>
			/// Keys compare ignoring case, so "A.txt" and "a.txt" are the same child.
			/// </summary>
			private readonly Dictionary<string, Entry> m_Entries;

			public override bool IsDirectory => true;

			public DirectoryEntry(ResourcePackage owner, string name, string fullName) :
				base(owner, name, fullName)
			{
				// windows directory ignore case.
				m_Entries = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);
			}

			public override void AddChild(Entry entry, bool overwrite = false)
			{
				if (!overwrite && m_Entries.ContainsKey(entry.Name))
					throw new ArgumentException(FullName + " already contains " + entry.Name + " entry.");
				entry.Parent = this;
				// Registers directories in the owner's trie as they are added, which keeps
				// FindEntry in step with the tree.
				Owner.BindEntry(entry);
				m_Entries[entry.Name] = entry;
			}

			public override Entry GetChild(string name)
			{
				if (m_Entries.TryGetValue(name, out var entry))
					return entry;
				return null;
			}

			public override IEnumerator<Entry> GetEnumerator()
			{
				return m_Entries.Values.GetEnumerator();
			}

			/// <summary>
			/// Merges another directory into this one: directories merge recursively, and an
			/// existing file is replaced only when overwrite is true.
			/// </summary>
			public void Union(Entry other, bool overwrite = false)
			{
				if (other == null || !other.IsDirectory) return;
				var dir = (DirectoryEntry)other;
				foreach (var pair in dir.m_Entries)
				{
					if (this.m_Entries.TryGetValue(pair.Key, out var entry))
					{
						// A file and a directory with the same name cannot be merged and throw.
						if (entry.IsDirectory != pair.Value.IsDirectory)
							throw new InvalidOperationException($"Bad {nameof(Union)} between {entry} and {pair.Value} are not same {nameof(Entry)} type.");
						if (!entry.IsDirectory && !overwrite)
							continue;
					}

					if (pair.Value is FileEntry)
					{
						// The clone keeps the other entry's owner, so reads still go to the
						// package that holds the file.
						AddChild(((FileEntry)pair.Value).Clone(), overwrite);
					}
					else
					{
						if (entry == null)
						{
							// The new directory belongs to this owner, so it is indexed in this
							// package's trie by AddChild.
							entry = new DirectoryEntry(Owner, pair.Value.Name, pair.Value.FullName);
							AddChild(entry, false);
						}

						((DirectoryEntry)entry).Union(pair.Value, overwrite);
					}
				}
			}

			public override Stream OpenFile()
			{
				return Stream.Null;
			}

			public override string ReadAllText(Encoding encoding)
			{
				return null;
			}

			public override byte[] ReadAllBytes()
			{
				return null;
			}
		}

		public class FileEntry : Entry
		{
			public override bool IsDirectory => false;

			public FileEntry(ResourcePackage owner, string name, string fullName) : base(owner, name, fullName)
			{
			}

			public override Stream OpenFile()
			{
				return Owner.OpenFile(this);
			}

			public override string ReadAllText(Encoding encoding)
			{
				return Owner.ReadAllText(this, encoding);
			}

			public override byte[] ReadAllBytes()
			{
				return Owner.ReadAllBytes(this);
			}

			public virtual FileEntry Clone()
			{
				return new FileEntry(this.Owner, this.Name, this.FullName);
			}
		}
	}
}
