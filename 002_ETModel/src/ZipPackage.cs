using System.IO;
using System.IO.Compression;

namespace ETModel
{
	/// <summary>
	/// 压缩包资源包: the zip is unpacked into the temp folder, which is then read as a folder. Without
	/// the zip the package is empty.
	/// </summary>
	public class ZipPackage : FolderPackage
	{
		public ZipPackage(string zipFile, string tempPath) : base(Extract(zipFile, tempPath))
		{
		}

		/// <summary>
		/// Clears what an earlier run left in the temp folder, so nothing stale is read.
		/// </summary>
		private static string Extract(string zipFile, string tempPath)
		{
			if (Directory.Exists(tempPath))
			{
				Directory.Delete(tempPath, true);
			}
			if (File.Exists(zipFile))
			{
				ZipFile.ExtractToDirectory(zipFile, tempPath);
			}
			return tempPath;
		}
	}
}
