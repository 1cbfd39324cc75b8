/*
 * Serializes object graphs two ways: a compact binary format and a lenient JSON text format. In
 * the binary path every value is a varint type code followed by a payload, and Provider maps each
 * code to a resolver: primitives, strings, arrays of rank 1 to 3, registered IBufferFormatter or
 * IProtobuf types, and composite list and map codes built on first use. WriteContext and
 * ReadContext wrap a single call; they enforce element-count limits and handle string interning
 * against a global table from Provider.InternString and, for the optimized contexts, a per-message
 * table located through an int at the start of the output. For JSON, JsonText.Reader parses text
 * into DData objects, typed arrays and numbers chosen by size and C-like suffix, while
 * WriterContext and JsonProvider pick a writer per type code. Formatter ids and intern tables are
 * static state, so both writing and reading sides must register the same ids and strings before
 * use.
 */
using ICSharpCode.SharpZipLib.GZip;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

// ReSharper disable once CheckNamespace
namespace ETModel
{
    public static partial class Serializer
    {
        /// <summary>
        /// Encodes an int array as a varint length followed by one WriteInt32 per element. A zero
        /// length is followed by a bool that tells ReadIntArray whether the source was null (false)
        /// or empty (true); a non-empty array carries no flag.
        /// </summary>
        public static void WriteIntArray(this BufferWriter writer, int[] array)
        {
            if (array == null)
            {
                // Null writes the same zero length as an empty array; only the bool that follows
                // tells them apart.
                writer.WriteVarLenUInt32(0);
                writer.WriteBool(false);
                return;
            }

            int len = array.Length;

            // The length is an unsigned varint, matched by ReadVarLenUInt32 in ReadIntArray.
            writer.WriteVarLenUInt32((uint)len);

            if (len == 0)
            {
                writer.WriteBool(true);
                return;
            }

            foreach (var item in array)
            {
                writer.WriteInt32(item);
            }
        }

        /// <summary>
        /// Reverses WriteIntArray. For [7, 8] it reads length 2 and then two ints; for length 0 it
        /// reads the extra flag. A non-zero length allocates an array of exactly that size before
        /// any element is read.
        /// </summary>
        public static int[] ReadIntArray(this BufferReader reader)
        {
            uint len = reader.ReadVarLenUInt32();
            if (len == 0)
            {
                // A false flag restores null; a true flag returns the shared empty array from
                // Array.Empty<int>().
                if (!reader.ReadBool())
                {
                    return null;
                }

                return Array.Empty<int>();
            }

            int[] array = new int[len];

            for (int i = 0; i < len; ++i)
            {
                array[i] = reader.ReadInt32();
            }

            return array;
        }
        #region 自定义序列化
        /// <summary>
        /// Per-call state for binary writing. Write runs Prepare, then Provider.WriteValue, then
        /// Cleanup, and every resolver gets the context so it can skip default values, check counts
        /// and intern strings. Prepare and Cleanup both clear the string maps, so one instance can
        /// serve call after call but must not be used by two writes at once.
        /// </summary>
        internal class WriteContext
        {
            /// <summary>
            /// Optimized and Normal are created lazily in their getters because a ThreadStatic
            /// field initializer would run only on the first thread. Each thread therefore gets its
            /// own instances with separate maps.
            /// </summary>
            [ThreadStatic]
            private static WriteContext s_Normal;
            [ThreadStatic]
            private static WriteContext s_Optimized;

            /// <summary>
            /// Skips default values and uses both the per-message table and global intern lookups
            /// (the third constructor argument defaults to true).
            /// </summary>
            public static WriteContext Optimized => s_Optimized ?? (s_Optimized = new WriteContext(true, true));
            /// <summary>
            /// Default is an ordinary static shared by every thread. It neither skips defaults nor
            /// builds a local table, so it reserves no head int and its maps stay empty; only
            /// global intern lookups apply.
            /// </summary>
            public static WriteContext Default = new WriteContext(false, false, true);
            /// <summary>
            /// Same as Optimized except that global intern lookups are off, so the output does not
            /// depend on what Provider.InternString has registered.
            /// </summary>
            public static WriteContext Normal => s_Normal ?? (s_Normal = new WriteContext(true, true, false));

            private readonly bool m_SkipDefaultValue;
            /// <summary>
            /// Maps a string to the writer position of its first inline occurrence in the current
            /// message.
            /// </summary>
            private readonly Dictionary<string, int> m_StringMap = new Dictionary<string, int>();
            /// <summary>
            /// Maps a first-occurrence position to the local index given to that string once it
            /// repeats. Cleanup writes these keys out as the per-message table.
            /// </summary>
            private readonly Dictionary<int, int> m_InternStringMap = new Dictionary<int, int>();

            private readonly bool m_UseLocalInternString;
            private readonly bool m_UseCustomInternString;
            /// <summary>
            /// Equal to Provider.InternStringStart, so local indexes stay within 1001..2000 and
            /// cannot overlap global codes, which start at 2001.
            /// </summary>
            private readonly int m_MaxInternIndex = 2001;
            /// <summary>
            /// Next local index to hand out; Prepare resets it to LocalInternStringStart (1001).
            /// </summary>
            private int m_InternIndex;
            /// <summary>
            /// Element limit for the current Write call, set by Prepare and read by CheckOverflow.
            /// </summary>
            private int m_ElementCapacity;

            public bool SkipDefaultValue => m_SkipDefaultValue;

            public WriteContext(bool skipDefaultValue, bool useLocalInternString, bool useCustomInternString = true)
            {
                m_SkipDefaultValue = skipDefaultValue;
                m_UseLocalInternString = useLocalInternString;
                m_UseCustomInternString = useCustomInternString;
            }

            /// <summary>
            /// capacity is the largest element count CheckOverflow accepts for any collection in
            /// this value. The call must not be re-entered on the same instance, because Prepare
            /// clears the maps a running write relies on.
            /// </summary>
            public void Write(BufferWriter writer, object value, int capacity = Provider.MaxElementCount)
            {
                Prepare(writer, capacity);

                Provider.WriteValue(this, writer, value);

                Cleanup(writer);
            }

            /// <summary>
            /// Chooses one of three encodings for a string. A global hit writes its global code
            /// (2001 or more). Otherwise, with the local table on, the first occurrence is written
            /// inline and its position remembered, and each later occurrence writes a local index
            /// pointing back to it. Example: "hp" written three times with no global entry produces
            /// inline text at position P, then 1001 twice, and Cleanup records P as table entry 0.
            /// </summary>
            public void WriteInternString(BufferWriter writer, string text)
            {
                // GetInternString returns -1 for a miss and 0 is used when the lookup is off, so
                // the index > 0 test treats both as "no global code".
                int index = m_UseCustomInternString ? Provider.GetInternString(text) : 0;
                if (index > 0)
                {
                    writer.WriteVarLenInt32(index);
                    return;
                }

                if (m_UseLocalInternString)
                {
                    if (m_StringMap.TryGetValue(text, out var strSeek))
                    {
                        // A local index is assigned only when a string repeats, so strings that
                        // appear once never enter the table.
                        if (!m_InternStringMap.TryGetValue(strSeek, out index))
                        {
                            index = m_InternIndex++;
                            // After 1000 indexes (1001..2000) are used up, later repeats of
                            // strings without an index are written inline again and are not
                            // recorded.
                            if (index >= m_MaxInternIndex)
                            {
                                writer.WriteVarLenString(text);
                                return;
                            }
                            m_InternStringMap.Add(strSeek, index);
                        }
                        writer.WriteVarLenInt32(index);
                    }
                    else
                    {
                        // The position is taken before the text is written so it equals the reader
                        // position at which ReadContext meets this occurrence and can match it
                        // against the table.
                        m_StringMap.Add(text, writer.Seek);
                        writer.WriteVarLenString(text);
                    }
                }
                else
                {
                    writer.WriteVarLenString(text);
                }
            }

            /// <summary>
            /// True only when skipping is enabled and the value equals default(T): null for
            /// references, 0 for numbers, false for bool.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public bool CanSkipValue<T>(T value)
            {
                if (!m_SkipDefaultValue)
                {
                    return false;
                }

                return EqualityComparer<T>.Default.Equals(value, default);
            }

            /// <summary>
            /// Throws when a collection holds more than the current capacity. A Byte type code is
            /// exempt, so byte arrays may exceed the limit. Callers check before writing the
            /// length, so an oversized collection writes nothing.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void CheckOverflow(object value, int count, int typeCode)
            {
                if (count > m_ElementCapacity && typeCode != TypeCode.Byte)
                {
                    throw new ArgumentOutOfRangeException($"The length({count}) of {value.GetType()} is" +
                        $" overflow, the maximum is {m_ElementCapacity}");
                }
            }

            /// <summary>
            /// Sets the call's capacity and, when the local table is on, resets the table state and
            /// reserves the head slot that Cleanup may fill.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private void Prepare(BufferWriter writer, int capacity)
            {
                m_ElementCapacity = capacity;

                if (m_UseLocalInternString)
                {
                    m_StringMap.Clear();
                    m_InternStringMap.Clear();
                    m_InternIndex = Provider.LocalInternStringStart;

                    // Cleanup overwrites this slot with FillInt32(0, ...), which assumes the
                    // reservation sits at offset 0 of the writer; if no string repeats, the slot
                    // stays 0.
                    writer.AllocInt32();//用于存储头标记
                }
            }

            /// <summary>
            /// Appends the per-message table after the value: a varint count, then the varint
            /// position of each first occurrence. It also points the head slot at the count, so
            /// ReadContext.Preapare can jump there. Example: head = 120, and at offset 120 come 2,
            /// P1, P2.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private void Cleanup(BufferWriter writer)
            {
                if (!m_UseLocalInternString) return;

                if (m_InternStringMap.Count > 0)
                {
                    // The head is set to the current end just before the table is written, so it
                    // points at the count.
                    writer.FillInt32(0, writer.Seek);
                    writer.WriteVarLenInt32(m_InternStringMap.Count);
                    // The reader maps the i-th entry to code LocalInternStringStart + i, so this
                    // enumeration must follow the order in which the indexes were assigned.
                    foreach (int seek in m_InternStringMap.Keys)
                    {
                        writer.WriteVarLenInt32(seek);
                    }
                }

                m_StringMap.Clear();
                m_InternStringMap.Clear();
            }
        }
        /// <summary>
        /// Per-call state for binary reading, mirroring WriteContext. Read runs Preapare to load
        /// any per-message table, then Provider.ReadValue, then Cleanup. Optimized is per thread
        /// and expects the head int that an optimized or normal WriteContext reserves; Default is
        /// shared and expects no head.
        /// </summary>
        internal class ReadContext
        {
            [ThreadStatic]
            private static ReadContext s_Optimized;

            public static ReadContext Optimized => s_Optimized ?? (s_Optimized = new ReadContext(true));
            public static ReadContext Default = new ReadContext(false);

            /// <summary>
            /// Strings of the per-message table, indexed by table position.
            /// </summary>
            private readonly List<string> m_InternStrings = new List<string>();
            /// <summary>
            /// Reader position just after each inline first occurrence, by table position; lets
            /// ReadInternString skip text it has already decoded.
            /// </summary>
            private readonly List<int> m_InternStringEnds = new List<int>();
            /// <summary>
            /// Maps a first-occurrence position to its table position.
            /// </summary>
            private readonly Dictionary<int, int> m_InternStringMap = new Dictionary<int, int>();

            private readonly bool m_UseLocalInternString;

            /// <summary>
            /// 1000 table positions (0..999), matching local codes 1001..2000.
            /// </summary>
            private readonly int m_MaxInternCount = Provider.MaxLocalInternString;
            private readonly int m_LocalInternStringStart = Provider.LocalInternStringStart;
            private int m_ElementCapacity = Provider.MaxElementCount;

            public ReadContext(bool useLocalInternString)
            {
                m_UseLocalInternString = useLocalInternString;
            }

            public object Read(BufferReader reader)
            {
                return Read(reader, Provider.MaxElementCount);
            }

            /// <summary>
            /// capacity bounds every count checked during this read; the parameterless overload
            /// uses Provider.MaxElementCount.
            /// </summary>
            public object Read(BufferReader reader, int capacity)
            {
                m_ElementCapacity = capacity;

                Preapare(reader);

                var ret = Provider.ReadValue(this, reader);

                Cleanup();

                return ret;
            }

            /// <summary>
            /// Reads the head int. When it is positive, jumps to the table, and for each entry
            /// records its position, jumps there to decode the inline string ahead of time, and
            /// stores where that text ends. It then restores the position just after the head so
            /// decoding of the value starts at the value. A head of 0 means no string repeated.
            /// </summary>
            private void Preapare(BufferReader reader)
            {
                if (!m_UseLocalInternString) return;

                int headSeek = reader.ReadInt32();
                if (headSeek > 0)
                {
                    m_InternStrings.Clear();
                    m_InternStringMap.Clear();

                    // Position right after the head int, where the value itself starts.
                    int saveSeek = reader.Seek;

                    reader.Seek = headSeek;
                    int count = reader.ReadVarLenInt32();
                    for (int i = 0; i < count; ++i)
                    {
                        headSeek = reader.ReadVarLenInt32();
                        m_InternStringMap.Add(headSeek, i);

                        // Keeps the position inside the table so the next entry can be read after
                        // jumping away to decode the string.
                        int sseek = reader.Seek;

                        reader.Seek = headSeek;
                        m_InternStrings.Add(reader.ReadVarLenString());
                        // End of the inline first occurrence, used later to jump past it without
                        // decoding it again.
                        m_InternStringEnds.Add(reader.Seek);

                        reader.Seek = sseek;
                    }

                    reader.Seek = saveSeek;
                }
            }

            /// <summary>
            /// Clears the tables so strings from one message cannot be returned while reading the
            /// next.
            /// </summary>
            private void Cleanup()
            {
                m_InternStrings.Clear();
                m_InternStringMap.Clear();
                m_InternStringEnds.Clear();
            }

            /// <summary>
            /// Also rejects negative counts, and takes a long so that Array2Resolver and
            /// Array3Resolver can pass dimension products without int overflow.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void CheckOverflow(long count, int typeCode)
            {
                if (count < 0 || (count > m_ElementCapacity && typeCode != TypeCode.Byte))
                {
                    throw new ArgumentOutOfRangeException($"The length({count}) is" +
                        $" overflow, the maximum is {m_ElementCapacity}");
                }
            }

            /// <summary>
            /// Mirrors WriteInternString. If the reader is at a recorded first occurrence, it
            /// returns the cached string and jumps past it. Otherwise it reads a varint code: below
            /// 1001 the code goes to ReadString as the start of inline text, 1001..2000 selects
            /// table position code-1001, and 2001 or more goes to the global table. Example: code
            /// 1003 returns m_InternStrings[2].
            /// </summary>
            public string ReadInternString(BufferReader reader)
            {
                if (!m_UseLocalInternString) return Provider.ReadInternString(reader);

                // This check runs before any bytes are read, because a first occurrence is stored
                // as plain inline text at exactly this position.
                if (m_InternStringMap.TryGetValue(reader.Seek, out var seek))
                {
                    reader.Seek = m_InternStringEnds[seek];
                    return m_InternStrings[seek];
                }

                seek = reader.ReadVarLenInt32();
                int index = seek - m_LocalInternStringStart;
                if (index < 0)
                {
                    return reader.ReadString(seek);
                }
                if (index < m_MaxInternCount)
                {
                    return m_InternStrings[index];
                }

                return Provider.GetInternString(seek);
            }
        }
        #endregion 自定义序列化

        /// <summary>
        /// Binary entry points that use the optimized contexts: defaults skipped, per-message and
        /// global interning. Bytes from these Serialize methods start with the head int, so they
        /// must be read by these Deserialize methods (ReadContext.Optimized), not by JsonBinary.
        /// </summary>
        public class FastBJson
        {
            /// <summary>
            /// 20000, twice Provider.MaxElementCount. It is passed as the capacity on both writing
            /// and reading, and it is a mutable static, so both sides must agree on it.
            /// </summary>
            public static int ElementCapacity = Provider.MaxElementCount * 2;

            public static void Serialize(string filename, object value)
            {
                // Serialize returns null only for a null value, so writing null to a file throws
                // instead of creating an empty file.
                byte[] bs = Serialize(value) ?? throw new Exception($"[{nameof(FastBJson)}] Failed to serialize" +
                    $" {value} to file {filename}, content is empty!");
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                File.WriteAllBytes(filename, bs);
            }

