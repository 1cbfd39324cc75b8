using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace ETModel
{
	/// <summary>
	/// Deflate (zlib format) compression of byte segments through SharpZipLib.
	/// </summary>
	public static class CompressHelper
	{
		/// <summary>
		/// Compresses the segment. The result starts at index 0 of its array and begins with
		/// offset reserved bytes (zeroed) before the compressed data, so a caller can write a
		/// header there; its Count includes them.
		/// </summary>
		public static ArraySegment<byte> SharpZipCompress(in ArraySegment<byte> data, int offset)
		{
			var output = new MemoryStream();
			output.SetLength(offset);
			output.Position = offset;
			using (var deflater = new DeflaterOutputStream(output) { IsStreamOwner = false })
			{
				deflater.Write(data.Array, data.Offset, data.Count);
			}
			return new ArraySegment<byte>(output.GetBuffer(), 0, (int)output.Length);
		}

		/// <summary>
		/// Reverses SharpZipCompress for a segment holding only the compressed data.
		/// </summary>
		public static ArraySegment<byte> SharpZipDecompress(in ArraySegment<byte> data)
		{
			var output = new MemoryStream();
			using (var input = new MemoryStream(data.Array, data.Offset, data.Count))
			using (var inflater = new InflaterInputStream(input))
			{
				inflater.CopyTo(output);
			}
			return new ArraySegment<byte>(output.GetBuffer(), 0, (int)output.Length);
		}
	}
}
