/*
 * Compresses and decompresses whole byte arrays in memory with SharpZipLib's Deflater and
 * Inflater, draining the output through a 1024-byte buffer into a MemoryStream. Decompress throws
 * when the input ends before the stream is complete.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace ETModel
{
    public static class ZipHelper
    {
        /// <summary>
        /// 压缩
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static byte[] Compress(byte[] content)
        {
            Deflater deflater = new Deflater();
            // Level 9 is the strongest compression. Finish must come before the loop, or
            // IsFinished never becomes true.
            deflater.SetLevel(9);
            deflater.SetInput(content);
            deflater.Finish();
            // The capacity is only a starting size, and the stream grows as output is written.
            using(MemoryStream memoryStream = new MemoryStream(content.Length))
            {
                byte[] buf = new byte[1024];
                while (!deflater.IsFinished)
                {
                    int n = deflater.Deflate(buf);
                    memoryStream.Write(buf, 0, n);
                }
                return memoryStream.ToArray();
            }
        }
        
        /// <summary>
        /// 解压缩
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static byte[] Decompress(byte[] content)
        {
            return Decompress(content, 0, content.Length);
        }

        /// <summary>
        /// 解压缩
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static byte[] Decompress(byte[] content, int offset, int count)
        {
            Inflater inflater = new Inflater();
            // offset and count select the compressed slice to read within content.
            inflater.SetInput(content, offset, count);
            using(MemoryStream memoryStream = new MemoryStream(content.Length))
            {
                byte[] buf = new byte[1024];
                while (!inflater.IsFinished)
                {
                    int n = inflater.Inflate(buf);
                    // Inflate returning 0 while it still needs input or a dictionary means the
                    // data stopped early; without this throw the loop would never end.
                    if (n == 0 && (inflater.IsNeedingInput || inflater.IsNeedingDictionary))
                    {
                        throw new InvalidDataException("compressed data is incomplete");
                    }
                    memoryStream.Write(buf, 0, n);
                }
                return memoryStream.ToArray();
            }
        }
    }
}
