using System;

namespace ETModel
{
    /// <summary>
    /// Compression of serialized data with the SharpZipLib deflater of ZipHelper.
    /// </summary>
    public static class CompressHelper
    {
        /// <summary>
        /// The compressed bytes start at offset, so the caller can put a header in the bytes
        /// before them; the result covers the header too.
        /// </summary>
        public static ArraySegment<byte> SharpZipCompress(in ArraySegment<byte> data, int offset)
        {
            byte[] zipped = ZipHelper.Compress(data.ToArray());
            byte[] buffer = new byte[offset + zipped.Length];
            Buffer.BlockCopy(zipped, 0, buffer, offset, zipped.Length);
            return new ArraySegment<byte>(buffer);
        }

        public static ArraySegment<byte> SharpZipDecompress(in ArraySegment<byte> data)
        {
            return new ArraySegment<byte>(ZipHelper.Decompress(data.Array, data.Offset, data.Count));
        }
    }
}
