/*
 * Exposes a directory on disk as a resource package. The constructor scans the directory once into
 * the inherited entry tree, and later reads join each entry's relative path back onto the package
 * root. If the directory does not exist, the tree stays empty and lookups find nothing.
 */
using System.IO;
using System.Text;

namespace ETModel
{
	/// <summary>
	/// 文件夹目录资源包
	/// </summary>
	public class FolderPackage : ResourcePackage
	{
		public FolderPackage(string packageName) : base(packageName)
		{
			BuildTree();
		}

		protected override void BuildTree()
		{
			if (!Directory.Exists(Name))
			{
				return;
			}
			int prefixLength = Name.Length;
			// prefixLength must cover the root and one separator. For root "../Config" (length 9),
			// the prefix length becomes 10, so "../Config/a.txt" gets FullName "a.txt". A root
			// that already ends in '/' or '\\' is not bumped.
			switch (Name[prefixLength - 1])
			{
				case ResourcePackage.DirectorySeparator:
				case ResourcePackage.AltDirectorySeparator: break;
				default: ++prefixLength; break;
			}
			BuildTree(Root, Name, prefixLength);
		}

		// Note: you have to start prefixLength at the appropriate location so you get the proper relative path
		void BuildTree(DirectoryEntry parent, string path, int prefixLength)
		{
			foreach (var dir in Directory.EnumerateDirectories(path))
			{
				var name = Path.GetFileName(dir);
				var fullName = dir.Substring(prefixLength);
				var entry = new DirectoryEntry(this, name, fullName);
				// Each directory is added before its contents are walked, so its path is already
				// registered when its children are bound.
				parent.AddChild(entry, false);
				BuildTree(entry, dir, prefixLength);
			}

			foreach (var file in Directory.EnumerateFiles(path))
			{
				var name = Path.GetFileName(file);
				var fullName = file.Substring(prefixLength);
				var entry = new FileEntry(this, name, fullName);
				parent.AddChild(entry, false);
			}
		}

		public override byte[] ReadAllBytes(FileEntry entry)
		{
			return File.ReadAllBytes(Path.Combine(Name, entry.FullName));
		}

		public override string ReadAllText(FileEntry entry, Encoding encoding)
		{
			return File.ReadAllText(Path.Combine(Name, entry.FullName), encoding);
		}

		public override Stream OpenFile(FileEntry entry)
		{
			return File.OpenRead(Path.Combine(Name, entry.FullName));
		}
	}
}
