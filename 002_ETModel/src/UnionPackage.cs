using System.IO;
using System.Text;

namespace ETModel
{
	/// <summary>
	/// Several packages seen as one tree. Where two hold the same file, the one given first wins;
	/// each file is read from the package that holds it.
	/// </summary>
	public class UnionPackage : ResourcePackage
	{
		private readonly ResourcePackage[] m_Packages;

		public UnionPackage(string packageName, params ResourcePackage[] packages) : base(packageName)
		{
			m_Packages = packages;
			BuildTree();
		}

		protected override void BuildTree()
		{
			foreach (var package in m_Packages)
			{
				Root.Union(package.Root, false);
			}
		}

		public override byte[] ReadAllBytes(FileEntry entry)
		{
			return entry.Owner.ReadAllBytes(entry);
		}

		public override string ReadAllText(FileEntry entry, Encoding encoding)
		{
			return entry.Owner.ReadAllText(entry, encoding);
		}

		public override Stream OpenFile(FileEntry entry)
		{
			return entry.Owner.OpenFile(entry);
		}

		/// <summary>
		/// The packages go with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (var package in m_Packages)
				{
					package.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