            public static byte[] Serialize(object value)
            {
                // Returns null for null input instead of encoding a Null type code.
                if (value == null) return null;

                // Serializes into the thread's BufferWriter.Current; ToArray returns the bytes for
                // this call.
                var writer = BufferWriter.Current;

                WriteContext.Optimized.Write(writer, value, ElementCapacity);

                return writer.ToArray();
            }

            public static byte[] Serialize(object value, bool optimized)
            {
                if (value == null) return null;

                var writer = BufferWriter.Current;

                // optimized = false selects Normal, which has the same layout without global
                // interning, so the result is still readable by Deserialize here.
                var context = optimized ? WriteContext.Optimized : WriteContext.Normal;
                context.Write(writer, value, ElementCapacity);

                return writer.ToArray();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static object Deserialize(byte[] bytes)
            {
                return Deserialize(bytes, 0, bytes.Length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static object Deserialize(in ArraySegment<byte> segment)
            {
                return Deserialize(segment.Array, segment.Offset, segment.Count);
            }

            public static object Deserialize(byte[] bytes, int offset, int count)
            {
                // The reader from BufferReader.GetInstance is disposed once the value is decoded.
                using (var reader = BufferReader.GetInstance(bytes, offset, count))
                {
                    return ReadContext.Optimized.Read(reader, ElementCapacity);
                }
            }

            public static T Deserialize<T>(byte[] bytes, int offset, int count)
            {
                using (var reader = BufferReader.GetInstance(bytes, offset, count))
                {
                    var value = ReadContext.Optimized.Read(reader, ElementCapacity);
                    // A decoded null becomes default(T); a value of another type makes the cast
                    // throw InvalidCastException.
                    return value == null ? default : (T)value;
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static T Deserialize<T>(byte[] bs)
            {
                return Deserialize<T>(bs, 0, bs.Length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static T Deserialize<T>(in ArraySegment<byte> segment)
            {
                return Deserialize<T>(segment.Array, segment.Offset, segment.Count);
            }

            public static T Deserialize<T>(string filename)
            {
                // Reads the whole file and decodes it as one value.
                byte[] content = File.ReadAllBytes(filename);
                if (content == null) return default(T);

                return Deserialize<T>(content);
            }
        }

        /// <summary>
        /// Integer codes written as type tags. Codes 0 to 18 share their numbers with
        /// System.TypeCode, so primitive codes come straight from Type.GetTypeCode. Codes 20 to 30
        /// are this serializer's own. GenericMap and GenericList only classify a type; before
        /// writing they are replaced by composite codes: a list is 0x40 | element code (64..127), a
        /// map is (key code &lt;&lt; 8) | value code (above 127). MaxKnownType and
        /// MaxGenericListType are the boundaries the resolver and writer lookups test.
        /// </summary>
        public class TypeCode
        {
            /// <summary>
            /// System.TypeCode.Empty is also 0, so the default branch of GetCode maps it to Null.
            /// </summary>
            public const int Null = 0;
            public const int Boolean = 3;
            public const int Char = 4;
            public const int SByte = 5;
            public const int Byte = 6;
            public const int Int16 = 7;
            public const int UInt16 = 8;
            public const int Int32 = 9;
            public const int UInt32 = 10;
            public const int Int64 = 11;
            public const int UInt64 = 12;
            public const int Single = 13;
            public const int Double = 14;
            public const int Decimal = 15;
            public const int DateTime = 16;
            public const int String = 18;
            public const int InternString = 19;
            public const int Common = 20;
            public const int Array = 21;
            public const int Array2 = 22;
            public const int Array3 = 23;
            public const int IFormatter = 24;
            public const int IProtobuf = 25;
            public const int DData = 26;
            public const int Fix64 = 27;
            public const int FixedFloat = 28;
            public const int FixedFloat3 = 29;
            public const int FixedFloat4 = 30;
            public const int GenericMap = 61;
            public const int GenericList = 62;
            public const int MaxKnownType = 63;
            public const int MaxGenericListType = 127;


            /// <summary>
            /// No rule matched. The binary Provider has no resolver for -1 and throws; JSON writes
            /// such values through CommonWriter.
            /// </summary>
            public const int Unknow = -1;
            /// <summary>
            /// Arrays of rank greater than 3.
            /// </summary>
            public const int NotSupportArray = -2;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static int GetCode(Type type)
            {
                return GetCode(type, out _);
            }

            /// <summary>
            /// Tries, in order: System.TypeCode for primitives, string, decimal and DateTime (an
            /// enum reports its underlying integer code); arrays by rank; an exact match in
            /// s_KnownTypes; the first implemented interface found in s_KnownInterfaces; then the
            /// IDictionary&lt;,&gt; and ICollection&lt;&gt; definitions, returning the matched
            /// interface. Example: List&lt;int&gt; gives GenericList with interfaceType
            /// ICollection&lt;int&gt;. A Dictionary also implements
            /// ICollection&lt;KeyValuePair&lt;,&gt;&gt;, so it counts as a map only if
            /// IDictionary&lt;,&gt; is tried first.
            /// </summary>
            public static int GetCode(Type type, out Type interfaceType)
            {
                interfaceType = null;

                var tcode = Type.GetTypeCode(type);
                switch (tcode)
                {
                    case System.TypeCode.DBNull: return Null;
                    case System.TypeCode.Object:
                        // Arrays are tested before known types, so object[] is an Array and not
                        // Common.
                        if (type.IsArray)
                        {
                            int rank = type.GetArrayRank();
                            switch (rank)
                            {
                                case 1: return Array;
                                case 2: return Array2;
                                case 3: return Array3;
                                default: return NotSupportArray;
                            }
                        }
                        else if (s_KnownTypes.TryGetValue(type, out int code))
                        {
                            return code;
                        }
                        else
                        {
                            // Interfaces are consulted only for types that are not listed exactly.
                            Type[] interfaces = type.GetInterfaces();
                            foreach (var it in interfaces)
                            {
                                if (s_KnownInterfaces.TryGetValue(it, out code))
                                {
                                    interfaceType = it;
                                    return code;
                                }
                            }

                            foreach (var pair in s_GenericInterfaces)
                            {
                                Type genericInterfaceType = pair.Key;
                                foreach (var it in interfaces)
                                {
                                    if (it.IsGenericType && it.GetGenericTypeDefinition() == genericInterfaceType)
                                    {
                                        interfaceType = it;
                                        return pair.Value;
                                    }
                                }
                            }
                        }
                        // Object types that match nothing end up as Unknow.
                        break;
                    default: return (int)tcode;
                }

                return Unknow;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static int GetCode(object value)
            {
                if (value == null) return Null;

                return GetCode(value.GetType());
            }

            public static int GetCode(object value, out Type matchedInterface)
            {
                matchedInterface = null;
                if (value == null) return Null;

                return GetCode(value.GetType(), out matchedInterface);
            }

            /// <summary>
            /// Exact matches only. The interfaces appear here as well because GetInterfaces on an
            /// interface type does not return that interface itself, so a declared element type
            /// such as IBufferFormatter would otherwise miss. ReadOnlyDData and EmptyDData share
            /// DData's code, and DDataResolver reads them back as DData.
            /// </summary>
            private static readonly Dictionary<Type, int> s_KnownTypes = new Dictionary<Type, int>
            {
                [typeof(object)] = Common,
                [typeof(Array)] = Common,
                [typeof(IProtobuf)] = IProtobuf,
                [typeof(IBufferFormatter)] = IFormatter,
                [typeof(DData)] = DData,
                [typeof(ReadOnlyDData)] = DData,
                [typeof(EmptyDData)] = DData,
                [typeof(Fix64)] = Fix64,
                [typeof(Float)] = FixedFloat,
                [typeof(Float3)] = FixedFloat3,
                [typeof(Float4)] = FixedFloat4,
            };

            /// <summary>
            /// Matched against implemented interfaces; implementers get IProtobuf or IFormatter,
            /// and those codes need an id from Provider.Register.
            /// </summary>
            private static readonly Dictionary<Type, int> s_KnownInterfaces = new Dictionary<Type, int>
            {
                [typeof(IProtobuf)] = IProtobuf,
                [typeof(IBufferFormatter)] = IFormatter,
            };

            /// <summary>
            /// Matched by generic type definition, so any closed IDictionary&lt;K,V&gt; or
            /// ICollection&lt;T&gt; qualifies.
            /// </summary>
            private static readonly Dictionary<Type, int> s_GenericInterfaces = new Dictionary<Type, int>
            {
                [typeof(IDictionary<,>)] = GenericMap,
                [typeof(ICollection<>)] = GenericList,
            };
        }

        /// <summary>
        /// Binary entry points that use the Default contexts: no default skipping, no head int or
        /// per-message table, global interning only. The layout differs from FastBJson because of
        /// the head, so bytes must be decoded by the class that produced them.
        /// </summary>
        public class JsonBinary
        {
            /// <summary>
            /// 10000 elements, used on both writing and reading.
            /// </summary>
            public static int ElementCapacity = Provider.MaxElementCount;

            public static object Deserialize(byte[] bytes)
            {
                return Deserialize(bytes, 0, bytes.Length);
            }

            public static object Deserialize(in ArraySegment<byte> segment)
            {
                return Deserialize(segment.Array, segment.Offset, segment.Count);
            }

            public static object Deserialize(byte[] bytes, int offset, int count)
            {
                using (var reader = BufferReader.GetInstance(bytes, offset, count))
                {
                    // ReadContext.Default reads no head int, matching WriteContext.Default.
                    return ReadContext.Default.Read(reader, ElementCapacity);
                }
            }

            public static T Deserialize<T>(byte[] bytes)
            {
                return Deserialize<T>(bytes, 0, bytes.Length);
            }

            public static T Deserialize<T>(in ArraySegment<byte> segment)
            {
                return Deserialize<T>(segment.Array, segment.Offset, segment.Count);
            }

            public static T Deserialize<T>(byte[] bytes, int offset, int count)
            {
                using (var reader = BufferReader.GetInstance(bytes, offset, count))
                {
                    var value = ReadContext.Default.Read(reader, ElementCapacity);
                    return value == null ? default : (T)value;
                }
            }

            public static byte[] Serialize(object value)
            {
                // A null value is encoded as the Null code and decodes back to null.
                var writer = BufferWriter.Current;

                WriteContext.Default.Write(writer, value, ElementCapacity);

                return writer.ToArray();
            }

            /// <summary>
            /// Same encoding as Serialize, but returns the segment from writer.GetArray() instead
            /// of the array from ToArray().
            /// </summary>
            public static ArraySegment<byte> SerializeUnsafe(object value)
            {
                var writer = BufferWriter.Current;

                WriteContext.Default.Write(writer, value, ElementCapacity);

                return writer.GetArray();
            }
        }

        public class JsonText
        {
            public static int ElementCapacity = Provider.MaxElementCount;

            /// <summary>
            /// capacity is the initial capacity of the top-level DData or ArrayList only; nested
            /// containers start at 0. Null or empty text gives null.
            /// </summary>
            public static object Deserialize(string jsonText, int capacity = 0)
            {
                return Reader.Decode(jsonText, capacity);
            }

            public static T Deserialize<T>(string jsonText, int capacity = 0)
            {
                object result = Deserialize(jsonText, capacity);
                // A null result becomes default(T); any other type mismatch makes the cast throw.
                return result == null ? default : (T)result;
            }

            public static T[] ToArray<T>(string jsonText, int capacity = 0, int itemCapacity = 0)
            {
                // The text must start with an array. The result is null when the inferred array
                // type is not T[].
                return Reader.ToArray<T>(jsonText, capacity, itemCapacity);
            }

            public static string Serialize(object value, bool pretty = false)
            {
                // PrettyPrint adds newlines and two spaces per nesting level.
                var context = new WriterContext
                {
                    PrettyPrint = pretty,
                };

                return context.Encode(value);
            }

            /// <summary>
            /// Numbers written by the UInt32, Int64, UInt64, Single, Double and Decimal writers get
            /// a suffix; int, short, byte and the other small types get none. Example: 5L is
            /// written as 5L and 1.5f as 1.5F, and the Reader turns them back into long and float.
            /// </summary>
            public static string SerializeWithSuffix(object value)
            {
                var context = new WriterContext
                {
                    AppendSuffix = true,
                };

                return context.Encode(value);
            }

            /// <summary>
            /// A mutable struct that is always passed by ref through JsonProvider, so the indent
            /// level and the builder persist across writer calls; a copy would lose those changes.
            /// </summary>
            private struct WriterContext
            {
                public bool AppendSuffix;
                public bool PrettyPrint;

                private int m_Indent;
                private StringBuilder m_Builder;

                public string Encode(object value)
                {
                    // Borrows the thread's pooled builder; Text.ToString(ref) returns it to the
                    // pool and nulls m_Builder.
                    m_Builder = Text.Take();

                    JsonProvider.Write(ref this, value);

                    return Text.ToString(ref m_Builder);
                }

                /// <summary>
                /// Writes a closing bracket. In pretty mode it goes on its own line at the current
                /// indent, and callers Outdent first so it lines up with the line of the opener.
                /// </summary>
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public void NewLine(char ch)
                {
                    if (PrettyPrint)
                    {
                        m_Builder.Append('\n');
                        for (int i = 0; i < m_Indent; ++i)
                        {
                            m_Builder.Append("  ");
                        }
                    }
                    m_Builder.Append(ch);
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public void Append(char ch)
                {
                    m_Builder.Append(ch);
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public void Append(string text)
                {
                    m_Builder.Append(text);
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public void Append(string text, int start, int count)
                {
                    m_Builder.Append(text, start, count);
                }

                /// <summary>
                /// Used after a key so pretty output reads "a": 1.
                /// </summary>
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public void AppendDelimiter(char ch)
                {
                    m_Builder.Append(ch);
                    if (PrettyPrint)
                    {
                        m_Builder.Append(' ');
                    }
                }

                /// <summary>
                /// Used after '{', '[' and ',' so each entry in pretty mode starts a new line.
                /// </summary>
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public void AppendLine(char ch)
                {
                    m_Builder.Append(ch);
                    if (PrettyPrint)
                    {
                        m_Builder.Append('\n');
                    }
                }

                /// <summary>
                /// Called before each entry; adds two spaces per level in pretty mode.
                /// </summary>
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public void AppendIndent()
                {
                    if (PrettyPrint)
                    {
                        for (int i = 0; i < m_Indent; ++i)
                        {
                            m_Builder.Append("  ");
                        }
                    }
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public void Indent()
                {
                    ++m_Indent;
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public void Outdent()
                {
                    --m_Indent;
                }
            }

            /// <summary>
            /// Recursive-descent parser over a pinned char buffer with a single cached lookahead
            /// token. TakeNextToken moves past punctuation and literals but leaves m_Seek on the
            /// first char of a string or number, which ParseString and ParseNumber then read.
            /// m_Depth counts open brackets to detect truncated input; m_Line and m_Column feed
            /// error messages only.
            /// </summary>
            private struct Reader
            {
                private enum JsonToken
                {
                    None = -1,
                    ObjectOpen,
                    ObjectClose,
                    ArrayOpen,
                    ArrayClose,
                    Colon,
                    Comma,
                    String,
                    Number,
                    True,
                    False,
                    Null,
                    EndOfFile,
                }

                /// <summary>
                /// Lowercase spellings; SkipMatchChars also accepts uppercase letters in the input.
                /// </summary>
                private static readonly char[] s_LiteralNull = new[] { 'n', 'u', 'l', 'l' };
                private static readonly char[] s_LiteralTrue = new[] { 't', 'r', 'u', 'e' };
                private static readonly char[] s_LiteralFalse = new[] { 'f', 'a', 'l', 's', 'e' };

                /// <summary>
                /// Raised on '{' and '[', lowered on '}' and ']'; a non-zero value at end of input
                /// throws.
                /// </summary>
                private int m_Depth;
                private JsonToken m_LookAheadToken;
                private int m_Line;
                /// <summary>
                /// Start of the current line, so the column is m_Seek - m_Column.
                /// </summary>
                private unsafe char* m_Column;
                private readonly unsafe char* m_Begin;
                private readonly unsafe char* m_End;
                private unsafe char* m_Seek;

                /// <summary>
                /// The pointers are valid only inside the fixed block of Decode or ToArray, so a
                /// Reader must not outlive that call.
                /// </summary>
                public unsafe Reader(char* begin, int length)
                {
                    m_Begin = begin;
                    m_End = begin + length;
                    m_Seek = begin;
                    m_Line = 1;
                    m_Column = begin;
                    m_Depth = 0;
                    m_LookAheadToken = JsonToken.None;
                }

                /// <summary>
                /// Parsing stops after the first complete value; anything after it is not examined.
                /// </summary>
                public static unsafe object Decode(string json, int capacity = 0)
                {
                    if (string.IsNullOrEmpty(json)) return null;
                    fixed (char* pbegin = json)
                    {
                        var reader = new Reader(pbegin, json.Length);
                        return reader.ParseValue(capacity);
                    }
                }

                public static unsafe T[] ToArray<T>(string json, int capacity = 0, int itemCapacity = 0)
                {
                    if (string.IsNullOrEmpty(json)) return null;
                    fixed (char* pbegin = json)
                    {
                        var reader = new Reader(pbegin, json.Length);
                        // Peeking only caches the '[' token; ParseArray consumes it.
                        if (reader.LookAhead() != JsonToken.ArrayOpen)
                        {
                            throw new Exception("Unrecognized array token at ToArray");
                        }
                        // Passing typeof(T) fixes the element type up front instead of inferring
                        // it from the first element.
                        return reader.ParseArray(capacity, itemCapacity, typeof(T)) as T[];
                    }
                }

                /// <summary>
                /// Dispatches on the peeked token. capacity is used only when this value is itself
                /// an object or array.
                /// </summary>
                private object ParseValue(int capacity = 0)
                {
                    switch (LookAhead())
                    {
                        case JsonToken.Number:
                            return ParseNumber();
                        case JsonToken.String:
                            return ParseString();
                        case JsonToken.ObjectOpen:
                            return ParseObject(capacity);
                        case JsonToken.ArrayOpen:
                            return ParseArray(capacity);
                        case JsonToken.True:
                            ConsumeToken();
                            return true;
                        case JsonToken.False:
                            ConsumeToken();
                            return false;
                        case JsonToken.Null:
                            ConsumeToken();
                            return null;
                        default:
                            throw new Exception("Unrecognized token " + TraceLocation() + ".");
                    }
                }

                /// <summary>
                /// After '{', loops: '}' returns the object, ',' is skipped, and anything else is
                /// read as a quoted key, a ':' and a value. Commas are consumed wherever they
                /// appear, so {"a":1,"b":2} and {"a":1,} give the same two-entry or one-entry DData
                /// as their members imply.
                /// </summary>
                private DData ParseObject(int capacity = 0)
                {
                    ConsumeToken();

                    var dict = new DData(capacity);

                    while (true)
                    {
                        switch (LookAhead())
                        {
                            case JsonToken.ObjectClose:
                                ConsumeToken();
                                return dict;

                            case JsonToken.Comma:
                                ConsumeToken();
                                break;

                            default:
                                // ParseString relies on TakeNextToken having left m_Seek on the
                                // opening quote.
                                var name = ParseString();
                                if (NextToken() != JsonToken.Colon)
                                {
                                    throw new Exception(nameof(ParseObject) + " expected colon of " + name + " " + TraceLocation() + ".");
                                }

                                // Nested values are parsed with capacity 0.
                                var value = ParseValue();
                                dict[name] = value;
                                break;
                        }
                    }
                }

                /// <summary>
                /// Collects values into an ArrayList while tracking a common element type. Without
                /// elementType, the first non-null value fixes the type; a later value of a base
                /// type widens it; an unrelated type, or a null in a value-type array, falls back
                /// to object[]. Examples: [1,2,3] gives int[]; [1,2.5] gives object[] because int
                /// and double are unrelated; ["a",null] gives string[]; [null,1] gives object[].
                /// </summary>
                private object ParseArray(int capacity = 0, int itemCapacity = 0, Type elementType = null)
                {
                    ConsumeToken();

                    var array = new ArrayList(capacity);

                    // Becomes true once the element type is no longer taken from the data:
                    // supplied by the caller, fixed by the first element, or given up after a
                    // null.
                    bool restrained = elementType != null;
                    // 指定了更宽的数值元素类型时，整数按该类型取值
                    Type numberType = elementType == typeof(long) || elementType == typeof(float) || elementType == typeof(double)
                        || elementType == typeof(decimal) ? elementType : null;
                    while (true)
                    {
                        JsonToken token = LookAhead();
                        if (token == JsonToken.Comma)
                        {
                            ConsumeToken();
                            continue;
                        }
                        else if (token == JsonToken.ArrayClose)
                        {
                            ConsumeToken();
                            break;
                        }

                        var value = ParseValue(itemCapacity);
                        // Only int and long are converted; with T = long, the int 5 becomes 5L so
                        // it fits long[]. Other numeric types, such as uint, are kept as they are.
                        if (numberType != null && (value is int || value is long))
                        {
                            value = Convert.ChangeType(value, numberType, CultureInfo.InvariantCulture);
                        }
                        array.Add(value);

                        if (value == null)
                        {
                            // A value type cannot hold null, so the result becomes object[].
                            if (elementType != null && elementType.IsValueType)
                            {
                                elementType = null;
                            }
                            restrained = true;
                        }
                        else if (elementType != null && !elementType.IsAssignableFrom(value.GetType()))
                        {
                            // Widens to the base type when a base-type instance follows elements
                            // of a derived type.
                            if (value.GetType().IsAssignableFrom(elementType))
                            {
                                elementType = value.GetType();
                            }
                            else
                            {
                                elementType = null;
                                restrained = true;
                            }
                        }
                        else if (!restrained)
                        {
                            elementType = value.GetType();
                            restrained = true;
                        }
                    }

                    // typeof(object) is treated like no type, so plain ToArray() gives object[].
                    if (elementType != null && elementType != typeof(object))
                    {
                        return array.ToArray(elementType);
                    }
                    else
                    {
                        return array.ToArray();
                    }
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                private JsonToken LookAhead()
                {
                    // The token is cached, so repeated peeks do not re-scan the input.
                    if (m_LookAheadToken != JsonToken.None) return m_LookAheadToken;
                    return m_LookAheadToken = TakeNextToken();
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                private void ConsumeToken()
                {
                    // TakeNextToken already moved past punctuation and literals, so consuming only
                    // clears the cache; strings and numbers are advanced by their Parse methods.
                    m_LookAheadToken = JsonToken.None;
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                private JsonToken NextToken()
                {
                    // Takes and consumes in one step; ParseObject uses it to require the ':' after
                    // a key.
                    var nextToken = m_LookAheadToken == JsonToken.None ? TakeNextToken() : m_LookAheadToken;
                    m_LookAheadToken = JsonToken.None;
                    return nextToken;
                }

                private unsafe string ParseString()
                {
                    ConsumeToken();

                    var builder = Text.Take();

                    while (++m_Seek < m_End)
                    {
                        var ch = *m_Seek;
                        if (ch == '"')
                        {
                            ++m_Seek;
                            // Text.ToString also returns the builder to the thread's pool.
                            return Text.ToString(builder);
                        }
                        else if (ch == '\\')
                        {
                            if (++m_Seek >= m_End) break;
                            ch = *m_Seek;
                            switch (ch)
                            {
                                case 'n':
                                    builder.Append('\n');
                                    continue;
                                case 'r':
                                    builder.Append('\r');
                                    continue;
                                case 't':
                                    builder.Append('\t');
                                    continue;
                                case 'u':
                                    // Requires all four hex digits to lie before the end of input.
                                    if (m_Seek + 4 >= m_End) break;
                                    int code = 0;
                                    int i = 0;
                                    for (; i < 4; ++i)
                                    {
                                        ch = *(++m_Seek);
                                        int num = 0;
                                        if (ch >= '0' && ch <= '9')
                                        {
                                            num = ch - '0';
                                        }
                                        else if (ch >= 'A' && ch <= 'F')
                                        {
                                            num = ch - ('A' - 10);
                                        }
                                        else if (ch >= 'a' && ch <= 'f')
                                        {
                                            num = ch - ('a' - 10);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                        code = (code << 4) | num;
                                    }
                                    // A non-hex char leaves the loop with i < 4, which leads to
                                    // the error path.
                                    if (i < 4) break;
                                    builder.Append((char)code);
                                    continue;
                                case 'b':
                                    builder.Append('\b');
                                    continue;
                                case 'f':
                                    builder.Append('\f');
                                    continue;
                                default:
                                    builder.Append(ch);
                                    continue;
                            }
                            break;
                        }

                        builder.Append(ch);
                    }

                    Text.Recycle(builder);
                    throw new Exception("Fail " + nameof(ParseString) + " " + TraceLocation());
                }

                /// <summary>
                /// Handles an optional sign, then either a single remaining digit, a 0x or 0b
                /// prefix, or the decimal parser. The result is a boxed int, uint, long, ulong,
                /// float or double, chosen by size and suffix.
                /// </summary>
                private unsafe object ParseNumber()
                {
                    ConsumeToken();

                    bool negative = false;
                    char ch = *m_Seek;
                    if (ch == '+')
                    {
                        ++m_Seek;
                    }
                    else if (ch == '-')
                    {
                        negative = true;
                        ++m_Seek;
                    }

                    // Only one char is left, as in the top-level text "7" or "-7", so it must be a
                    // single digit.
                    if (m_Seek + 1 >= m_End)
                    {
                        // 必然为整数
                        int num = *m_Seek - '0';
                        if (num >= 0 && num <= 9)
                        {
                            return negative ? -num : num;
                        }
                        else
                        {
                            throw new Exception("fail " + nameof(ParseNumber) + " " + TraceLocation());
                        }
                    }

                    // When no x or b follows, the decimal parser resumes after the 0, so "0.5"
                    // parses ".5" and "012" gives 12.
                    if (*m_Seek == '0')
                    {
                        ++m_Seek;
                        // 可能是十六进制|二进制 或者是0或浮点数
                        ch = *m_Seek;

                        if (ch == 'X' || ch == 'x')
                        {
                            ++m_Seek;
                            return Number.ParseHexNumber(ref m_Seek, m_End, negative);
                        }
                        else if (ch == 'B' || ch == 'b')
                        {
                            ++m_Seek;
                            return Number.ParseBinNumber(ref m_Seek, m_End, negative);
                        }

                        // 数字可以直接以0.xxxx 0E0 0D0开始
                    }

                    return Number.ParseDecimalNumber(ref m_Seek, m_End, negative);
                }

                /// <summary>
                /// Compares the next chars with a lowercase literal; OR-ing 0x20 turns ASCII
                /// uppercase into lowercase, so "TRUE" and "True" match. m_Seek moves only on a
                /// full match. The char after the literal is not checked, so "nullx" matches null
                /// and the 'x' fails at the next token.
                /// </summary>
                private unsafe bool SkipMatchChars(char[] lowerChars)
                {
                    int length = lowerChars.Length;
                    if (m_Seek + length > m_End)
                    {
                        return false;
                    }

                    for (int i = 0; i < length; ++i)
                    {
                        char ch = m_Seek[i];
                        char lch = lowerChars[i];
                        if (ch != lch)
                        {
                            // 将大写字母转为小写
                            if ((ch | 0x20) != lch)
                            {
                                return false;
                            }
                        }
                    }

                    m_Seek += length;
                    return true;
                }

                /// <summary>
                /// Skips spaces and \t through \r (codes 9 to 13), counting lines at each \n, then
                /// skips one block or line comment and recurses to handle whatever follows. A '/'
                /// not followed by '*' or '/' is left in place for TakeNextToken, which throws on
                /// it.
                /// </summary>
                private unsafe void SkipWhiteSpace()
                {
                    while (m_Seek < m_End)
                    {
                        var ch = *m_Seek;
                        if (ch != ' ' && (ch < '\t' || ch > '\r'))
                        {
                            break;
                        }
                        ++m_Seek;
                        if (ch == '\n')
                        {
                            ++m_Line;
                            m_Column = m_Seek;
                        }
                    }

                    // Detecting a comment needs two chars.
                    if (m_Seek + 1 < m_End && *m_Seek == '/')
                    {
                        char ch1 = m_Seek[1];
                        if (ch1 == '*')
                        {
                            m_Seek += 2;
                            while (m_Seek < m_End)
                            {
                                // A block comment ends at the first '/' preceded by '*'; an
                                // unterminated one runs to the end of input.
                                if (*m_Seek == '/' && *(m_Seek - 1) == '*')
                                {
                                    ++m_Seek;
                                    break;
                                }
                                if (*m_Seek == '\n')
                                {
                                    ++m_Line;
                                    m_Column = m_Seek;
                                }
                                ++m_Seek;
                            }
                        }
                        else if (ch1 == '/')
                        {
                            m_Seek += 2;
                            while (m_Seek < m_End)
                            {
                                if (*m_Seek == '\n')
                                {
                                    ++m_Line;
                                    m_Column = m_Seek;
                                    ++m_Seek;
                                    break;
                                }
                                ++m_Seek;
                            }
                        }
                        else
                        {
                            return;
                        }

                        // Each call removes one comment, so consecutive comments and whitespace
                        // are handled by recursion.
                        SkipWhiteSpace();
                    }
                }

                /// <summary>
                /// After whitespace and comments: end of input gives EndOfFile (or throws if
                /// brackets are still open); a digit, '+', '-' or '.' gives Number and a quote
                /// gives String, both without advancing; brackets, ',' and ':' advance past
                /// themselves. Literals start with t, f or n in either case. Anything else throws.
                /// </summary>
                private unsafe JsonToken TakeNextToken()
                {
                    SkipWhiteSpace();

                    if (m_Seek >= m_End)
                    {
                        if (m_Depth != 0)
                        {
                            throw new Exception($"Fail decode at the end of file with depth {m_Depth}.");
                        }
                        return JsonToken.EndOfFile;
                    }

                    var ch = *m_Seek;
                    if (ch >= '0' && ch <= '9') return JsonToken.Number;
                    switch (ch)
                    {
                        case '{':
                            ++m_Seek;
                            ++m_Depth;
                            return JsonToken.ObjectOpen;
                        case '}':
                            ++m_Seek;
                            --m_Depth;
                            return JsonToken.ObjectClose;
                        case '[':
                            ++m_Seek;
                            ++m_Depth;
                            return JsonToken.ArrayOpen;
                        case ']':
                            ++m_Seek;
                            --m_Depth;
                            return JsonToken.ArrayClose;
                        case ',':
                            ++m_Seek;
                            return JsonToken.Comma;
                        case ':':
                            ++m_Seek;
                            return JsonToken.Colon;
                        case '"':
                            return JsonToken.String;
                        case '+':
                        case '-':
                        case '.':
                            return JsonToken.Number;
                        case 't':
                        case 'T':
                            if (SkipMatchChars(s_LiteralTrue))
                            {
                                return JsonToken.True;
                            }
                            break;
                        case 'f':
                        case 'F':
                            if (SkipMatchChars(s_LiteralFalse))
                            {
                                return JsonToken.False;
                            }
                            break;
                        case 'n':
                        case 'N':
                            if (SkipMatchChars(s_LiteralNull))
                            {
                                return JsonToken.Null;
                            }
                            break;
                    }

                    throw new Exception("Could not find token " + TraceLocation() + ".");
                }

                /// <summary>
                /// Builds a snippet around the error: moves back up to 12 chars, spends any unused
                /// budget going forward, then copies (12 - remaining) + 1 chars from the start.
                /// Example: at offset 20 it shows chars 8..20; at offset 5 in long text it shows
                /// chars 0..12.
                /// </summary>
                private unsafe string TraceLocation()
                {
                    char* begin = m_Seek;
                    char* end = m_Seek;
                    int preCount = 12;
                    while (begin > m_Begin)
                    {
                        --begin;
                        if (--preCount <= 0) break;
                    }
                    while (preCount > 0 && end < m_End)
                    {
                        ++end;
                        --preCount;
                    }
                    var code = new string(begin, 0, (12 - preCount) + 1);
                    return "at line " + m_Line + " column " + (m_Seek - m_Column) + " near " + code;
                }
            }

            /// <summary>
            /// Number parsers. Integers accumulate into a ulong and ToNumber picks the boxed type;
            /// the decimal parser hands off to double.Parse on '.', 'e' or 'E'. '_' is ignored as a
            /// digit separator, and suffix letters in either case set flag bits: u and l for all
            /// bases, f and d for decimals only.
            /// </summary>
            public static class Number
            {
                /// <summary>
                /// Flags combine: "UL" sets FLAG_UNSIGN | FLAG_LONG = 3, which is TYPE_FLAG_ULONG.
                /// Combinations with no TYPE_FLAG constant, such as "UF", make ToNumber throw.
                /// </summary>
                private const int FLAG_UNSIGN = 1 << 0;
                private const int FLAG_LONG = 1 << 1;
                private const int FLAG_FLOAT = 1 << 2;
                private const int FLAG_DOUBLE = 1 << 3;

                private const int TYPE_FLAG_INT = 0;
                private const int TYPE_FLAG_UINT = FLAG_UNSIGN;
                private const int TYPE_FLAG_LONG = FLAG_LONG;
                private const int TYPE_FLAG_ULONG = FLAG_UNSIGN | FLAG_LONG;
                private const int TYPE_FLAG_FLOAT = FLAG_FLOAT;
                private const int TYPE_FLAG_DOUBLE = FLAG_DOUBLE;

                /// <summary>
                /// Without a suffix, a non-negative value gets the smallest fitting type of int,
                /// uint, long and ulong: 3000000000 gives uint and 10000000000 gives long. A
                /// negative value gives int if it is at least int.MinValue, otherwise long. U and
                /// UL ignore the sign; L, F and D apply it.
                /// </summary>
                private static object ToNumber(ulong value, int typeFlag, bool negative = false)
                {
                    switch (typeFlag)
                    {
                        case TYPE_FLAG_INT:
                            if (negative)
                            {
                                // 2^63 cannot be negated inside long, so it is mapped straight to
                                // long.MinValue.
                                if (value == 0x8000_0000_0000_0000UL) return long.MinValue;
                                long lValue = -(long)value;
                                if (lValue >= int.MinValue) return (int)lValue;
                                return lValue;
                            }
                            else
                            {
                                if (value <= 2_147_483_647UL) return (int)value;
                                else if (value <= 4_294_967_295UL) return (uint)value;
                                else if (value <= 9_223_372_036_854_775_807UL) return (long)value;
                                else return value;
                            }

                        case TYPE_FLAG_UINT:
                            // Too wide for uint, so the ulong is returned; the sign is not applied
                            // for U.
                            if (value > 4_294_967_295UL) return value;
                            return (uint)value;

                        case TYPE_FLAG_LONG:
                            if (value <= 9_223_372_036_854_775_807UL)
                            {
                                // Negates in long and reinterprets through ulong, so "-5L" gives
                                // -5.
                                return (long)(negative ? (ulong)-(long)value : value);
                            }
                            else if (negative && value == 0x8000_0000_0000_0000UL)
                            {
                                return long.MinValue;
                            }
                            else
                            {
                                return value;
                            }

                        case TYPE_FLAG_ULONG:
                            return value;

                        case TYPE_FLAG_FLOAT:
                            return negative ? -(float)value : (float)value;

                        case TYPE_FLAG_DOUBLE:
                            // The conditional's type is double, so the ulong value is converted to
                            // double.
                            return negative ? -(double)value : value;

                        default: throw new Exception($"Unrecognized value type flag of {typeFlag}.");
                    }
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public static unsafe object ParseHexNumber(string hexNumber, bool negative = false)
                {
                    fixed (char* pBegin = hexNumber)
                    {
                        char* pos = pBegin;
                        char* pEnd = pBegin + hexNumber.Length;
                        return ParseHexNumber(ref pos, pEnd, negative);
                    }
                }

                /// <summary>
                /// current starts at the first digit after "0x" and stops at the first char that is
                /// not a hex digit, '_', l or u, leaving it there for the next token. Examples:
                /// 0x1F gives 31 (int), 0xFFFFFFFF gives 4294967295 (uint), 0x10L gives 16L.
                /// </summary>
                public static unsafe object ParseHexNumber(ref char* current, char* end, bool negative = false)
                {
                    ulong value = 0;
                    int typeFlag = TYPE_FLAG_INT;

                    while (current < end)
                    {
                        var ch = *current;
                        if (ch >= '0' && ch <= '9')
                        {
                            value = (value << 4) | unchecked((uint)(ch - '0'));
                        }
                        else
                        {
                            // (ch | 0x20) - 'a' lies in 0..5 only for a to f in either case.
                            int cval = (ch | 0x20) - 'a';
                            if (cval >= 0 && cval < 6)
                            {
                                value = (value << 4) | unchecked((uint)(cval + 10));
                            }
                            else if (ch != '_')
                            {
                                ch = (char)(ch | 0x20);
                                if (ch == 'l')
                                {
                                    typeFlag |= TYPE_FLAG_LONG;
                                }
                                else if (ch == 'u')
                                {
                                    typeFlag |= TYPE_FLAG_UINT;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        ++current;
                    }
                    return ToNumber(value, typeFlag, negative);
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public static unsafe object ParseBinNumber(string binNumber, bool negative = false)
                {
                    fixed (char* pBegin = binNumber)
                    {
                        char* pos = pBegin;
                        char* pEnd = pBegin + binNumber.Length;
                        return ParseBinNumber(ref pos, pEnd, negative);
                    }
                }

                /// <summary>
                /// Same structure as ParseHexNumber with one bit per digit: 0b1010 gives 10 and
                /// 0b1111_0000 gives 240.
                /// </summary>
                public static unsafe object ParseBinNumber(ref char* current, char* end, bool negative = false)
                {
                    ulong value = 0;
                    int typeFlag = TYPE_FLAG_INT;

                    while (current < end)
                    {
                        var ch = *current;
                        if (ch == '0')
                        {
                            value <<= 1;
                        }
                        else if (ch == '1')
                        {
                            value = (value << 1) | 1;
                        }
                        else if (ch != '_')
                        {
                            ch = (char)(ch | 0x20);
                            if (ch == 'l')
                            {
                                typeFlag |= TYPE_FLAG_LONG;
                            }
                            else if (ch == 'u')
                            {
                                typeFlag |= TYPE_FLAG_UINT;
                            }
                            else
                            {
                                break;
                            }
                        }
                        ++current;
                    }
                    return ToNumber(value, typeFlag, negative);
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public static unsafe object ParseDecimalNumber(string decimalNumber, bool negative = false)
                {
                    fixed (char* pBegin = decimalNumber)
                    {
                        char* pos = pBegin;
                        char* pEnd = pBegin + decimalNumber.Length;
                        return ParseDecimalNumber(ref pos, pEnd, negative);
                    }
                }

                /// <summary>
                /// Integers accumulate digit by digit. The first '.', 'e' or 'E' switches to a scan
                /// over the remaining digits, exponent letters and signs, and the whole span from
                /// lastSeek is parsed with the invariant culture. The caller consumed the sign, so
                /// it is applied afterwards. A trailing f gives float; d or no suffix gives double.
                /// Examples: 12 gives int, 12.5 gives double, -1e-3 gives -0.001, 2.5F gives 2.5f,
                /// 7L gives long.
                /// </summary>
                public static unsafe object ParseDecimalNumber(ref char* current, char* end, bool negative)
                {
                    ulong value = 0;
                    int typeFlag = TYPE_FLAG_INT;

                    char* lastSeek = current;
                    bool isReal = false;

                    while (current < end)
                    {
                        char ch = *current;

                        if (ch == '.' || ch == 'E' || ch == 'e')
                        {
                            ++current;

                            // After the point or exponent, digits, further exponent letters and
                            // signs are accepted.
                            while (current < end)
                            {
                                ch = *current;
                                if ((ch >= '0' && ch <= '9') ||
                                    ch == 'E' || ch == 'e'
                                    || ch == '+' || ch == '-')
                                {
                                    ++current;
                                    continue;
                                }
                                break;
                            }
                            isReal = true;
                            break;
                        }

                        int digit = ch - '0';
                        if (digit >= 0 && digit <= 9)
                        {
                            value = (value * 10) + (uint)digit;
                        }
                        else if (ch != '_')
                        {
                            ch = (char)(ch | 0x20);
                            if (ch == 'u')
                            {
                                typeFlag |= TYPE_FLAG_UINT;
                            }
                            else if (ch == 'l')
                            {
                                typeFlag |= TYPE_FLAG_LONG;
                            }
                            else if (ch == 'f')
                            {
                                typeFlag |= TYPE_FLAG_FLOAT;
                            }
                            else if (ch == 'd')
                            {
                                typeFlag |= TYPE_FLAG_DOUBLE;
                            }
                            else
                            {
                                break;
                            }
                        }
                        ++current;
                    }

                    if (!isReal)
                    {
                        return ToNumber(value, typeFlag, negative);
                    }

                    // The span starts at the first digit (or at '.'), so the sign that ParseNumber
                    // consumed is not part of it.
                    int length = (int)(current - lastSeek);
                    double lfValue = double.Parse(new ReadOnlySpan<char>(lastSeek, length),
                        NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
                        | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint
                        | NumberStyles.AllowThousands | NumberStyles.AllowExponent,
                        NumberFormatInfo.InvariantInfo);

                    bool isFloat = false;
                    if (current < end)
                    {
                        // At most one trailing f or d is consumed after a real number.
                        char ch = (char)(*current | 0x20);
                        if (ch == 'f')
                        {
                            isFloat = true;
                            ++current;
                        }
                        else if (ch == 'd')
                        {
                            isFloat = false;
                            ++current;
                        }
                    }

                    if (isFloat)
                    {
                        return negative ? -(float)lfValue : (float)lfValue;
                    }
                    else
                    {
                        return negative ? -lfValue : lfValue;
                    }
                }
            }

            /// <summary>
            /// Chooses a JSON writer by type code, like Provider does for binary. Primitives and
            /// the fixed types come from the table. Arrays and ICollection&lt;T&gt; map to 0x40 |
            /// element code and GenericListWriter&lt;T&gt;; IDictionary&lt;K,V&gt; maps to (key
            /// &lt;&lt; 8) | value and GenericMapWriter&lt;K,V&gt;. Composite writers are built by
            /// reflection on first use and cached; object, IFormatter, IProtobuf and Unknow values
            /// are dispatched at run time.
            /// </summary>
            private class JsonProvider
            {
                /// <summary>
                /// Int32 and smaller use NumberWriter, which adds no suffix. There is no entry for
                /// InternString because the JSON GetTypeCode never produces it.
                /// </summary>
                private static readonly Dictionary<int, IJsonWriter> s_Writers = new Dictionary<int, IJsonWriter>
                {
                    [TypeCode.Boolean] = new BooleanWriter(),
                    [TypeCode.Char] = new CharWriter(),
                    [TypeCode.SByte] = new NumberWriter<sbyte>(),
                    [TypeCode.Byte] = new NumberWriter<byte>(),
                    [TypeCode.Int16] = new NumberWriter<short>(),
                    [TypeCode.UInt16] = new NumberWriter<ushort>(),
                    [TypeCode.Int32] = new NumberWriter<int>(),
                    [TypeCode.UInt32] = new UInt32Writer(),
                    [TypeCode.Int64] = new Int64Writer(),
                    [TypeCode.UInt64] = new UInt64Writer(),
                    [TypeCode.Single] = new SingleWriter(),
                    [TypeCode.Double] = new DoubleWriter(),
                    [TypeCode.Decimal] = new DecimalWriter(),
                    [TypeCode.DateTime] = new DateTimeWriter(),
                    [TypeCode.String] = new StringWriter(),
                    [TypeCode.DData] = new DDataWriter(),
                    [TypeCode.Fix64] = new Fix64Writer(),
                    [TypeCode.FixedFloat] = new FloatWriter(),
                    [TypeCode.FixedFloat3] = new Float3Writer(),
                    [TypeCode.FixedFloat4] = new Float4Writer(),
                    [TypeCode.Common] = new ObjectWriter(),
                    [TypeCode.IFormatter] = new CommonWriter(),
                    [TypeCode.IProtobuf] = new CommonWriter(),
                    [TypeCode.Unknow] = new CommonWriter(),
                };

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                private static int GetTypeCode(object value)
                {
                    if (value == null) return TypeCode.Null;
                    return GetTypeCode(value.GetType());
                }

                /// <summary>
                /// Unlike Provider.GetTypeCode, arrays of every rank, including NotSupportArray,
                /// become list codes, so any array is written as one flat JSON array. Element codes
                /// for arrays, lists, maps and unknown types become Common so nested containers are
                /// dispatched at run time. Examples: int[,] gives 0x40 | 9 = 73;
                /// Dictionary&lt;string, List&lt;int&gt;&gt; gives (18 &lt;&lt; 8) | 20 = 4628.
                /// </summary>
                private static int GetTypeCode(Type type)
                {
                    Type matchedType;
                    int tcode = Serializer.TypeCode.GetCode(type, out matchedType);
                    switch (tcode)
                    {
                        case TypeCode.GenericMap:
                            var elementTypes = matchedType.GetGenericArguments();
                            return (GetElementTypeCode(elementTypes[0]) << 8)
                                | GetElementTypeCode(elementTypes[1]);
                        case TypeCode.Array:
                        case TypeCode.Array2:
                        case TypeCode.Array3:
                        case TypeCode.NotSupportArray:
                            return 0x40 | GetElementTypeCode(type.GetElementType());
                        case TypeCode.GenericList:
                            return 0x40 | GetElementTypeCode(matchedType.GetGenericArguments()[0]);
                        default: return tcode;
                    }

                    int GetElementTypeCode(Type eleType)
                    {
                        int eleTcode = Serializer.TypeCode.GetCode(eleType);
                        switch (eleTcode)
                        {
                            case Serializer.TypeCode.Unknow:
                            case Serializer.TypeCode.Array:
                            case Serializer.TypeCode.Array2:
                            case Serializer.TypeCode.Array3:
                            case Serializer.TypeCode.NotSupportArray:
                            case Serializer.TypeCode.GenericMap:
                            case Serializer.TypeCode.GenericList:
                                return TypeCode.Common;

                            default: return eleTcode;
                        }
                    }
                }

                /// <summary>
                /// Cached lookup, otherwise builds the composite writer. Example: 4628 splits into
                /// key 18 (StringWriter, string) and value 20 (ObjectWriter, object), giving
                /// GenericMapWriter&lt;string, object&gt;; 73 masks to 9, giving
                /// GenericListWriter&lt;int&gt;. Codes up to 63 that are not in the table throw.
                /// </summary>
                private static IJsonWriter GetWriter(int typeCode)
                {
                    if (s_Writers.TryGetValue(typeCode, out var writer))
                    {
                        return writer;
                    }
                    else if (typeCode > TypeCode.MaxGenericListType)
                    {
                        // & 0x3F drops the 0x40 list bit, so each half is read as a plain element
                        // code.
                        int mtcode = (typeCode >> 8) & 0x3F;
                        int vtcode = typeCode & 0x3F;

                        if (!s_Writers.TryGetValue(mtcode, out var mapWriter))
                        {
                            throw new NotSupportedException($"无法序列化{nameof(TypeCode.GenericMap)}({typeCode})：{mtcode}");
                        }
                        if (!s_Writers.TryGetValue(vtcode, out var listWriter))
                        {
                            throw new NotSupportedException($"无法序列化{nameof(TypeCode.GenericMap)}({typeCode})：{vtcode}");
                        }

                        writer = Activator.CreateInstance(typeof(GenericMapWriter<,>)
                            .MakeGenericType(mapWriter.GetElementType(),
                            listWriter.GetElementType())) as IJsonWriter;

                        s_Writers[typeCode] = writer;
                    }
                    else if (typeCode > TypeCode.MaxKnownType)
                    {
                        int vtcode = typeCode & 0x3F;

                        if (!s_Writers.TryGetValue(vtcode, out var listWriter))
                        {
                            throw new NotSupportedException($"无法序列化{nameof(TypeCode.GenericList)}({typeCode})：{vtcode}");
                        }

                        writer = Activator.CreateInstance(typeof(GenericListWriter<>)
                            .MakeGenericType(listWriter.GetElementType())) as IJsonWriter;
                        s_Writers[typeCode] = writer;
                    }
                    else
                    {
                        throw new NotSupportedException($"无法序列化的类型：{typeCode}");
                    }

                    return writer;
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                private static IJsonWriter GetWriter(Type type)
                {
                    return GetWriter(GetTypeCode(type));
                }

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                public static void Write(ref WriterContext context, object value)
                {
                    // Entry point for any value; null is written as the literal null.
                    int typeCode = GetTypeCode(value);
                    if (typeCode == TypeCode.Null)
                    {
                        context.Append("null");
                        return;
                    }
                    GetWriter(typeCode).Write(ref context, value);
                }

                /// <summary>
                /// Structural fallback for IFormatter, IProtobuf and Unknow values. An IDictionary
                /// becomes a JSON object whose keys and values go back through Write; any other
                /// IEnumerable becomes an array; anything else is written unquoted through
                /// ToString().
                /// </summary>
                public static void WriteCommon(ref WriterContext context, object value)
                {
                    if (value == null)
                    {
                        context.Append("null");
                        return;
                    }

                    if (value is IDictionary dict)
                    {
                        context.AppendLine('{');
                        context.Indent();

                        // count places a comma after every entry except the last.
                        int count = dict.Count;
                        var dictEnum = dict.GetEnumerator();
                        while (dictEnum.MoveNext())
                        {
                            context.AppendIndent();

                            Write(ref context, dictEnum.Key);
                            context.AppendDelimiter(':');

                            Write(ref context, dictEnum.Value);

                            if (--count > 0)
                            {
                                context.AppendLine(',');
                            }
                        }

                        context.Outdent();
                        context.NewLine('}');
                    }
                    else if (value is IEnumerable enumerable)
                    {
                        context.AppendLine('[');
                        context.Indent();

                        var enumerator = enumerable.GetEnumerator();

                        // The first element is written outside the loop so commas appear only
                        // between elements.
                        if (enumerator.MoveNext())
                        {
                            context.AppendIndent();
                            Write(ref context, enumerator.Current);
                            while (enumerator.MoveNext())
                            {
                                context.AppendLine(',');
                                context.AppendIndent();
                                Write(ref context, enumerator.Current);
                            }
                        }

                        context.Outdent();
                        context.NewLine(']');
                    }
                    else
                    {
                        context.Append(value.ToString());
                    }
                }

                /// <summary>
                /// Keys and values go through the writers for K and V, so a numeric key is written
                /// unquoted, as in {1:2}. When the IDictionary is not an IDictionary&lt;K,V&gt;,
                /// for example a Dictionary&lt;string, List&lt;int&gt;&gt; written with V = object,
                /// the Keys and Values collections are walked in step.
                /// </summary>
                public static void WriteDictionary<K, V>(ref WriterContext context, IDictionary value)
                {
                    if (value == null)
                    {
                        context.Append("null");
                        return;
                    }

                    // Contravariance lets an IJsonWriter<object>, such as ObjectWriter or
                    // CommonWriter, be used as IJsonWriter<K> for any reference type K.
                    var keyWriter = GetWriter(typeof(K)) as IJsonWriter<K>;
                    var valueWriter = GetWriter(typeof(V)) as IJsonWriter<V>;

                    context.AppendLine('{');
                    context.Indent();

                    int count = value.Count;

                    if (value is IDictionary<K, V> dict)
                    {
                        foreach (var pair in dict)
                        {
                            context.AppendIndent();
                            keyWriter.Write(ref context, pair.Key);
                            context.AppendDelimiter(':');
                            valueWriter.Write(ref context, pair.Value);

                            if (--count > 0)
                            {
                                context.AppendLine(',');
                            }
                        }
                    }
                    else
                    {
                        // Relies on Keys and Values enumerating in the same order.
                        var keyEnum = value.Keys.GetEnumerator();
                        var valueEnum = value.Values.GetEnumerator();

                        for (int i = 0; i < count; ++i)
                        {
                            context.AppendIndent();
                            keyEnum.MoveNext();
                            keyWriter.Write(ref context, (K)keyEnum.Current);
                            context.AppendDelimiter(':');
                            valueEnum.MoveNext();
                            valueWriter.Write(ref context, (V)valueEnum.Current);
                            if ((i + 1) < count)
                            {
                                context.AppendLine(',');
                            }
                        }
                    }

                    context.Outdent();
                    context.NewLine('}');
                }

                /// <summary>
                /// One-dimensional arrays and lists that are IEnumerable&lt;T&gt; take the typed
                /// loop. 2D and 3D arrays are flattened row by row into one JSON array, so
                /// {{1,2},{3,4}} becomes [1,2,3,4] and the shape is lost. Any other collection goes
                /// through the untyped Write.
                /// </summary>
                public static void WriteList<T>(ref WriterContext context, ICollection value)
                {
                    if (value == null)
                    {
                        context.Append("null");
                        return;
                    }

                    // For an array, ICollection.Count is the total number of elements across all
                    // dimensions, which keeps the comma count right for the flattened loops.
                    int count = value.Count;

                    var writer = GetWriter(typeof(T)) as IJsonWriter<T>;

                    context.AppendLine('[');
                    context.Indent();

                    if (value is IEnumerable<T> iterable)
                    {
                        foreach (var item in iterable)
                        {
                            context.AppendIndent();
                            writer.Write(ref context, item);

                            if (--count > 0)
                            {
                                context.AppendLine(',');
                            }
                        }
                    }
                    else
                    {
                        if (value is T[,] array2)
                        {
                            int l2 = array2.GetUpperBound(0);
                            int r2 = array2.GetUpperBound(1);
                            for (int x = array2.GetLowerBound(0); x <= l2; ++x)
                            {
                                for (int y = array2.GetLowerBound(1); y <= r2; ++y)
                                {
                                    var item = array2[x, y];
                                    context.AppendIndent();
                                    writer.Write(ref context, item);

                                    if (--count > 0)
                                    {
                                        context.AppendLine(',');
                                    }
                                }
                            }
                        }
                        else if (value is T[,,] array3)
                        {
                            int l3 = array3.GetUpperBound(0);
                            int l2 = array3.GetUpperBound(1);
                            int r3 = array3.GetUpperBound(2);
                            for (int x = array3.GetLowerBound(0); x <= l3; ++x)
                            {
                                for (int y = array3.GetLowerBound(1); y <= l2; ++y)
                                {
                                    for (int z = array3.GetLowerBound(2); z <= r3; ++z)
                                    {
                                        var item = array3[x, y, z];
                                        context.AppendIndent();
                                        writer.Write(ref context, item);

                                        if (--count > 0)
                                        {
                                            context.AppendLine(',');
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (object obj in value)
                            {
                                context.AppendIndent();
                                ((IJsonWriter)writer).Write(ref context, obj);

                                if (--count > 0)
                                {
                                    context.AppendLine(',');
                                }
                            }
                        }
                    }

                    context.Outdent();
                    context.NewLine(']');
                }

                /// <summary>
                /// GetElementType reports the CLR type a writer handles; GetWriter uses it to close
                /// GenericListWriter&lt;T&gt; and GenericMapWriter&lt;K,V&gt;.
                /// </summary>
                private interface IJsonWriter
                {
                    Type GetElementType();

                    void Write(ref WriterContext context, object value);
                }

                /// <summary>
                /// The contravariant T lets writers for object serve as writers for any reference
                /// type.
                /// </summary>
                private interface IJsonWriter<in T> : IJsonWriter
                {
                    void Write(ref WriterContext context, T value);
                }

                /// <summary>
                /// Used for the Common element code; re-dispatches on each value's run-time type,
                /// which handles nested lists, maps and arrays.
                /// </summary>
                private class ObjectWriter : IJsonWriter<object>
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(object);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value)
                    {
                        JsonProvider.Write(ref context, value);
                    }
                }

                /// <summary>
                /// Used for IFormatter, IProtobuf and Unknow codes; writes the structural form from
                /// WriteCommon.
                /// </summary>
                private class CommonWriter : IJsonWriter<object>
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(object);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value)
                    {
                        JsonProvider.WriteCommon(ref context, value);
                    }
                }

                private class BooleanWriter : IJsonWriter<bool>
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(bool);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, bool value)
                    {
                        context.Append(value ? "true" : "false");
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context, (bool)value);
                }

                /// <summary>
                /// Writes a char as a one-character JSON string with the same escaping as strings.
                /// </summary>
                private class CharWriter : IJsonWriter<char>
                {
                    private readonly StringWriter m_StringWriter = new StringWriter();

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(char);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, char value)
                    {
                        m_StringWriter.Write(ref context, value.ToString());
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context, (char)value);
                }

                /// <summary>
                /// Invariant culture keeps the output independent of the thread's culture. No
                /// suffix is needed because unsuffixed integers in int range read back as int.
                /// </summary>
                private class NumberWriter<T> : IJsonWriter<T> where T : IFormattable
                {
                    private readonly IFormatProvider m_Provider = CultureInfo.InvariantCulture;

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(T);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, T value)
                    {
                        context.Append(value.ToString(null, m_Provider));
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context, (T)value);
                }

                /// <summary>
                /// The U suffix makes the Reader return uint even when the value would fit in int.
                /// </summary>
                private class UInt32Writer : IJsonWriter<uint>
                {
                    private readonly IFormatProvider m_Provider = CultureInfo.InvariantCulture;

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(uint);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, uint value)
                    {
                        context.Append(value.ToString(null, m_Provider));
                        if (context.AppendSuffix)
                        {
                            context.Append('U');
                        }
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context, (uint)value);
                }

                private class Int64Writer : IJsonWriter<long>
                {
                    private readonly IFormatProvider m_Provider = CultureInfo.InvariantCulture;

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(long);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, long value)
                    {
                        context.Append(value.ToString(null, m_Provider));
                        if (context.AppendSuffix)
                        {
                            context.Append('L');
                        }
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context, (long)value);
                }

                private class UInt64Writer : IJsonWriter<ulong>
                {
                    private readonly IFormatProvider m_Provider = CultureInfo.InvariantCulture;

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(ulong);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, ulong value)
                    {
                        context.Append(value.ToString(null, m_Provider));
                        if (context.AppendSuffix)
                        {
                            context.Append("UL");
                        }
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context, (ulong)value);
                }

                /// <summary>
                /// "r" gives a round-trippable text form; F makes the Reader return float rather
                /// than double.
                /// </summary>
                private class SingleWriter : IJsonWriter<float>
                {
                    private readonly IFormatProvider m_Provider = CultureInfo.InvariantCulture;

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(float);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, float value)
                    {
                        context.Append(value.ToString("r", m_Provider));
                        if (context.AppendSuffix)
                        {
                            context.Append('F');
                        }
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context, (float)value);
                }

                private class DoubleWriter : IJsonWriter<double>
                {
                    private readonly IFormatProvider m_Provider = CultureInfo.InvariantCulture;

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(double);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, double value)
                    {
                        context.Append(value.ToString("r", m_Provider));
                        if (context.AppendSuffix)
                        {
                            context.Append('D');
                        }
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context, (double)value);
                }

                /// <summary>
                /// Written through double, so the text carries only double precision, and with the
                /// D suffix it reads back as a double.
                /// </summary>
                private class DecimalWriter : IJsonWriter<decimal>
                {
                    private readonly IFormatProvider m_Provider = CultureInfo.InvariantCulture;

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(decimal);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, decimal value)
                    {
                        context.Append(decimal.ToDouble(value).ToString("r", m_Provider));
                        if (context.AppendSuffix)
                        {
                            context.Append('D');
                        }
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context, (decimal)value);
                }

                /// <summary>
                /// Quoted "s" sortable format; the Reader returns it as a plain string.
                /// </summary>
                private class DateTimeWriter : IJsonWriter<DateTime>
                {
                    private readonly IFormatProvider m_Provider = CultureInfo.InvariantCulture;

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(DateTime);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, DateTime value)
                    {
                        context.Append('"');
                        context.Append(value.ToString("s", m_Provider));
                        context.Append('"');
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context, (DateTime)value);
                }

                private class StringWriter : IJsonWriter<string>
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(string);

                    public void Write(ref WriterContext context, string value)
                    {
                        if (value == null)
                        {
                            context.Append("null");
                            return;
                        }

                        context.Append('"');

                        // Start of the pending run of plain chars, flushed before each escape.
                        int seek = 0;
                        int length = value.Length;

                        for (int i = 0; i < length; ++i)
                        {
                            char ch = value[i];

                            if (ch <= 0x1F || ch == '"' || ch == '\\')
                            {
                                if (i > seek)
                                {
                                    context.Append(value, seek, i - seek);
                                }
                                seek = i + 1;
                                switch (ch)
                                {
                                    case '"':
                                    case '\\':
                                        context.Append('\\');
                                        context.Append(ch);
                                        continue;
                                    case '\n':
                                        context.Append("\\n");
                                        continue;
                                    case '\r':
                                        context.Append("\\r");
                                        continue;
                                    case '\t':
                                        context.Append("\\t");
                                        continue;
                                    case '\b':
                                        context.Append("\\b");
                                        continue;
                                    case '\f':
                                        context.Append("\\f");
                                        continue;
                                    default:
                                        context.Append("\\u");
                                        context.Append(char.ConvertToUtf32(value, i).ToString("X4"));
                                        continue;
                                }
                            }
                        }

                        if (length > seek)
                        {
                            context.Append(value, seek, length - seek);
                        }

                        context.Append('"');
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context,
                        value as string);
                }

                /// <summary>
                /// Written as a JSON object with string keys and values dispatched at run time.
                /// </summary>
                private class DDataWriter : IJsonWriter<DData>
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(DData);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, DData value)
                    {
                        JsonProvider.WriteDictionary<string, object>(ref context, value);
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context,
                        (value as DData));
                }

                /// <summary>
                /// GetElementType returns object; map element codes become Common, so this writer
                /// is never used to build another composite writer.
                /// </summary>
                private class GenericMapWriter<K, V> : IJsonWriter<IDictionary>
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(object);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, IDictionary value)
                    {
                        JsonProvider.WriteDictionary<K, V>(ref context, value);
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context,
                        (value as IDictionary));
                }

                private class GenericListWriter<T> : IJsonWriter<ICollection>
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(object);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, ICollection value)
                    {
                        JsonProvider.WriteList<T>(ref context, value);
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context,
                        (value as ICollection));
                }

                /// <summary>
                /// Written unquoted from ToString().
                /// </summary>
                private class Fix64Writer : IJsonWriter<Fix64>
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(Fix64);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, Fix64 value)
                    {
                        context.Append(value.ToString());
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context,
                        (Fix64)value);
                }

                private class FloatWriter : IJsonWriter<Float>
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(Float);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, Float value)
                    {
                        context.Append(value.ToString());
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context,
                        (Float)value);
                }

                /// <summary>
                /// Written as a three-element JSON array of the components' ToString() text; the
                /// Reader returns an array, not a Float3.
                /// </summary>
                private class Float3Writer : IJsonWriter<Float3>
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(Float3);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, Float3 value)
                    {
                        context.Append('[');
                        context.Append(value.x.ToString());
                        context.Append(',');
                        context.Append(value.y.ToString());
                        context.Append(',');
                        context.Append(value.z.ToString());
                        context.Append(']');
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context,
                        (Float3)value);
                }

                private class Float4Writer : IJsonWriter<Float4>
                {
                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public Type GetElementType() => typeof(Float4);

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, Float4 value)
                    {
                        context.Append('[');
                        context.Append(value.x.ToString());
                        context.Append(',');
                        context.Append(value.y.ToString());
                        context.Append(',');
                        context.Append(value.z.ToString());
                        context.Append(',');
                        context.Append(value.w.ToString());
                        context.Append(']');
                    }

                    [MethodImpl(MethodImplOptions.AggressiveInlining)]
                    public void Write(ref WriterContext context, object value) => Write(ref context,
                        (Float4)value);
                }
            }
        }

