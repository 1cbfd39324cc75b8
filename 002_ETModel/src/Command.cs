/*
 * Frames a DData message as one attribute byte followed by the JsonBinary payload. Payloads longer
 * than MIN_COMPRESS_LENGTH are compressed, and bit 0b10 of that byte is set so Deserialize knows
 * to decompress before decoding. Serialize and Deserialize must agree on that first byte, and only
 * the compress bit is set or tested here.
 */
using System;
using System.Runtime.CompilerServices;

namespace ETModel
{
    public static partial class Serializer
    {
        public class Command
        {
            /// <summary>
            /// 0x40_0000 is 4,194,304 bytes. It is compared only with the compressed size.
            /// </summary>
            public static int MAX_MESSAGE_LENGTH = 0x40_0000;
            /// <summary>
            /// 0x2000 is 8,192 bytes. A payload of exactly 8,192 bytes stays uncompressed because
            /// the test below is strictly greater.
            /// </summary>
            public static int MIN_COMPRESS_LENGTH = 0X2000;
            private const byte ATTRIB_RESPONSE_BIT = 0b0000_0001;
            private const byte ATTRIB_COMPRESS_BIT = 0b0000_0010;
            private const byte ATTRIB_NOCOOKIE_BIT = 0b0000_0100;

            public static byte[] Serialize(DData data)
            {
                byte attrib = 0;

                var segment = Serializer.JsonBinary.SerializeUnsafe(data);
                // With the default limits, a payload of 8,192 bytes or less cannot exceed 4 MiB,
                // so only this branch checks MAX_MESSAGE_LENGTH.
                if (segment.Count > MIN_COMPRESS_LENGTH)
                {
                    SetCompress(ref attrib);
                    segment = CompressHelper.SharpZipCompress(in segment, 1);
                    if (segment.Count > MAX_MESSAGE_LENGTH)
                    {
                        Log.Error($"DData/{nameof(Command)}: Serialize message is too long, dropped!!!");
                        return null;
                    }

                    //因为后边要用到压缩参数，所以压缩参数占用了byte数组的第一位，将其填充进数据中
                    Buffer.SetByte(segment.Array, 0, attrib);
                    return segment.ToArray();
                }
                else
                {
                    //数组池里的数组长度可能大于实际所需的长度，只能用长度来截取数据
                    byte[] buffer = new byte[segment.Count + 1];
                    // Byte 0 carries attrib, which is 0 on this path, so Deserialize decodes the
                    // payload from offset 1.
                    Buffer.SetByte(buffer, 0, attrib);
                    Buffer.BlockCopy(segment.Array, segment.Offset, buffer, 1, segment.Count);
                    return buffer;
                }
            }

            public static DData Deserialize(byte[] bytes)
            {
                // Expects at least one byte; an empty array throws at bytes[0].
                if (IsCompressed(bytes[0]))
                {
                    var segment = new ArraySegment<byte>(bytes, 1, bytes.Length - 1);
                    //可以直接解压缩返回Byte[]，但是返回的Byte[]长度很可能会超出具体长度，也只能再次封装进segment
                    segment = CompressHelper.SharpZipDecompress(in segment);
                    return Serializer.JsonBinary.Deserialize<DData>(in segment);
                }
                return Serializer.JsonBinary.Deserialize<DData>(bytes, 1, bytes.Length - 1);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static void SetCompress(ref byte attrib)
            {
                attrib |= ATTRIB_COMPRESS_BIT;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static bool IsCompressed(byte attrib)
            {
                return (attrib & ATTRIB_COMPRESS_BIT) != 0;
            }
        }
    }
}