        /// <summary>
        /// Core of the binary format. Each value is a varint type code followed by its resolver's
        /// payload, and composite list and map resolvers are created on first use and cached.
        /// Formatter ids and the global intern table are static and must be set up the same way on
        /// the writing and reading sides before use.
        /// </summary>
        public class Provider
        {
            /// <summary>
            /// Default element capacity, checked by WriteContext and ReadContext.
            /// </summary>
            public const int MaxElementCount = 10000;

            /// <summary>
            /// Code ranges for strings: below 1001 the varint starts inline text, 1001..2000 are
            /// per-message table entries, and 2001 and above are global table entries.
            /// </summary>
            public const int LocalInternStringStart = 1001;
            public const int MaxLocalInternString = LocalInternStringStart - 1;
            protected const int InternStringStart = 2001;

            /// <summary>
            /// Keyed by TypeCode; composite codes are added by GetResolver.
            /// </summary>
            private static readonly Dictionary<int, IResolver> s_Resolvers = new Dictionary<int, IResolver>
            {
                [TypeCode.Boolean] = new StructResolver<bool>(),
                [TypeCode.Char] = new StructResolver<char>(),
                [TypeCode.Byte] = new StructResolver<byte>(),
                [TypeCode.SByte] = new StructResolver<sbyte>(),
                [TypeCode.Int16] = new StructResolver<short>(),
                [TypeCode.UInt16] = new StructResolver<ushort>(),
                [TypeCode.Int32] = new StructResolver<int>(),
                [TypeCode.UInt32] = new StructResolver<uint>(),
                [TypeCode.Int64] = new StructResolver<long>(),
                [TypeCode.UInt64] = new StructResolver<ulong>(),
                [TypeCode.Single] = new StructResolver<float>(),
                [TypeCode.Double] = new StructResolver<double>(),
                [TypeCode.Decimal] = new StructResolver<decimal>(),
                [TypeCode.DateTime] = new StructResolver<DateTime>(),
                [TypeCode.String] = new ClassResolver<string>(),
                [TypeCode.InternString] = new InternStringResolver(),
                [TypeCode.Common] = new ObjectResolver(),
                [TypeCode.Array] = new ArrayResolver(),
                [TypeCode.Array2] = new Array2Resolver(),
                [TypeCode.Array3] = new Array3Resolver(),
                [TypeCode.IFormatter] = new IFormatterResolver(),
                [TypeCode.IProtobuf] = new IProtobufResolver(),
                [TypeCode.DData] = new DDataResolver(),
                [TypeCode.Fix64] = new StructResolver<Fix64>(),
                [TypeCode.FixedFloat] = new StructResolver<Float>(),
                [TypeCode.FixedFloat3] = new StructResolver<Float3>(),
                [TypeCode.FixedFloat4] = new StructResolver<Float4>(),
            };

            /// <summary>
            /// Registered id to type, used when reading.
            /// </summary>
            private static readonly Dictionary<int, Type> s_Formatters = new Dictionary<int, Type>();
            /// <summary>
            /// Type full name to id, used when writing.
            /// </summary>
            private static readonly Dictionary<string, int> s_FormatterNames = new Dictionary<string, int>();
            /// <summary>
            /// Global intern strings in registration order; list index + 2001 is the code.
            /// </summary>
            private static readonly List<string> s_InternStrings = new List<string>();
            private static readonly Dictionary<string, int> s_InternStringMap = new Dictionary<string, int>();

            public static int InternStringsCount => s_InternStringMap.Count;

            /// <summary>
            /// On the first call every string is added at 2001 + i, so that batch must not contain
            /// duplicates, because Dictionary.Add throws on a repeated key. Later calls append only
            /// strings not yet known. Example: ["a","b"] gives a = 2001 and b = 2002; then
            /// ["b","c"] adds c = 2003.
            /// </summary>
            public static void InternString(string[] internStrings)
            {
                if (s_InternStringMap.Count == 0)
                {
                    s_InternStrings.AddRange(internStrings);

                    int norIndex = InternStringStart;
                    for (int i = 0, length = internStrings.Length; i < length; ++i)
                    {
                        string item = internStrings[i];
                        s_InternStringMap.Add(item, norIndex + i);
                    }
                }
                else
                {
                    int norIndex = InternStringStart;
                    for (int i = 0, imax = internStrings.Length; i < imax; ++i)
                    {
                        string item = internStrings[i];
                        if (s_InternStringMap.TryGetValue(item, out var index))
                        {
                            continue;
                        }
                        s_InternStringMap[item] = norIndex + s_InternStrings.Count;
                        s_InternStrings.Add(item);
                    }
                }
            }

            /// <summary>
            /// Splits on the separators and drops empty entries before registering.
            /// </summary>
            public static void InternString(string text, params char[] separator)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }
                InternString(text.Split(separator, StringSplitOptions.RemoveEmptyEntries));
            }

            /// <summary>
            /// The id is written in place of the type, so each id must name the same type on both
            /// sides. Registering an id or name again replaces the earlier mapping.
            /// </summary>
            public static void Register(Type type, int id)
            {
                s_Formatters[id] = type;
                s_FormatterNames[type.FullName] = id;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static int GetFormatter(Type type)
            {
                if (s_FormatterNames.TryGetValue(type.FullName, out int index))
                {
                    return index;
                }

                // Formatter and protobuf types cannot be written without a registered id.
                throw new KeyNotFoundException($"{type.FullName} should manual register by Serializer.Provider.Register");
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static Type GetFormatter(int index)
            {
                if (s_Formatters.TryGetValue(index, out var type))
                {
                    return type;
                }

                // An unknown id falls back to typeof(object).
                return typeof(object);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static bool IsFormatterType(int typeCode)
            {
                switch (typeCode)
                {
                    case TypeCode.IProtobuf:
                    case TypeCode.IFormatter:
                        return true;
                    default: return false;
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static int GetTypeCode(object value)
            {
                if (value == null) return TypeCode.Null;

                return GetTypeCode(value.GetType(), false);
            }

            /// <summary>
            /// Binary code for a type. Arrays keep their Array, Array2 or Array3 code, unlike the
            /// JSON writer. With optimize a string becomes InternString, and map keys are always
            /// computed that way. Examples: Dictionary&lt;string,int&gt; gives (19 &lt;&lt; 8) | 9
            /// = 4873; List&lt;string&gt; gives 0x40 | 18 = 82.
            /// </summary>
            public static int GetTypeCode(Type type, bool optimize = false)
            {
                Type matchedType;
                int tcode = TypeCode.GetCode(type, out matchedType);
                switch (tcode)
                {
                    case TypeCode.GenericMap:
                        var elementTypes = matchedType.GetGenericArguments();
                        return (GetKeyTypeCode(elementTypes[0], true) << 8)
                            | GetKeyTypeCode(elementTypes[1]);

                    case TypeCode.String:
                        return optimize ? TypeCode.InternString : TypeCode.String;

                    case TypeCode.GenericList:
                        return 0x40 | GetKeyTypeCode(matchedType.GetGenericArguments()[0]);

                    default: return tcode;
                }
            }

            /// <summary>
            /// Element code inside a list or map. Nested maps and lists become Common, so each
            /// inner collection is written with its own code prefix through ObjectResolver.
            /// </summary>
            internal static int GetKeyTypeCode(Type type, bool optimize = false)
            {
                int tcode = TypeCode.GetCode(type);
                switch (tcode)
                {
                    case TypeCode.GenericMap:
                    case TypeCode.GenericList:
                        return TypeCode.Common;

                    case TypeCode.String:
                        return optimize ? TypeCode.InternString : TypeCode.String;

                    default: return tcode;
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static IResolver GetResolver(Type type)
            {
                return GetResolver(GetTypeCode(type));
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static IResolver GetKeyResolver(Type type)
            {
                return GetResolver(GetTypeCode(type, true));
            }

            /// <summary>
            /// Cached lookup, otherwise builds the composite resolver. Example: 4873 splits into
            /// key 19 (InternStringResolver, string) and value 9 (int), giving
            /// GenericMapResolver&lt;string,int&gt;; 82 gives GenericListResolver&lt;string&gt;.
            /// Codes up to 63 that are not in the table, such as Unknow (-1), throw
            /// NotSupportedException.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static IResolver GetResolver(int typeCode)
            {
                if (s_Resolvers.TryGetValue(typeCode, out var formatter))
                {
                    return formatter;
                }
                else if (typeCode > TypeCode.MaxGenericListType)
                {
                    int mtcode = (typeCode >> 8) & 0x3F;
                    int vtcode = typeCode & 0x3F;

                    if (!s_Resolvers.TryGetValue(mtcode, out var mapResolver))
                    {
                        throw new NotSupportedException($"无法序列化{nameof(TypeCode.GenericMap)}({typeCode})：{mtcode}");
                    }
                    if (!s_Resolvers.TryGetValue(vtcode, out var listResolver))
                    {
                        throw new NotSupportedException($"无法序列化{nameof(TypeCode.GenericMap)}({typeCode})：{vtcode}");
                    }

                    formatter = Activator.CreateInstance(typeof(GenericMapResolver<,>)
                        .MakeGenericType(mapResolver.GetElementType(),
                        listResolver.GetElementType())) as IResolver;

                    s_Resolvers[typeCode] = formatter;
                }
                else if (typeCode > TypeCode.MaxKnownType)
                {
                    int vtcode = typeCode & 0x3F;

                    if (!s_Resolvers.TryGetValue(vtcode, out var listResolver))
                    {
                        throw new NotSupportedException($"无法序列化{nameof(TypeCode.GenericList)}({typeCode})：{vtcode}");
                    }

                    formatter = Activator.CreateInstance(typeof(GenericListResolver<>)
                        .MakeGenericType(listResolver.GetElementType())) as IResolver;
                    s_Resolvers[typeCode] = formatter;
                }
                else
                {
                    throw new NotSupportedException($"无法序列化的类型：{typeCode}");
                }

                return formatter;
            }

            /// <summary>
            /// For formatter codes the element type is only an interface, so the registered id that
            /// WriteType stored after the code is read to get the concrete type.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal static Type GetElementType(BufferReader reader, int eleCode)
            {
                if (IsFormatterType(eleCode))
                {
                    //其类型类型需要单独标记，所以elementType肯定会有问题，直接读取实际类型
                    return Provider.GetFormatter(reader.ReadVarLenInt32());
                }

                return Provider.GetResolver(eleCode).GetElementType();
            }

            /// <summary>
            /// Writes the type code and, for formatter types, the registered id; pairs with
            /// GetElementType.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal static void WriteType(BufferWriter writer, Type type)
            {
                int typeCode = Provider.GetTypeCode(type);
                writer.WriteVarLenInt32(typeCode);

                if (IsFormatterType(typeCode))
                {
                    writer.WriteVarLenInt32(GetFormatter(type));
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal static int GetInternString(string value)
            {
                // -1 when absent, which WriteInternString treats as a miss.
                if (s_InternStringMap.TryGetValue(value, out int seek))
                {
                    return seek;
                }
                return -1;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal static string GetInternString(int value)
            {
                int seek = value - InternStringStart;
                // Codes outside the registered range give an empty string.
                if (seek < 0 || seek >= s_InternStrings.Count)
                {
                    return string.Empty;
                }
                return s_InternStrings[seek];
            }

            /// <summary>
            /// Global-only variant used when the context has no per-message table: codes below 2001
            /// start inline text, the rest index the global list.
            /// </summary>
            internal static string ReadInternString(BufferReader reader)
            {
                int seek = reader.ReadVarLenInt32();
                int index = seek - InternStringStart;
                if (index < 0)
                {
                    return reader.ReadString(seek);
                }
                if (index >= s_InternStrings.Count)
                {
                    return string.Empty;
                }
                return s_InternStrings[index];
            }

            internal static void WriteValue(WriteContext context, BufferWriter writer, object value)
            {
                // Null writes only its code; every other value writes the code and then its
                // resolver's payload.
                int typeCode = GetTypeCode(value);
                writer.WriteVarLenInt32(typeCode);
                if (typeCode != TypeCode.Null)
                {
                    GetResolver(typeCode).WriteValue(context, writer, value);
                }
            }

            internal static object ReadValue(ReadContext context, BufferReader reader)
            {
                // Mirrors WriteValue; code 0 has no payload.
                int typeCode = reader.ReadVarLenInt32();
                if (typeCode == TypeCode.Null)
                {
                    return null;
                }
                return GetResolver(typeCode).ReadValue(context, reader);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal static Array ReadArrayValue(ReadContext context, BufferReader reader, int eleCode, int length)
            {
                return GetResolver(eleCode).ReadArray(context, reader, length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal static Array ReadArrayValue(ReadContext context, BufferReader reader, int eleCode, int length, int length2)
            {
                return GetResolver(eleCode).ReadArray(context, reader, length, length2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal static Array ReadArrayValue(ReadContext context, BufferReader reader, int eleCode, int length, int length2, int length3)
            {
                return GetResolver(eleCode).ReadArray(context, reader, length, length2, length3);
            }

            /// <summary>
            /// Reads exactly length values in index order, matching WriteArray.
            /// </summary>
            internal static Array ReadArray<T>(ReadContext context, BufferReader reader, IReadResolver<T> resolver, int length)
            {
                T[] array = new T[length];
                for (int i = 0; i < length; ++i)
                {
                    array[i] = resolver.ReadValue(context, reader);
                }
                return array;
            }

            /// <summary>
            /// Row-major fill, matching the i-then-j order of the T[,] branch in WriteArray.
            /// </summary>
            internal static Array ReadArray<T>(ReadContext context, BufferReader reader, IReadResolver<T> resolver, int length, int length2)
            {
                T[,] array2 = new T[length, length2];
                for (int i = 0; i < length; ++i)
                {
                    for (int j = 0; j < length2; ++j)
                    {
                        array2[i, j] = resolver.ReadValue(context, reader);
                    }
                }
                return array2;
            }

            internal static Array ReadArray<T>(ReadContext context, BufferReader reader, IReadResolver<T> resolver, int length, int length2, int length3)
            {
                T[,,] array3 = new T[length, length2, length3];
                for (int i = 0; i < length; ++i)
                {
                    for (int j = 0; j < length2; ++j)
                    {
                        for (int k = 0; k < length3; ++k)
                        {
                            array3[i, j, k] = resolver.ReadValue(context, reader);
                        }
                    }
                }
                return array3;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal static void WriteArrayValue(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType, int eleCode)
            {
                GetResolver(eleCode).WriteArray(context, writer, array, eleType);
            }

            /// <summary>
            /// Writes only the elements; the caller has already written the counts and dimensions.
            /// Multi-dimensional arrays are walked row by row to match ReadArray.
            /// </summary>
            internal static void WriteArray<T>(WriteContext context, BufferWriter writer, IWriteResolver<T> resolver, IEnumerable value)
            {
                if (value is IEnumerable<T> arr)
                {
                    foreach (var item in arr)
                    {
                        resolver.WriteValue(context, writer, item);
                    }
                }
                else if (value is T[,] arr2)
                {
                    int l1 = arr2.GetUpperBound(0);
                    int l2 = arr2.GetUpperBound(1);
                    for (int i = arr2.GetLowerBound(0); i <= l1; ++i)
                    {
                        for (int j = arr2.GetLowerBound(1); j <= l2; ++j)
                        {
                            T item = arr2[i, j];
                            resolver.WriteValue(context, writer, item);
                        }
                    }
                }
                else if (value is T[,,] arr3)
                {
                    int l1 = arr3.GetUpperBound(0);
                    int l2 = arr3.GetUpperBound(1);
                    int l3 = arr3.GetUpperBound(2);
                    for (int i = arr3.GetLowerBound(0); i <= l1; ++i)
                    {
                        for (int j = arr3.GetLowerBound(1); j <= l2; ++j)
                        {
                            for (int k = arr3.GetLowerBound(2); k <= l3; ++k)
                            {
                                T item = arr3[i, j, k];
                                resolver.WriteValue(context, writer, item);
                            }
                        }
                    }
                }
                else
                {
                    // Collections that are not IEnumerable<T> or T[,] or T[,,] are written through
                    // the untyped resolver one object at a time.
                    var objFormatter = (IResolver)resolver;
                    foreach (object item in value)
                    {
                        objFormatter.WriteValue(context, writer, item);
                    }
                }
            }

            internal static List<T> ReadList<T>(ReadContext context, BufferReader reader, IReadResolver<T> resolver, int length)
            {
                // Elements follow one another with no per-element count; length comes from the
                // caller's header.
                var list = new List<T>(length);
                for (int i = 0; i < length; ++i)
                {
                    list.Add(resolver.ReadValue(context, reader));
                }
                return list;
            }

            /// <summary>
            /// Layout: a varint count (after default skipping); when it is 0, a bool (false for
            /// null, true for empty); then key and value pairs. Keys go through the key resolver,
            /// so string keys are interned. Example: {a:1, b:null, c:2} with V = object under
            /// SkipDefaultValue writes count 2 and the pairs a and c, so b is absent after reading
            /// rather than null.
            /// </summary>
            internal static void WriteKnownMap<K, V>(WriteContext context, BufferWriter writer, IDictionary<K, V> value)
            {
                if (value == null)
                {
                    writer.WriteVarLenInt32(0);
                    writer.WriteBool(false);
                    return;
                }
                int count = value.Count;
                if (context.SkipDefaultValue)
                {
                    foreach (V item in value.Values)
                    {
                        if (context.CanSkipValue(item)) --count;
                    }
                }
                // Unknow means the Byte exemption never applies to maps.
                context.CheckOverflow(value, count, TypeCode.Unknow);

                writer.WriteVarLenInt32(count);

                if (count == 0)
                {
                    writer.WriteBool(true);
                    return;
                }

                var keyResolver = GetKeyResolver(typeof(K)) as IWriteResolver<K>;
                var valueResolver = GetResolver(typeof(V)) as IWriteResolver<V>;

                foreach (var pair in value)
                {
                    if (context.CanSkipValue(pair.Value))
                    {
                        continue;
                    }
                    keyResolver.WriteValue(context, writer, pair.Key);
                    valueResolver.WriteValue(context, writer, pair.Value);
                }
            }

            /// <summary>
            /// Reads exactly count pairs with the same key and value resolvers WriteKnownMap uses.
            /// </summary>
            internal static void ReadKnownMap<K, V>(ReadContext context, BufferReader reader, IDictionary<K, V> result, int count)
            {
                var keyResolver = GetKeyResolver(typeof(K)) as IReadResolver<K>;
                var valueResolver = GetResolver(typeof(V)) as IReadResolver<V>;
                for (int i = 0; i < count; ++i)
                {
                    K key = keyResolver.ReadValue(context, reader);
                    V value = valueResolver.ReadValue(context, reader);
                    result.Add(key, value);
                }
            }

            /// <summary>
            /// Layout: a varint count, then for 0 a bool (false for null, true for empty), then the
            /// elements. An empty list of formatter types still goes on so that the formatter id is
            /// written, because the reader reads that id before any elements.
            /// </summary>
            internal static void WriteGenericList<T>(WriteContext context, BufferWriter writer, IEnumerable value)
            {
                if (value == null)
                {
                    writer.WriteVarLenInt32(0);
                    writer.WriteBool(false);
                    return;
                }
                int count = 0;
                // Uses a stored Count when one is available; otherwise enumerates once just to
                // count.
                if (value is ICollection<T> ic)
                {
                    count = ic.Count;
                }
                else if (value is ICollection sc)
                {
                    count = sc.Count;
                }
                else
                {
                    foreach (var _ in value)
                    {
                        ++count;
                    }
                }
                context.CheckOverflow(value, count, TypeCode.GenericList);
                writer.WriteVarLenInt32(count);

                var vtype = typeof(T);
                int tcode = GetTypeCode(vtype);
                if (count == 0)
                {
                    writer.WriteBool(true);
                    if (!IsFormatterType(tcode)) return;
                }

                var eleType = vtype;
                // For formatter codes T is the interface (IBufferFormatter or IProtobuf), so the
                // concrete element type is taken from the collection's ICollection<> argument;
                // List<MyMsg> yields MyMsg and its registered id.
                if (vtype.IsInterface)
                {
                    eleType = GetListGenericArgument(value.GetType());
                }

                GetResolver(tcode).WriteList(context, writer, value, eleType);
            }

            internal static ICollection ReadGenericList<T>(ReadContext context, BufferReader reader)
            {
                int count = reader.ReadVarLenInt32();
                // A count of 0 is followed by a flag: false restores null, true an empty list.
                if (count == 0 && !reader.ReadBool())
                {
                    return null;
                }
                context.CheckOverflow(count, TypeCode.GenericList);
                return GetResolver(typeof(T)).ReadList(context, reader, count);
            }

            /// <summary>
            /// Same layout and default skipping as WriteKnownMap, for a non-generic IDictionary.
            /// When it is not an IDictionary&lt;K,V&gt;, the Keys and Values collections are walked
            /// in step for value.Count entries, and defaults are skipped so the count written
            /// earlier still matches.
            /// </summary>
            internal static void WriteGenericMap<K, V>(WriteContext context, BufferWriter writer, IDictionary value)
            {
                if (value == null)
                {
                    writer.WriteVarLenInt32(0);
                    writer.WriteBool(false);
                    return;
                }
                int count = value.Count;
                if (context.SkipDefaultValue)
                {
                    foreach (V item in value.Values)
                    {
                        if (context.CanSkipValue(item)) --count;
                    }
                }
                context.CheckOverflow(value, count, TypeCode.GenericMap);

                writer.WriteVarLenInt32(count);
                if (count == 0)
                {
                    writer.WriteBool(true);
                    return;
                }

                var keyResolver = GetKeyResolver(typeof(K)) as IWriteResolver<K>;
                var valueResolver = GetResolver(typeof(V)) as IWriteResolver<V>;

                if (value is IDictionary<K, V> gdic)
                {
                    foreach (var pair in gdic)
                    {
                        if (context.CanSkipValue(pair.Value))
                        {
                            continue;
                        }
                        keyResolver.WriteValue(context, writer, pair.Key);
                        valueResolver.WriteValue(context, writer, pair.Value);
                    }
                }
                else
                {
                    var keyEnum = value.Keys.GetEnumerator();
                    var valueEnum = value.Values.GetEnumerator();

                    for (int i = 0; i < value.Count; ++i)
                    {
                        keyEnum.MoveNext();
                        valueEnum.MoveNext();

                        if (context.CanSkipValue((V)valueEnum.Current))
                        {
                            continue;
                        }

                        keyResolver.WriteValue(context, writer, (K)keyEnum.Current);
                        valueResolver.WriteValue(context, writer, (V)valueEnum.Current);
                    }
                }

            }

            /// <summary>
            /// The result is always a Dictionary&lt;K,V&gt;, whatever dictionary type was written.
            /// </summary>
            internal static Dictionary<K, V> ReadGenericMap<K, V>(ReadContext context, BufferReader reader)
            {
                int count = reader.ReadVarLenInt32();
                if (count == 0 && !reader.ReadBool())
                {
                    return null;
                }
                context.CheckOverflow(count, TypeCode.GenericMap);

                var keyResolver = GetKeyResolver(typeof(K)) as IReadResolver<K>;
                // Uses the typed read when the value resolver is an IReadResolver<V>; otherwise it
                // reads an object and casts it to V.
                var valueResolver = GetResolver(typeof(V)) as IResolver;

                var map = new Dictionary<K, V>(count);

                if (valueResolver is IReadResolver<V> vfm)
                {
                    for (int i = 0; i < count; ++i)
                    {
                        K key = keyResolver.ReadValue(context, reader);
                        V value = vfm.ReadValue(context, reader);
                        map.Add(key, value);
                    }
                }
                else
                {
                    for (int i = 0; i < count; ++i)
                    {
                        K key = keyResolver.ReadValue(context, reader);
                        V value = (V)valueResolver.ReadValue(context, reader);
                        map.Add(key, value);
                    }
                }

                return map;
            }

            /// <summary>
            /// Returns the type itself when it is a construction of the generic definition,
            /// otherwise the first matching implemented interface, otherwise null.
            /// </summary>
            public static Type GetGenericInterface(Type type, Type genericInterfaceType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == genericInterfaceType)
                {
                    return type;
                }

                foreach (var it in type.GetInterfaces())
                {
                    if (it.IsGenericType && it.GetGenericTypeDefinition() == genericInterfaceType)
                    {
                        return it;
                    }
                }

                return null;
            }

            private static Type GetListGenericArgument(Type type)
            {
                var it = GetGenericInterface(type, typeof(ICollection<>));
                return it?.GetGenericArguments()[0];
            }
        }

        /// <summary>
        /// Reads and writes T by casting the reader and writer to IBufferReader&lt;T&gt; and
        /// IBufferWriter&lt;T&gt;; if BufferReader or BufferWriter does not implement those for
        /// this T, the cast throws InvalidCastException.
        /// </summary>
        private class StructResolver<T> : IResolver<T> where T : struct
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Type GetElementType() => typeof(T);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length)
            {
                return Provider.ReadArray(context, reader, this, length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2)
            {
                return Provider.ReadArray(context, reader, this, length, length2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2, int length3)
            {
                return Provider.ReadArray(context, reader, this, length, length2, length3);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ICollection ReadList(ReadContext context, BufferReader reader, int length)
            {
                return Provider.ReadList(context, reader, this, length);
            }

            /// <summary>
            /// The explicit cast selects the IBufferReader&lt;T&gt; implementation for this T.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public T ReadValue(ReadContext context, BufferReader reader) => ((IBufferReader<T>)reader).ReadValue();

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteArray(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType)
            {
                Provider.WriteArray(context, writer, this, array);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteList(WriteContext context, BufferWriter writer, IEnumerable list, Type eleType)
            {
                Provider.WriteArray(context, writer, this, list);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, T value) => ((IBufferWriter<T>)writer).WriteValue(value);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, object value) => WriteValue(context, writer, (T)value);
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            object IResolver.ReadValue(ReadContext context, BufferReader reader) => ReadValue(context, reader);
        }

        /// <summary>
        /// Same pattern as StructResolver for reference types; the String code uses it for
        /// non-interned strings.
        /// </summary>
        private class ClassResolver<T> : IResolver<T> where T : class
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Type GetElementType() => typeof(T);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length)
            {
                return Provider.ReadArray(context, reader, this, length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2)
            {
                return Provider.ReadArray(context, reader, this, length, length2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2, int length3)
            {
                return Provider.ReadArray(context, reader, this, length, length2, length3);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ICollection ReadList(ReadContext context, BufferReader reader, int length)
            {
                return Provider.ReadList(context, reader, this, length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public T ReadValue(ReadContext context, BufferReader reader) => ((IBufferReader<T>)reader).ReadValue();

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteArray(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType)
            {
                Provider.WriteArray(context, writer, this, array);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteList(WriteContext context, BufferWriter writer, IEnumerable list, Type eleType)
            {
                Provider.WriteArray(context, writer, this, list);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, T value) => ((IBufferWriter<T>)writer).WriteValue(value);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, object value) => WriteValue(context, writer, (value as T));

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            object IResolver.ReadValue(ReadContext context, BufferReader reader) => ReadValue(context, reader);
        }

        /// <summary>
        /// Reached through GetKeyResolver for string map keys, where a key is written as a single
        /// value; every collection operation throws NotSupportedException.
        /// </summary>
        private class InternStringResolver : IResolver<string>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Type GetElementType() => typeof(string);
            public Array ReadArray(ReadContext context, BufferReader reader, int length)
            {
                throw new NotSupportedException();
            }

            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2)
            {
                throw new NotSupportedException();
            }

            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2, int length3)
            {
                throw new NotSupportedException();
            }

            public ICollection ReadList(ReadContext context, BufferReader reader, int length)
            {
                throw new NotSupportedException();
            }

            public void WriteArray(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType)
            { throw new NotSupportedException(); }

            public void WriteList(WriteContext context, BufferWriter writer, IEnumerable list, Type eleType)
            {
                throw new NotSupportedException();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public string ReadValue(ReadContext context, BufferReader reader) => context.ReadInternString(reader);

            public void WriteValue(WriteContext context, BufferWriter writer, string value)
            {
                // Null and empty keys are rejected before interning.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("intern string value can't be null or empty");
                }
                context.WriteInternString(writer, value);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, object value) => WriteValue(context, writer, value as string);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            object IResolver.ReadValue(ReadContext context, BufferReader reader) => ReadValue(context, reader);
        }

        /// <summary>
        /// Each element carries its own type code through Provider.WriteValue and ReadValue, so an
        /// object[] can mix types and nulls. Element code Common covers object, Array and nested
        /// collections.
        /// </summary>
        private class ObjectResolver : IResolver<object>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Type GetElementType() => typeof(object);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length)
            {
                return Provider.ReadArray(context, reader, this, length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2)
            {
                return Provider.ReadArray(context, reader, this, length, length2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2, int length3)
            {
                return Provider.ReadArray(context, reader, this, length, length2, length3);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ICollection ReadList(ReadContext context, BufferReader reader, int length)
            {
                return Provider.ReadList(context, reader, this, length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public object ReadValue(ReadContext context, BufferReader reader) => Provider.ReadValue(context, reader);

            public void WriteArray(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType)
            {
                foreach (object item in array)
                {
                    Provider.WriteValue(context, writer, item);
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteList(WriteContext context, BufferWriter writer, IEnumerable list, Type eleType) => WriteArray(context, writer, list, eleType);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, object value) => Provider.WriteValue(context, writer, value);
        }

        /// <summary>
        /// A single value is its concrete type's registered id followed by the value's own
        /// Serialize output. Arrays and lists write one id for the declared element type and then
        /// the elements back to back, and each element is read back as that type through
        /// Activator.CreateInstance (a public parameterless constructor is needed) and Deserialize.
        /// </summary>
        private class IFormatterResolver : IResolver<IBufferFormatter>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Type GetElementType() => typeof(IBufferFormatter);

            /// <summary>
            /// The element id precedes the elements; length is the count already checked by the
            /// caller.
            /// </summary>
            public Array ReadArray(ReadContext context, BufferReader reader, int length)
            {
                Type formatterType = Provider.GetFormatter(reader.ReadVarLenInt32());
                Array array = Array.CreateInstance(formatterType, length);
                for (int i = 0; i < length; ++i)
                {
                    var element = Activator.CreateInstance(formatterType) as IBufferFormatter;
                    element.Deserialize(reader);
                    array.SetValue(element, i);
                }
                return array;
            }

            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2)
            {
                Type formatterType = Provider.GetFormatter(reader.ReadVarLenInt32());
                Array array = Array.CreateInstance(formatterType, length, length2);
                for (int i = 0; i < length; ++i)
                {
                    for (int j = 0; j < length2; ++j)
                    {
                        var element = Activator.CreateInstance(formatterType) as IBufferFormatter;
                        element.Deserialize(reader);
                        array.SetValue(element, i, j);
                    }
                }
                return array;
            }

            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2, int length3)
            {
                Type formatterType = Provider.GetFormatter(reader.ReadVarLenInt32());
                Array array = Array.CreateInstance(formatterType, length, length2, length3);
                for (int i = 0; i < length; ++i)
                {
                    for (int j = 0; j < length2; ++j)
                    {
                        for (int k = 0; k < length3; ++k)
                        {
                            var element = Activator.CreateInstance(formatterType) as IBufferFormatter;
                            element.Deserialize(reader);
                            array.SetValue(element, i, j, k);
                        }
                    }
                }
                return array;
            }

            public ICollection ReadList(ReadContext context, BufferReader reader, int length)
            {
                Type formatterType = Provider.GetFormatter(reader.ReadVarLenInt32());
                var list = Activator.CreateInstance(typeof(List<>).MakeGenericType(formatterType), length) as IList;
                for (int i = 0; i < length; ++i)
                {
                    var element = Activator.CreateInstance(formatterType) as IBufferFormatter;
                    element.Deserialize(reader);
                    list.Add(element);
                }
                return list;
            }

            /// <summary>
            /// Reads the id of the concrete type written by WriteValue.
            /// </summary>
            public IBufferFormatter ReadValue(ReadContext context, BufferReader reader)
            {
                var formatterType = Provider.GetFormatter(reader.ReadVarLenInt32());
                var element = Activator.CreateInstance(formatterType) as IBufferFormatter;
                element.Deserialize(reader);
                return element;
            }

            public void WriteArray(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType)
            {
                writer.WriteVarLenInt32(Provider.GetFormatter(eleType));
                foreach (IBufferFormatter element in array)
                {
                    element.Serialize(writer);
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteList(WriteContext context, BufferWriter writer, IEnumerable list, Type eleType) => WriteArray(context, writer, list, eleType);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, IBufferFormatter value)
            {
                var formatterType = value.GetType();
                writer.WriteVarLenInt32(Provider.GetFormatter(formatterType));
                value.Serialize(writer);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, object value) => WriteValue(context, writer, value as IBufferFormatter);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            object IResolver.ReadValue(ReadContext context, BufferReader reader) => ReadValue(context, reader);
        }

        /// <summary>
        /// Single values use IProtobuf's own Serialize and Deserialize after the type id.
        /// Collections are written as one protobuf-net payload: the element type id, an int byte
        /// length and then the bytes.
        /// </summary>
        private class IProtobufResolver : IResolver<IProtobuf>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Type GetElementType() => typeof(IProtobuf);

            public Array ReadArray(ReadContext context, BufferReader reader, int length)
            {
                Type formatterType = Provider.GetFormatter(reader.ReadVarLenInt32());
                // The element count passed in is replaced by the stored byte length, which is used
                // to slice exactly that many bytes.
                length = reader.ReadInt32();
                var array = RuntimeTypeModel.Default.Deserialize(formatterType.MakeArrayType(), reader.ReadMemory(length), null) as Array;

                return array;
            }

            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2)
            {
                Type formatterType = Provider.GetFormatter(reader.ReadVarLenInt32());
                length = reader.ReadInt32();

                var array = RuntimeTypeModel.Default.Deserialize(formatterType.MakeArrayType(
                    2), reader.ReadMemory(length), null) as Array;

                return array;
            }

            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2, int length3)
            {
                Type formatterType = Provider.GetFormatter(reader.ReadVarLenInt32());
                length = reader.ReadInt32();

                var array = RuntimeTypeModel.Default.Deserialize(formatterType.MakeArrayType(
                    3), reader.ReadMemory(length), null) as Array;

                return array;
            }

            public ICollection ReadList(ReadContext context, BufferReader reader, int length)
            {
                Type formatterType = Provider.GetFormatter(reader.ReadVarLenInt32());
                length = reader.ReadInt32();

                return RuntimeTypeModel.Default.Deserialize(typeof(List<>).MakeGenericType(
                    formatterType), reader.ReadMemory(length), null) as IList;
            }

            public IProtobuf ReadValue(ReadContext context, BufferReader reader)
            {
                var formatterType = Provider.GetFormatter(reader.ReadVarLenInt32());
                var element = Activator.CreateInstance(formatterType) as IProtobuf;
                element.Deserialize(reader);
                return element;
            }

            public void WriteArray(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType)
            {
                writer.WriteVarLenInt32(Provider.GetFormatter(eleType));

                // pos is the slot that will hold the byte length. Example: pos = 10 and Seek = 50
                // after serializing gives len = 50 - 10 - 4 = 36.
                int pos = writer.Seek;
                writer.AllocInt32();
                RuntimeTypeModel.Default.Serialize(writer.GetStream(), array);
                int len = writer.Seek - pos - sizeof(int);
                writer.FillInt32(pos, len);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteList(WriteContext context, BufferWriter writer, IEnumerable list, Type eleType) => WriteArray(context, writer, list, eleType);

            public void WriteValue(WriteContext context, BufferWriter writer, IProtobuf value)
            {
                var formatterType = value.GetType();
                writer.WriteVarLenInt32(Provider.GetFormatter(formatterType));
                value.Serialize(writer);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, object value) => WriteValue(context, writer, value as IProtobuf);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            object IResolver.ReadValue(ReadContext context, BufferReader reader) => ReadValue(context, reader);
        }

        /// <summary>
        /// After the total length and element code, three varint dimensions follow. Each dimension
        /// and the product are checked; multiplying as long keeps the product from wrapping an int.
        /// </summary>
        private class Array3Resolver : ArrayResolver
        {
            protected override Array ReadValue(ReadContext context, BufferReader reader, int eleCode, int length)
            {
                int length1 = reader.ReadVarLenInt32();
                int length2 = reader.ReadVarLenInt32();
                int length3 = reader.ReadVarLenInt32();
                context.CheckOverflow(length1, eleCode);
                context.CheckOverflow(length2, eleCode);
                context.CheckOverflow(length3, eleCode);
                context.CheckOverflow((long)length1 * length2 * length3, eleCode);
                return Provider.ReadArrayValue(context, reader, eleCode, length1, length2, length3);
            }

            protected override void WriteDimension(BufferWriter writer, Array value)
            {
                writer.WriteVarLenInt32(value.GetLength(0));
                writer.WriteVarLenInt32(value.GetLength(1));
                writer.WriteVarLenInt32(value.GetLength(2));
            }

            protected override Type MakeArrayType(BufferReader reader, int eleCode)
            {
                return Provider.GetElementType(reader, eleCode).MakeArrayType(3);
            }
        }

        /// <summary>
        /// Same as Array3Resolver with two dimensions, again checking the product as a long.
        /// </summary>
        private class Array2Resolver : ArrayResolver
        {
            protected override Array ReadValue(ReadContext context, BufferReader reader, int eleCode, int length)
            {
                int length1 = reader.ReadVarLenInt32();
                int length2 = reader.ReadVarLenInt32();
                context.CheckOverflow(length1, eleCode);
                context.CheckOverflow(length2, eleCode);
                context.CheckOverflow((long)length1 * length2, eleCode);
                return Provider.ReadArrayValue(context, reader, eleCode, length1, length2);
            }

            protected override void WriteDimension(BufferWriter writer, Array value)
            {
                writer.WriteVarLenInt32(value.GetLength(0));
                writer.WriteVarLenInt32(value.GetLength(1));
            }

            protected override Type MakeArrayType(BufferReader reader, int eleCode)
            {
                return Provider.GetElementType(reader, eleCode).MakeArrayType(2);
            }
        }

        /// <summary>
        /// Value layout: total length varint, element code varint, dimensions (from subclasses),
        /// then the elements. Null writes 0, 0, which reads back as null because no real element
        /// type has code 0. As an element resolver, for jagged arrays and List&lt;T[]&gt;, it
        /// writes the inner element code once and then each inner array in full.
        /// </summary>
        private class ArrayResolver : IResolver<Array>
        {
            public Array ReadArray(ReadContext context, BufferReader reader, int length)
            {
                int eleCode = reader.ReadVarLenInt32();
                // MakeArrayType turns the inner element code into the inner array type, such as
                // int[], so Array.CreateInstance builds int[][].
                Array array = Array.CreateInstance(MakeArrayType(reader, eleCode), length);
                for (int i = 0; i < length; ++i)
                {
                    array.SetValue(ReadValue(context, reader), i);
                }
                return array;
            }

            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2)
            {
                int eleCode = reader.ReadVarLenInt32();
                Array array = Array.CreateInstance(MakeArrayType(reader, eleCode), length, length2);
                for (int i = 0; i < length; ++i)
                {
                    for (int j = 0; j < length2; ++j)
                    {
                        array.SetValue(ReadValue(context, reader), i, j);
                    }
                }
                return array;
            }

            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2, int length3)
            {
                int eleCode = reader.ReadVarLenInt32();
                Array array = Array.CreateInstance(MakeArrayType(reader, eleCode), length, length2, length3);
                for (int i = 0; i < length; ++i)
                {
                    for (int j = 0; j < length2; ++j)
                    {
                        for (int k = 0; k < length3; ++k)
                        {
                            array.SetValue(ReadValue(context, reader), i, j, k);
                        }
                    }
                }
                return array;
            }

            public ICollection ReadList(ReadContext context, BufferReader reader, int length)
            {
                int eleCode = reader.ReadVarLenInt32();
                var eleType = MakeArrayType(reader, eleCode);
                var list = Activator.CreateInstance(typeof(List<>).MakeGenericType(eleType), length) as IList;
                for (int i = 0; i < length; ++i)
                {
                    list.Add(ReadValue(context, reader));
                }
                return list;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            protected virtual Type MakeArrayType(BufferReader reader, int eleCode)
            {
                return Provider.GetElementType(reader, eleCode).MakeArrayType();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadValue(ReadContext context, BufferReader reader)
            {
                // The total length is read and checked even for 2D and 3D arrays, whose overrides
                // then read their own dimensions.
                int length = reader.ReadVarLenInt32();
                int eleCode = reader.ReadVarLenInt32();
                if (length == 0 && eleCode == 0)
                {
                    return null;
                }
                context.CheckOverflow(length, eleCode);
                return ReadValue(context, reader, eleCode, length);
            }

            /// <summary>
            /// eleType is the inner array type, such as int[] for int[][]; only the inner element
            /// code is written (int, 9), once, before the inner arrays.
            /// </summary>
            public void WriteArray(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType)
            {
                eleType = eleType.GetElementType();
                Provider.WriteType(writer, eleType);
                foreach (Array item in array)
                {
                    WriteValue(context, writer, item);
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteList(WriteContext context, BufferWriter writer, IEnumerable list, Type eleType) => WriteArray(context, writer, list, eleType);

            public void WriteValue(WriteContext context, BufferWriter writer, Array value)
            {
                if (value == null)
                {
                    writer.WriteVarLenInt32(0);
                    writer.WriteVarLenInt32(0);
                    return;
                }

                var type = value.GetType().GetElementType();
                // Jagged arrays have at most two levels: int[][] is accepted, int[][][] throws.
                if (type.IsArray && type.GetElementType().IsArray)
                {
                    throw new NotSupportedException("Jagged array only support two dimension");
                }

                int eleCode = Provider.GetTypeCode(type);
                int length = value.Length;
                // Checks the total element count, across all dimensions, against the capacity.
                context.CheckOverflow(value, length, eleCode);

                writer.WriteVarLenInt32(length);
                writer.WriteVarLenInt32(eleCode);
                WriteDimension(writer, value);

                // Elements are written when the array is non-empty, and also for empty formatter
                // arrays and empty jagged arrays, because their readers read a formatter id or
                // inner element code before the elements. Example: new int[0] writes just 0 and 9
                // and reads back as an empty int[].
                if (length > 0 || Provider.IsFormatterType(eleCode) || type.IsArray)
                {
                    Provider.WriteArrayValue(context, writer, value, type, eleCode);
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            void IResolver.WriteValue(WriteContext context, BufferWriter writer, object value) => WriteValue(context, writer, value as Array);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            object IResolver.ReadValue(ReadContext context, BufferReader reader) => ReadValue(context, reader);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Type GetElementType() => typeof(Array);

            /// <summary>
            /// One-dimensional case; the subclasses override it to read their dimensions first.
            /// </summary>
            protected virtual Array ReadValue(ReadContext context, BufferReader reader, int eleCode, int length)
            {
                return Provider.ReadArrayValue(context, reader, eleCode, length);
            }

            protected virtual void WriteDimension(BufferWriter writer, Array value)
            {
            }
        }

        /// <summary>
        /// Uses the same layout as WriteKnownMap: count, a null or empty flag when the count is 0,
        /// then pairs.
        /// </summary>
        private class DDataResolver : IResolver<DData>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Type GetElementType() => typeof(DData);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length)
            {
                return Provider.ReadArray(context, reader, this, length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2)
            {
                return Provider.ReadArray(context, reader, this, length, length2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2, int length3)
            {
                return Provider.ReadArray(context, reader, this, length, length2, length3);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ICollection ReadList(ReadContext context, BufferReader reader, int length)
            {
                return Provider.ReadList(context, reader, this, length);
            }

            public DData ReadValue(ReadContext context, BufferReader reader)
            {
                int count = reader.ReadVarLenInt32();
                // A count of 0 with a false flag restores null; with a true flag it gives an empty
                // DData.
                if (count == 0 && !reader.ReadBool())
                {
                    return null;
                }
                context.CheckOverflow(count, TypeCode.Unknow);
                var result = new DData(count);
                Provider.ReadKnownMap(context, reader, result, count);
                return result;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteArray(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType)
            {
                Provider.WriteArray(context, writer, this, array);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteList(WriteContext context, BufferWriter writer, IEnumerable list, Type eleType)
            {
                Provider.WriteArray(context, writer, this, list);
            }


            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, DData value) =>
                Provider.WriteKnownMap(context, writer, value as IDictionary<string, object>);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, object value) =>
                WriteValue(context, writer, value as DData);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            object IResolver.ReadValue(ReadContext context, BufferReader reader) => ReadValue(context, reader);
        }

        /// <summary>
        /// GetElementType returns Dictionary&lt;K,V&gt; so arrays and lists of maps are created
        /// with that element type.
        /// </summary>
        private class GenericMapResolver<K, V> : IResolver<IDictionary>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Type GetElementType() => typeof(Dictionary<K, V>);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length)
            {
                return Provider.ReadArray(context, reader, this, length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2)
            {
                return Provider.ReadArray(context, reader, this, length, length2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2, int length3)
            {
                return Provider.ReadArray(context, reader, this, length, length2, length3);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ICollection ReadList(ReadContext context, BufferReader reader, int length)
            {
                return Provider.ReadList(context, reader, this, length);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public IDictionary ReadValue(ReadContext context, BufferReader reader)
            {
                return Provider.ReadGenericMap<K, V>(context, reader);
            }

            public void WriteArray(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType)
            {
                foreach (var item in array)
                {
                    WriteValue(context, writer, item);
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteList(WriteContext context, BufferWriter writer, IEnumerable list, Type eleType) => WriteArray(context, writer, list, eleType);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, IDictionary value) => Provider.WriteGenericMap<K, V>(context, writer, value);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, object value) => WriteValue(context, writer, value as IDictionary);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            object IResolver.ReadValue(ReadContext context, BufferReader reader) => ReadValue(context, reader);
        }

        /// <summary>
        /// GetElementType returns List&lt;T&gt; so arrays and lists of lists are created with that
        /// element type.
        /// </summary>
        private class GenericListResolver<T> : IResolver<IEnumerable>
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Type GetElementType() => typeof(List<T>);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length) => Provider.ReadArray(context, reader, this, length);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2) => Provider.ReadArray(context, reader, this, length, length2);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public Array ReadArray(ReadContext context, BufferReader reader, int length, int length2, int length3) => Provider.ReadArray(context, reader, this, length, length2, length3);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ICollection ReadList(ReadContext context, BufferReader reader, int length) => Provider.ReadList(context, reader, this, length);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public IEnumerable ReadValue(ReadContext context, BufferReader reader) => Provider.ReadGenericList<T>(context, reader);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteArray(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType) => Provider.WriteArray(context, writer, this, array);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteList(WriteContext context, BufferWriter writer, IEnumerable list, Type eleType) => Provider.WriteArray(context, writer, this, list);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, IEnumerable value) => Provider.WriteGenericList<T>(context, writer, value);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void WriteValue(WriteContext context, BufferWriter writer, object value) => WriteValue(context, writer, value as IEnumerable);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            object IResolver.ReadValue(ReadContext context, BufferReader reader) => ReadValue(context, reader);
        }

        /// <summary>
        /// Per-thread pool holding one StringBuilder. Take removes it from the slot, so a nested
        /// Take gets a new builder; Recycle and ToString put a builder back, and the last one
        /// returned wins. Temp is a separate builder cleared on every access, so it must not be
        /// held across calls that also use Temp.
        /// </summary>
        public class Text
        {
            /// <summary>
            /// Initial capacity of builders created by the pool.
            /// </summary>
            private const int DEFAULT_SIZE = 360;

            [ThreadStatic]
            private static StringBuilder s_Builder;
            [ThreadStatic]
            private static StringBuilder s_Temp;

            public static StringBuilder Temp
            {
                get
                {
                    if (s_Temp == null)
                    {
                        s_Temp = new StringBuilder(DEFAULT_SIZE);
                    }
                    s_Temp.Clear();
                    return s_Temp;
                }
            }

            public static StringBuilder Take()
            {
                var ret = s_Builder;
                if (ret != null)
                {
                    s_Builder = null;
                    ret.Clear();
                    return ret;
                }
                return new StringBuilder(DEFAULT_SIZE);
            }

            public static void Recycle(StringBuilder builder)
            {
                s_Builder = builder;
            }

            public static string ToString(StringBuilder builder)
            {
                string text = builder.ToString();
                s_Builder = builder;
                return text;
            }

            /// <summary>
            /// Also nulls the caller's reference so the builder is not used after it goes back to
            /// the pool.
            /// </summary>
            public static string ToString(ref StringBuilder builder)
            {
                string text = builder.ToString();
                s_Builder = builder;
                builder = null;
                return text;
            }
        }

        /// <summary>
        /// Deserialize must read exactly what Serialize wrote, because array and list elements are
        /// stored back to back with no lengths. Reading needs a registered id and a public
        /// parameterless constructor.
        /// </summary>
        public interface IBufferFormatter
        {
            void Serialize(BufferWriter writer);
            void Deserialize(BufferReader reader);
        }

        /// <summary>
        /// Covariant, so a resolver for a derived type can serve where a base type is read.
        /// </summary>
        internal interface IReadResolver<out T>
        {
            T ReadValue(ReadContext context, BufferReader reader);
        }

        public interface IReceiver
        {
            void OnDeserialized();
        }

        public interface IRedisText
        {
            string ToRedisText();
            void FromRedisText(string text);
        }

        /// <summary>
        /// Untyped contract the Provider tables work with. Length arguments are element counts the
        /// caller has already checked; the protobuf resolver replaces them with its stored byte
        /// length.
        /// </summary>
        internal interface IResolver
        {
            Type GetElementType();

            object ReadValue(ReadContext context, BufferReader reader);

            void WriteValue(WriteContext context, BufferWriter writer, object value);

            void WriteArray(WriteContext context, BufferWriter writer, IEnumerable array, Type eleType);

            Array ReadArray(ReadContext context, BufferReader reader, int length);
            Array ReadArray(ReadContext context, BufferReader reader, int length, int length2);
            Array ReadArray(ReadContext context, BufferReader reader, int length, int length2, int length3);

            void WriteList(WriteContext context, BufferWriter writer, IEnumerable list, Type eleType);

            ICollection ReadList(ReadContext context, BufferReader reader, int length);
        }

        /// <summary>
        /// Contravariant, so a resolver for a base type can write values of a derived type.
        /// </summary>
        internal interface IWriteResolver<in T>
        {
            void WriteValue(WriteContext context, BufferWriter writer, T value);
        }
    }
}
