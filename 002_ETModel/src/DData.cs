/*
 * Wraps a string-keyed dictionary of boxed values and adds typed reads, typed writes and several
 * encodings on top of it. Public writes end in the virtual Set. Reads go through Query or
 * QueryInner, which return a caller-supplied default for a missing key and otherwise coerce the
 * stored value with a System.Convert delegate when one is given. Array and list reads can rebuild
 * a stored collection with the requested element type and, when asked, store the result back so
 * later reads return it directly. Encodings come in writer/reader pairs (Redis text, compressed
 * Base64, Redis hash, binary, command bytes, JSON, properties text, HTTP query), and each reader
 * takes the format its partner writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;

namespace ETModel {
    /// <summary>
    /// Forwards both the generic and the non-generic dictionary interfaces to m_Data, so one
    /// instance can be passed to code expecting either; as a Pool&lt;DData&gt; subclass, its
    /// Dispose empties the entries before calling the base.
    /// </summary>
    public class DData: Pool<DData>, IDictionary<string,object>, IDictionary {
        
        /// <summary>
        /// The single backing store. Most constructors allocate it, ImportJson and Import replace
        /// it outright, and GetDictionary and the implicit conversion hand out this same live
        /// instance rather than a copy.
        /// </summary>
        protected Dictionary<string,object> m_Data;
		#region Redis
		public string ToRedis()
        {
            return Redis.Serialize(this);
        }

        public static DData FromRedis(string data)
        {
            return Redis.Deserialize<DData>(data);
        }
        /// <summary>
        /// Encodes in three steps: binary JSON bytes, then compression, then Base64 so the result
        /// fits in a text value. The span returned by the compressor is copied to a new array
        /// before encoding.
        /// </summary>
        public string ToRedisX()
        {
            ArraySegment<byte> data = Serializer.JsonBinary.SerializeUnsafe(this);
            Span<byte> span = CompressHelper.SharpZipCompress(in data, 0);
            return Convert.ToBase64String(span.ToArray());
        }

        /// <summary>
        /// Undoes ToRedisX in reverse order: Base64 decode, decompress, then binary JSON
        /// deserialize. It therefore reads strings made by ToRedisX, not the output of ToRedis. The
        /// byte[] from Convert becomes an ArraySegment over the whole array through the implicit
        /// conversion.
        /// </summary>
        public static DData FromRedisX(string data)
        {
            ArraySegment<byte> data2 = Convert.FromBase64String(data);
            ArraySegment<byte> data3 = CompressHelper.SharpZipDecompress(in data2);
            return Serializer.JsonBinary.Deserialize<DData>(in data3);
        }

        /// <summary>
        /// Flattens the entries into a string-to-string hash through the Redis helper;
        /// FromRedisHash below is the matching reader.
        /// </summary>
        public Dictionary<string, string> ToRedisHash()
        {
            return Redis.ConvertDDataToHash(this);
        }

        public static DData FromRedisHash(Dictionary<string, string> data)
        {
            return Redis.RestoreDDataFromHash(data);
        }

        #endregion
        //-------------------------------------------------------------------

        #region http
        private static readonly char[] s_HttpSpilt = {'&'};
        /// <summary>
        /// Separators for RestoreHttpParam: the input is cut into pairs at '&amp;', then each pair
        /// is cut at its first '='.
        /// </summary>
        private static readonly char[] s_HttpSpilt2 = {'='};
        #endregion
        //-------------------------------------------------------------------

        #region bytes
        public byte[] ToBytes()
        {
            // ToBytes and FromBytes use the binary JSON serializer, while ToProtoBytes and
            // FromProtoBytes use the command serializer, so bytes are read back through the pair
            // that wrote them.
            return Serializer.JsonBinary.Serialize(this);
        }

        public static DData FromBytes(byte[] bytes)
        {
	        return Serializer.JsonBinary.Deserialize<DData>(bytes);
		}

        public byte[] ToProtoBytes()
        {
            return Serializer.Command.Serialize(this);
        }

        public static DData FromProtoBytes(byte[] bytes)
        {
            return Serializer.Command.Deserialize(bytes);
        }
        #endregion
        //-------------------------------------------------------------------

        #region 构造
        public static readonly DData Empty = new EmptyDData();

        /// <summary>
        /// A null comparer makes Dictionary use the default ordinal string comparison, so false
        /// gives the same behaviour as the parameterless constructor. true makes "Id" and "ID" the
        /// same key.
        /// </summary>
        public DData(bool ignoreCase) {
            m_Data = new Dictionary<string,object>(ignoreCase ? StringComparer.OrdinalIgnoreCase : null);
        }

        public DData()
        {
            m_Data = new Dictionary<string,object>();
        }

        /// <summary>
        /// Leaves allocation to ImportJson, which parses the text and takes over the parsed
        /// dictionary; capacity stays at its default of 0.
        /// </summary>
        public DData(string json)
        {
            ImportJson(json);
        }

        public DData(int capacity)
        {
            m_Data = new Dictionary<string,object>(capacity);
        }

        /// <summary>
        /// Copies entry by entry through Set, so the new instance never shares its dictionary with
        /// the source, though the values themselves are shared by reference. The copy always uses
        /// the default comparer, whatever comparer the source used.
        /// </summary>
        public DData(Dictionary<string,object> dictionary) : this(dictionary.Count)
        {
            foreach (var kv in dictionary) {
                Set(kv.Key,kv.Value);
            }
        }

        /// <summary>
        /// Same entry-by-entry copy as above. A case-insensitive source therefore yields a
        /// case-sensitive copy, and nested DData values are shared, not cloned.
        /// </summary>
        public DData(DData db):this(db.Count)
        {
            foreach (var kv in db) {
                Set(kv.Key,kv.Value);
            }
        }
        
        /// <summary>
        /// The fixed-arity overloads presize the dictionary to their pair count. A repeated key
        /// overwrites the earlier pair, so Count can end up below that capacity.
        /// </summary>
        public DData(string key,object value):this(1)
        {
            Set(key,value);
        }
        public DData(string key1,object value1,string key2,object value2):this(2) {
            Set(key1,value1);
            Set(key2, value2);
        }
        public DData(string key1,object value1,string key2,object value2,
                string key3,object value3) : this(3) {
            Set(key1,value1);
            Set(key2,value2);
            Set(key3,value3);
        }
        public DData(string key1,object value1,string key2,object value2,
                string key3,object value3,string key4,object value4) : this(4) {
            Set(key1,value1);
            Set(key2,value2);
            Set(key3,value3);
            Set(key4,value4);
        }

        public DData(string key1, object value1, string key2, object value2,
            string key3, object value3, string key4, object value4, string key5, object value5) : this(5)
        {
            Set(key1, value1);
            Set(key2, value2);
            Set(key3, value3);
            Set(key4, value4);
            Set(key5, value5);
        }
        
        public DData(string key1,object value1,string key2,object value2,
            string key3,object value3,string key4,object value4,
            string key5, object value5,string key6,object value6) : this(6) {
            Set(key1,value1);
            Set(key2,value2);
            Set(key3,value3);
            Set(key4,value4);
            Set(key5,value5);
            Set(key6,value6);
        }

        /// <summary>
        /// Reads the arguments as alternating key and value, presizing to half the count (5
        /// arguments give capacity 2), so an even count is expected. A pair whose key is not a
        /// string, including a null key, is skipped together with its value.
        /// </summary>
        public DData(params object[] paras):this(paras.Length/2) {
            for (int i = 0,len = paras.Length; i < len; i+=2) {
                var key = paras[i] as string;
                if (key != null) {
                    Set(key,paras[i+1]);
                }
            }
        }
		#endregion

        //-------------------------------------------------------------------

		#region 导入
        public virtual void ImportJson(string json,int capacity = 0) {
	        // Only the parsed dictionary is kept; the temporary DData that RestoreJson built
	        // around it is dropped. Existing entries are discarded rather than merged.
	        this.m_Data = RestoreJson(json,capacity).m_Data;
        }

        public virtual void Import(DData db) {
            // Adopts db's dictionary instance, so from then on both objects see each other's
            // writes, and disposing either one (which clears) empties both.
            this.m_Data = db.m_Data;
        }

        public void Copy(DData source) {
            // Shallow merge: each source entry overwrites the same key here, keys absent from the
            // source are kept, and values are shared by reference.
            foreach (var kv in source) {
                Set(kv.Key,kv.Value);
            }
        }

        /// <summary>
        /// Merges recursively. Every nested DData from the source is rebuilt as a new DData, so
        /// this instance never shares nested DData objects with the source, while all other values
        /// are shared by reference. With isReplace true, a nested DData replaces the existing one.
        /// With false, the two are merged: for this {a:{x:1,y:2}} and source {a:{y:3}}, key a
        /// becomes a new {x:1,y:3} rather than {y:3}.
        /// </summary>
        public void CopyDeeply(DData source,bool isReplace = true) {
            foreach (var kv in source) {
                if(kv.Value != null && kv.Value is DData) {
                    var sourceValue = (DData)kv.Value;
                    DData targetValue = null;
                    if (!isReplace) {
                        // QueryData casts, so an existing non-DData value under this key throws
                        // InvalidCastException here; an existing empty DData is treated like a
                        // missing one.
                        var temp = QueryData(kv.Key);
                        if (temp != null && temp.Count > 0) {
                            targetValue = new DData(temp.Count);
                            targetValue.CopyDeeply(temp,isReplace);
                        }
                    }
                    if (targetValue == null) {
                        targetValue = new DData(sourceValue.Count);
                    }
                    // The source is laid over the copy of the existing value, so on a clash the
                    // source's values win at every depth.
                    targetValue.CopyDeeply(sourceValue,isReplace);
                    Set(kv.Key,targetValue);
                }else {
                    Set(kv.Key,kv.Value);
                }
            }
        }
		#endregion
		#region Index

        /// <summary>
        /// 集合数量
        /// </summary>
	    public int Count => m_Data.Count;

	    /// <summary>
	    /// Reading through this indexer never throws for a missing key: it returns null, just as it
	    /// does for a key stored with null. The non-generic IDictionary indexer below throws
	    /// instead.
	    /// </summary>
	    public object this[string key] 
	    {
		    get { return Query(key); }
		    set { Set(key,value); }
	    }

	    /// <summary>
	    /// Returns the live backing dictionary, so changes made through it bypass Set and any
	    /// override of it.
	    /// </summary>
	    public Dictionary<string,object> GetDictionary()
	    {
		    return m_Data;
	    }

	    public Dictionary<string, object>.KeyCollection Keys => m_Data.Keys;

	    public Dictionary<string, object>.ValueCollection Values => m_Data.Values;

	    /// <summary>
	    /// Returns the struct enumerator, so foreach over a DData runs without boxing. Changing
	    /// entries while enumerating makes Dictionary's enumerator throw InvalidOperationException.
	    /// </summary>
	    public Dictionary<string,object>.Enumerator GetEnumerator()
	    {
		    return m_Data.GetEnumerator();
	    }

		
	    ICollection IDictionary.Keys => m_Data.Keys;

	    ICollection IDictionary.Values => m_Data.Values;

	    ICollection<string> IDictionary<string, object>.Keys => m_Data.Keys;

	    ICollection<object> IDictionary<string, object>.Values => m_Data.Values;

	    bool IDictionary.IsFixedSize => ((IDictionary)m_Data).IsFixedSize;

	    bool IDictionary.IsReadOnly => ((IDictionary)m_Data).IsReadOnly;

	    /// <summary>
	    /// Unlike the public indexer, this one throws KeyNotFoundException for a missing key.
	    /// Casting the key to string throws InvalidCastException for any key that is not a string.
	    /// </summary>
	    object IDictionary.this[object key]
	    {
		    get
		    {
			    if (!ContainsKey((string)key))
			    {
				    throw new KeyNotFoundException();
			    }
			    return Query((string)key);
		    }
		    set { Set((string)key, value); }
	    }

	    /// <summary>
	    /// Routes to the public Add, which overwrites. Unlike Dictionary.Add, a duplicate key
	    /// therefore replaces the old value instead of throwing.
	    /// </summary>
	    void IDictionary.Add(object key, object value)
		{
			Add((string)key, value);
	    }

	    void IDictionary.Clear()
	    {
		    Clear();
	    }

	    bool IDictionary.Contains(object key)
	    {
		    return ContainsKey((string)key);
	    }

	    void IDictionary.Remove(object key)
	    {
		    Remove((string)key);
	    }

	    bool ICollection.IsSynchronized => ((ICollection)m_Data).IsSynchronized;

	    object ICollection.SyncRoot => ((ICollection)m_Data).SyncRoot;

	    void ICollection.CopyTo(Array array, int index)
	    {
			((ICollection)m_Data).CopyTo(array,index);
	    }

	    void IDictionary<string, object>.Add(string key, object value)
		{
			Add(key, value);
	    }

	    bool IDictionary<string, object>.ContainsKey(string key)
	    {
			return ContainsKey(key);
	    }

	    bool IDictionary<string, object>.Remove(string key)
	    {
		    return Remove(key);
	    }

	    bool IDictionary<string, object>.TryGetValue(string key, out object value)
	    {
		    return TryGetValue(key,out value);
	    }

	    /// <summary>
	    /// Forwarded straight to the backing dictionary, so the collection view always reports the
	    /// same Count as the public property.
	    /// </summary>
	    int ICollection<KeyValuePair<string, object>>.Count => ((ICollection<KeyValuePair<string,object>>)m_Data).Count;

	    bool ICollection<KeyValuePair<string, object>>.IsReadOnly => ((ICollection<KeyValuePair<string,object>>)m_Data).IsReadOnly;

	    void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item)
	    {
		    Add(item);
	    }

	    void ICollection<KeyValuePair<string, object>>.Clear()
	    {
		    Clear();
	    }

	    /// <summary>
	    /// Routes to the public Contains, which compares keys only; a pair with the right key but a
	    /// different value still returns true.
	    /// </summary>
	    bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item)
	    {
		    return Contains(item);
	    }

	    void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
	    {
		    ((ICollection<KeyValuePair<string,object>>)m_Data).CopyTo(array,arrayIndex);
	    }

	    /// <summary>
	    /// Removes by key alone, ignoring the value in item.
	    /// </summary>
	    bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item)
	    {
		    return Remove(item);
	    }

	    /// <summary>
	    /// The casts box the struct enumerator, which implements the requested interfaces, so they
	    /// always succeed.
	    /// </summary>
	    IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
	    {
		    return (IEnumerator<KeyValuePair<string, object>>)m_Data.GetEnumerator();
	    }

	    IDictionaryEnumerator IDictionary.GetEnumerator()
	    {
		    return (IDictionaryEnumerator)m_Data.GetEnumerator();
	    }

	    IEnumerator IEnumerable.GetEnumerator()
	    {
		    return (IEnumerator)m_Data.GetEnumerator();
	    }

        #endregion

        #region 设置值

        /// <summary>
        /// 增加数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual DData Set(string key,object value) {
            // Assignment through the indexer adds or overwrites, so a duplicate key never throws;
            // a null key makes Dictionary throw ArgumentNullException. This method returns this so
            // calls can be chained.
            m_Data[key] = value;
            return this;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInt(string key,int value) {
            // The typed setters store the boxed value with its exact type. This matters to
            // Query<T> and to converter-free array reads, which unbox and need an exact type
            // match.
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetUInt(string key,uint value) {
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetLong(string key,long value) {
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetULong(string key,ulong value) {
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFloat(string key,float value) {
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetDouble(string key,double value) {
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFixedFloat(string key, Float value)
        {
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFix64(string key, Fix64 value)
        {
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetByte(string key,byte value) {
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetBoolean(string key,bool value) {
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetString(string key,string value) {
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetData(string key,DData value) {
            Set(key,value);
        }
        #endregion

        #region 增加值
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Add(KeyValuePair<string,object> item)
        {
            // Ends in Set, so adding a key that already exists overwrites it.
            Add(item.Key,item.Value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Add(string key,object value)
        {
            Set(key,value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddInt(string key,int value) {
            // Read-modify-write: a missing key counts as 0, and the sum is stored as a boxed int
            // whatever type was there before. For example, with "gold" holding 10L, AddInt("gold",
            // 5) stores the int 15.
            Set(key,QueryInt(key) + value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddFloat(string key,float value) {
            // Same pattern as AddInt; a stored int 3 plus 0.5f becomes the float 3.5.
            Set(key,QueryFloat(key) + value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddLong(string key,long value) {
            Set(key,QueryLong(key) + value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddFix64(string key, Fix64 value)
        {
            // A missing or null key reads as Fix64.zero through QueryFix64, so the first call
            // simply stores value.
            Set(key,QueryFix64(key) + value);
        }
        #endregion

        #region 查询值

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object Query(string key)
        {
	        // Returns null both for a missing key and for a key stored with null; use ContainsKey
	        // to tell the two apart.
	        m_Data.TryGetValue(key, out var val);
	        return val;
        }

        /// <summary>
        /// No converter is passed, so the value is cast directly. A boxed long read as int throws
        /// InvalidCastException, whereas QueryInt would convert it.
        /// </summary>
        public T Query<T>(string key) {
	        return QueryInner<T>(key);
        }
        
        /// <summary>
        /// A missing key returns defaultValue. A present key, even one holding null, goes through
        /// convert when one is given, so a null reads as what Convert returns for null rather than
        /// the default. Without a converter, a null read as a value type throws
        /// NullReferenceException.
        /// </summary>
        private T QueryInner<T>(string key,Func<object,T> convert = null,T defaultValue = default) {
	        if (m_Data.TryGetValue(key, out var val1))
	        {
		        if (convert != null) {
			        return convert.Invoke(val1);
		        }
		        return (T) val1;
	        }

	        return defaultValue;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public short QueryShort(string key,short defaultValue = 0) {
	        // Convert.ToInt16 throws OverflowException for values outside the short range, for
	        // example 40000.
	        return QueryInner(key, ConvertInt16,defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ushort QueryUShort(string key, ushort defaultValue = 0)
        {
	        return QueryInner(key, ConvertUInt16, defaultValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int QueryInt(string key,int defaultValue = 0) {
	        // Convert.ToInt32 parses strings and rounds floating values half to even: "12" gives
	        // 12, 2.5 gives 2 and 3.5 gives 4.
	        return QueryInner(key,ConvertInt32,defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint QueryUInt(string key,uint defaultValue = 0u) {
	        return QueryInner(key,ConvertUInt32,defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long QueryLong(string key,long defaultValue = 0L) {
	        return QueryInner(key,ConvertInt64,defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ulong QueryULong(string key,ulong defaultValue = 0UL) {
	        return QueryInner(key,ConvertUInt64,defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float QueryFloat(string key,float defaultValue = 0f) {
	        return QueryInner(key,ConvertSingle,defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double QueryDouble(string key,double defaultValue = 0) {
	        return QueryInner(key, ConvertDouble,defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool QueryBoolean(string key,bool defaultValue = false) {
	        // Convert.ToBoolean accepts "true" or "false" in any letter case and treats non-zero
	        // numbers as true; a string such as "1" throws FormatException.
	        return QueryInner(key, ConvertBoolean,defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public byte QueryByte(string key,byte defaultValue = 0) {
	        return QueryInner(key, ConvertByte,defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sbyte QuerySbyte(string key,sbyte defaultValue = 0) {
	        return QueryInner(key, ConvertSByte,defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public char QueryChar(string key) {
	        // There is no default parameter, so a missing key yields default(char).
	        return QueryInner(key, ConvertChar);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public decimal QueryDecimal(string key,byte defaultValue = 0) {
	        // The default is taken as a byte and widened to decimal, so only 0 to 255 can be
	        // passed as the fallback.
	        return QueryInner(key,ConvertDecimal,(decimal)defaultValue);
        }

		/// <summary>
		/// Both a missing key and a stored null give Float.zero. An int goes straight to Float.New,
		/// a stored Float is returned as it is, and anything else is first converted with
		/// Convert.ToSingle.
		/// </summary>
		public Float QueryFixedFloat(string key) {
		    var val = Query(key);
		    if (val == null) {
			    return Float.zero;
		    }

		    if (val is int vInt) {
			    return Float.New(vInt);
		    }

		    if (val is Float vfix) {
			    return vfix;
		    }
		    var v = Convert.ToSingle(val);
		    return Float.New(v);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
		public Fix64 QueryFix64(string key) {
		    var r = Query(key);
			return ToFix64(r);
        }

        /// <summary>
        /// Checks types in order: null gives zero, int and Fix64 are handled directly, and long is
        /// widened to double. Every other value goes through Convert.ToSingle, so a string "1.5"
        /// becomes Fix64.New(1.5f) and non-numeric text throws.
        /// </summary>
        private static Fix64 ToFix64(object r) {
	        if (r == null) {
				return Fix64.zero;
			}

		    if (r is int vInt) {
				return Fix64.New(vInt);
		    }
		    if (r is long vLong) {
			    return Fix64.New((double)vLong);
		    }
		    if (r is Fix64 vLc) {
				return vLc;
		    }
		    return Fix64.New(Convert.ToSingle(r));
        }

        /// <summary>
        /// A missing key and a stored null both return null, and a stored Fix64[] is returned
        /// itself, not a copy. Other shapes are rebuilt into a new array, which is stored back only
        /// when save is true.
        /// </summary>
        private Fix64[] QueryFix64ArrayInner(string key,bool save) {
		    if (m_Data.TryGetValue(key,out var r))
		    {
				if (r == null) {
					return null;
				}
				if (r is Fix64[] arr1) {
					return arr1;
				}
				Fix64[] arr = null;
				if (r is IEnumerable<Fix64> enumerable) {
					arr = enumerable.ToArray();
				} else if (r is float[] floats) {
					int i = 0;
					arr = new Fix64[floats.Length];
					foreach (var v in floats) {
						arr[i++] = Fix64.New(v);
					}
				} else if (r is int[] ints) {
					int i = 0;
					arr = new Fix64[ints.Length];
					foreach (var v in ints) {
						arr[i++] = Fix64.New(v);
					}
				} else {
					// The catch-all path needs an ICollection, so a scalar value throws
					// InvalidCastException here. Each element goes through ToFix64, so a
					// List<object> holding 1 and 2L becomes two Fix64 values.
					var e = (ICollection)r;
					arr = new Fix64[e.Count];
					int x = 0;
					foreach (var v in e) {
						arr[x++] = ToFix64(v);
					}
				}
				// Saving replaces the source collection with the Fix64[] built here, so the next
				// call returns it through the first type check.
				if (save) {
					Set(key,arr);
				}
				return arr;
			}

		    return null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
		public Fix3 QueryFix3(string key) {
		    var r = Query(key);
		    return QueryFix3Inner(key, r);
        }

        private Fix3 QueryFix3Inner(string key,object r) {
		    if (r == null) {
				return Fix3.zero;
		    }
		    if (r is Fix3 rFix3) {
			    return rFix3;
		    }
		    // Looks the key up a second time through the array reader, without saving. Missing
		    // components keep Fix3.zero's values: [1,2] gives x=1, y=2 and z from zero, and
		    // elements past the third are ignored.
		    var arr = QueryFix64Array(key);
		    if (arr != null) {
			    Fix3 ret = Fix3.zero;
			    if (arr.Length > 0) {
				    ret.x = arr[0];
			    }
			    if (arr.Length > 1) {
				    ret.y = arr[1];
			    }
			    if (arr.Length > 2) {
				    ret.z = arr[2];
			    }
			    return ret;
		    }
		    return Fix3.zero;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string QueryString(string key,string defaultValue = null) {
			// ConvertString is bound to the private static ToString(object), not to the instance
			// override, so a stored string comes back unchanged and other values go through
			// Convert.ToString.
			return QueryInner(key,ConvertString,defaultValue);
        }

        /// <summary>
        /// Returns a string without conversion when the value already is one; otherwise it uses
        /// Convert.ToString, so a stored 5 reads as "5".
        /// </summary>
        private static string ToString(object value) {
	        var r = value as string;
	        if (r != null) {
				return r;
			}
	        return Convert.ToString(value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DData QueryData(string key) {
	        return QueryInner<DData>(key,null,null);
        }

        /// <summary>
        /// A missing key or a stored null returns null, and a stored T[] is returned itself, so
        /// changes to it change the stored data. Any IEnumerable&lt;T&gt; is copied with ToArray;
        /// every other collection is converted element by element.
        /// </summary>
        private T[] QueryArrayInner<T>(string key,Func<object,T> convert = null,bool save = false) {
	        if (m_Data.TryGetValue(key, out var val))
	        {
		        if (val == null) {
			          return null; 
		        }
		        if (val is T[] array) {
			        return array;
		        }

		        T[] arr;
		        if (val is IEnumerable<T> enumerable) {
			        arr = enumerable.ToArray();
		        } else {
			        // A value that is not a collection throws InvalidCastException here. With a
			        // null convert, each element is cast to T, so boxed numbers must match T
			        // exactly.
			        var e = (ICollection)val;
			        arr = new T[e.Count];
			        int i = 0;
			        foreach (var v in e) {
				        arr[i++] = convert != null ? convert(v) : (T) v;
			        }
		        }

		        // With save true, the converted array replaces the original value, so a
		        // List<object> is stored as T[] from then on and later reads return it directly.
		        if (save) {
			        Set(key,arr);
		        }
		        return arr;
	        }

	        return null;
        }
        
        /// <summary>
        /// Mirrors QueryArrayInner but builds a List&lt;T&gt;, returning a stored List&lt;T&gt;
        /// itself. A stored T[] counts as IEnumerable&lt;T&gt; and is copied into a new list.
        /// </summary>
        private List<T> QueryListInner<T>(string key,Func<object,T> convert = null,bool save = false) {
	        if (m_Data.TryGetValue(key, out var val))
	        {
		        if (val == null) {
			          return null; 
		        }
		        if (val is List<T> array) {
			        return array;
		        }

		        List<T> arr;
		        if (val is IEnumerable<T> enumerable) {
			        arr = enumerable.ToList();
		        } else {
			        var e = (ICollection)val;
			        arr = new List<T>(e.Count);
			        foreach (var v in e) {
				        arr.Add(convert != null ? convert(v) : (T) v);
			        }
		        }
            
		        if (save) {
			        Set(key,arr);
		        }
		        return arr;
	        }
	        
	        return null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T[] QueryArray<T>(string key,bool save = false) {
	        return QueryArrayInner<T>(key,null,save);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<T> QueryList<T>(string key,bool save = false) {
	        return QueryListInner<T>(key,null,save);
        }

        /// <summary>
        /// The list with its items as stored; read them with the List&lt;object&gt; Query helpers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<object> QueryList(string key,bool save = false) {
	        // Any collection of reference types counts as IEnumerable<object> and is copied as it
	        // is, while an int[] falls through to the ICollection path and is boxed element by
	        // element.
	        return QueryListInner<object>(key,null,save);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int[] QueryIntArray(string key,bool save = false) {
	        // For a stored List<object> of 1L and 2L, the list is not an IEnumerable<int>, so each
	        // element goes through Convert.ToInt32 and the result is [1,2].
	        return QueryArrayInner(key,ConvertInt32,save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint[] QueryUIntArray(string key,bool save = false) {
	        return QueryArrayInner(key,ConvertUInt32,save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long[] QueryLongArray(string key,bool save = false) {
	        return QueryArrayInner(key,ConvertInt64,save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ulong[] QueryULongArray(string key,bool save = false) {
	        return QueryArrayInner(key,ConvertUInt64,save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float[] QueryFloatArray(string key,bool save = false) {
	        return QueryArrayInner(key,ConvertSingle,save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double[] QueryDoubleArray(string key,bool save = false) {
	        return QueryArrayInner(key,ConvertDouble,save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Float[] QueryFixedFloatArray(string key,bool save = false) {
	        // No converter is given, so every element must already be a boxed Float; other numbers
	        // throw InvalidCastException.
	        return QueryArrayInner<Float>(key,null,save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Fix64[] QueryFix64Array(string key,bool save = false) {
	        // Uses the dedicated Fix64 reader, which also accepts float[] and int[] and converts
	        // loose elements through ToFix64.
	        return QueryFix64ArrayInner(key, save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public char[] QueryCharArray(string key,bool save = false) {
	        return QueryArrayInner(key,ConvertChar,save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool[] QueryBooleanArray(string key,bool save = false) {
	        return QueryArrayInner(key,ConvertBoolean,save);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public byte[] QueryByteArray(string key, bool save = false)
        {
	        return QueryArrayInner(key,ConvertByte,save);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string[] QueryStringArray(string key,bool save = false) {
	        // Elements are cast rather than converted, so a collection holding numbers throws
	        // InvalidCastException.
	        return QueryArrayInner<string>(key,null,save);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DData[] QueryDataArray(string key,bool save = false) {
	        return QueryArrayInner<DData>(key,null,save);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<int> QueryIntList(string key,bool save = false) {
	        return QueryListInner(key,ConvertInt32,save);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<long> QueryLongList(string key,bool save = false) {
	        return QueryListInner(key,ConvertInt64,save);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<float> QueryFloatList(string key,bool save = false) {
	        return QueryListInner(key,ConvertSingle,save);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<double> QueryDoubleList(string key,bool save = false) {
	        return QueryListInner(key,ConvertDouble,save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<Float> QueryFixedFloatList(string key,bool save = false) {
	        return QueryListInner<Float>(key,null,save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<Fix64> QueryFix64List(string key,bool save = false) {
	        // ConvertFix64 is applied only on the ICollection path; a stored IEnumerable<Fix64> is
	        // copied without conversion.
	        return QueryListInner<Fix64>(key,ConvertFix64,save);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<char> QueryCharList(string key,bool save = false) {
	        return QueryListInner(key,ConvertChar,save);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<bool> QueryBooleanList(string key,bool save = false) {
	        return QueryListInner(key,ConvertBoolean,save);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<byte> QueryByteList(string key, bool save = false)
        {
	        return QueryListInner(key,ConvertByte,save);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<string> QueryStringList(string key,bool save = false) {
	        return QueryListInner<string>(key,null,save);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<DData> QueryDataList(string key,bool save = false) {
	        return QueryListInner<DData>(key,null,save);
        }
        
        /// <summary>
        /// A missing key or a stored null returns default(T). A stored T or a boxed int is returned
        /// by cast, and a string is parsed by enum name; only a parsed result is ever saved back.
        /// </summary>
        public T QueryEnum<T>(string key,bool save = false)
        {
	        TryGetValue(key, out var val);
	        if (val == null) {
		        return default;
	        }

	        if (val is T target) {
		        return target;
	        }

	        if (val is int) {
		        return (T)val;
	        }

	        // Any other stored type throws InvalidCastException at the string cast, and an unknown
	        // name throws from Enum.Parse. Matching is case-sensitive: "Red" parses but "red" does
	        // not.
	        var ret = (T) Enum.Parse(typeof(T), (string) val);
	        if (save) {
		        Set(key,ret);
	        }
	        return ret;
        }
        #endregion

		#region 移除值

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
	        m_Data.Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(KeyValuePair<string,object> item)
        {
            // Compares only the key, so a pair whose value differs from the stored value is still
            // reported as contained.
            return ContainsKey(item.Key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool ContainsKey(string key)
        {
            return m_Data.ContainsKey(key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(KeyValuePair<string,object> item)
        {
            return Remove(item.Key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(string key)
        {
            // Returns false when the key is absent, rather than throwing.
            return m_Data.Remove(key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetValue(string key,out object value)
        {
            return m_Data.TryGetValue(key, out value);
        }
		#endregion

        #region 类型转换
        public override string ToString()
        {
            // Produces the JSON text from SaveJson, so any string interpolation or logging of a
            // DData serializes all of its entries.
            return SaveJson(this);
        }

        /// <summary>
        /// The entries are cleared before the base Dispose runs, so the instance keeps its
        /// allocated dictionary but holds no entries when reused.
        /// </summary>
        public override void Dispose()
        {
            Clear();
            base.Dispose();
        }

        /// <summary>
        /// Hands out the live backing dictionary, not a copy; a null DData throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator Dictionary<string,object>(DData db)
        {
            return db.m_Data;
        }

        /// <summary>
        /// Unlike the implicit conversion above, this copies the entries into a new DData with the
        /// default comparer.
        /// </summary>
        public static explicit operator DData(Dictionary<string,object> data)
        {
            return new DData(data);
        }
#endregion
		//-------------------------------------------------------------------
		#region Static

        private static readonly Func<object,short> ConvertInt16 = Convert.ToInt16;
		/// <summary>
		/// Each converter is held in a static field, so every query reuses one delegate instance
		/// instead of creating one from the method group on each call.
		/// </summary>
		private static readonly Func<object,ushort> ConvertUInt16 = Convert.ToUInt16;
		private static readonly Func<object,int> ConvertInt32 = Convert.ToInt32;
        private static readonly Func<object,uint> ConvertUInt32 = Convert.ToUInt32;
        private static readonly Func<object,long> ConvertInt64 = Convert.ToInt64;
        private static readonly Func<object,ulong> ConvertUInt64 = Convert.ToUInt64;
        private static readonly Func<object,float> ConvertSingle = Convert.ToSingle;
        private static readonly Func<object,double> ConvertDouble = Convert.ToDouble;
        private static readonly Func<object,bool> ConvertBoolean = Convert.ToBoolean;
        private static readonly Func<object,byte> ConvertByte = Convert.ToByte;
        private static readonly Func<object,sbyte> ConvertSByte = Convert.ToSByte;
        private static readonly Func<object,char> ConvertChar = Convert.ToChar;
        private static readonly Func<object,decimal> ConvertDecimal = Convert.ToDecimal;
        /// <summary>
        /// Wraps the private ToFix64 so the list reader can use the same conversion rules as
        /// QueryFix64.
        /// </summary>
        private static readonly Func<object,Fix64> ConvertFix64 = (r) => DData.ToFix64((object)r);
        private static readonly Func<object,string> ConvertString = DData.ToString;

        private static string LoadConvert (char[] inChars, int off, int len, char[] convtBuf) {
            // A larger buffer replaces convtBuf only inside this call; the caller's array keeps
            // its size and is reused on the next call.
            if (convtBuf.Length < len) {
                int newLen = len * 2;
                // Doubling a length above half of Int32.MaxValue overflows to a negative number,
                // so the size is clamped to Int32.MaxValue.
                if (newLen < 0) {
                    newLen = Int32.MaxValue;
                }
                convtBuf = new char[newLen];
            }
            char aChar;
            char[] outChars = convtBuf;
            int outLen = 0;
            int end = off + len;

            while (off < end) {
                aChar = inChars[off++];
                // A backslash that is the last character in the range is copied as it is, because
                // there is nothing left to escape.
                if (aChar == '\\' && off < end) {
                    aChar = inChars[off++];
                    if(aChar == 'u' && end - off >= 4) {
                        // Read the xxxx
                        int val = 0;
                        for (int i = 0; i < 4; i++) {
                            aChar = inChars[off++];
                            if ((aChar >= '0') && (aChar <= '9'))
                                val = (val << 4) + aChar - '0';
                            else if ((aChar >= 'A') && (aChar <= 'F'))
                                val = (val << 4) + aChar - 'A' + 10;
                            else if ((aChar >= 'a') && (aChar <= 'f'))
                                val = (val << 4) + aChar - 'a' + 10;
                            else
                                throw new Exception ("Fail parse \\uxxxx encoding.");
                        }
                        outChars[outLen++] = (char) val;
                    } else {
                        // Only these four letters are mapped; b, v and the rest fall through and
                        // are written as the plain letter.
                        if (aChar == 't') aChar = '\t';
                        else if (aChar == 'r') aChar = '\r';
                        else if (aChar == 'n') aChar = '\n';
                        else if (aChar == 'f') aChar = '\f';
                        outChars[outLen++] = aChar;
                    }
                } else {
                    outChars[outLen++] = aChar;
                }
            }
            return new String (outChars, 0, outLen);        
        }

        //载入属性文件
        public static DData RestoreProperties(string text) {
            // Parses properties-style text into a new DData. Each physical line is one entry:
            // there are no continuation lines, and a duplicate key keeps its last value.
            var db = new DData();
            using (TextReader reader = new StringReader(text)) {
                char[] convtBuf = new char[1024];
                int    limit;
                int    keyLen, valueStart, valueLen;
                char   c;
                bool   hasSep, precedingBackslash;

                string line;
                while ((line = reader.ReadLine()) != null) {
                    // Trimming first means indentation and trailing spaces never reach the key or
                    // the value, and only '#' marks a comment line.
                    line = line.Trim();
                    //以＃开头
                    if (line.Length == 0 || ('#' == line[0])) {
                        continue;
                    }
                    limit = line.Length;
                    c = (char)0;
                    keyLen = 0;
                    valueStart = limit;
                    hasSep = false;

                    precedingBackslash = false;
                    // Scans the key up to the first unescaped '=', ':' or whitespace. For "name =
                    // 5" the scan stops at the space, leaving key "name" and the value scan
                    // starting just after it.
                    for (; keyLen < limit; keyLen++) {
                        c = line[keyLen];

                        // need check if escaped.
                        if ((c == '=' || c == ':') && !precedingBackslash) {
                            valueStart = keyLen + 1;
                            hasSep = true;
                            break;
                        }
                        else if (c == ' ' || c == '\t' || c =='\f') {
                            if (!precedingBackslash) {
                                valueStart = keyLen + 1;
                                break;
                            }
                        }
                        // Toggling means two backslashes cancel: in a\\=b the '=' is a separator,
                        // giving key a\ and value b, whereas in a\:b=c the ':' is escaped, giving
                        // key a:b and value c.
                        if (c == '\\') {
                            precedingBackslash = !precedingBackslash;
                            continue;
                        }
                        precedingBackslash = false;
                    }

                   
                    // Skips whitespace plus at most one '=' or ':', and only when none was seen
                    // yet. So in "name = 5" the '=' and spaces are skipped and the value starts at
                    // 5; a bare "flag" line gets empty value text.
                    for(;valueStart < limit;valueStart++) {
                        c = line[valueStart];
                        if (c != ' ' && c != '\t' && c != '\f') {
                            if (!hasSep && (c == '=' || c == ':')) {
                                hasSep = true;
                            } else {
                                break;
                            }
                        }
                    }
                    // Both key and value are unescaped through the shared buffer, and each call
                    // takes a fresh char array of the line.
                    string key   = LoadConvert (line.ToCharArray (), 0, keyLen, convtBuf);
                    string value = LoadConvert (line.ToCharArray (), valueStart, limit - valueStart, convtBuf);
                    
                    // Each value text is parsed by the JSON text deserializer rather than stored
                    // as a raw string, so the stored type follows from that text.
                    db.Add(key,Serializer.JsonText.Deserialize(value));
                }
            }
            return db;
        }

        //新的序列化方式
        public static DData RestoreJson(string json,int capacity = 0) {
            // A new DData comes from the JSON text deserializer, which is passed the capacity
            // hint; ImportJson takes its dictionary from this result.
            return Serializer.JsonText.Deserialize<DData>(json,capacity);
        }

        public static string SaveJson(DData dbase) {
            // Used by the ToString override, so both give the same text.
            return Serializer.JsonText.SerializeWithSuffix(dbase);
        }
        #endregion

        #region http query path
        /// <summary>
        /// Joins the entries as key=value pairs separated by '&amp;', in the backing dictionary's
        /// enumeration order. Values are appended by their ToString form, and a null value leaves
        /// nothing after '='.
        /// </summary>
        public string ToHttpParam() {
            var builder = new StringBuilder();
            foreach (var kv in m_Data) {
                if (builder.Length > 0) {
                    builder.Append('&');
                }
                builder.Append(kv.Key);
                builder.Append('=');
                builder.Append(kv.Value);
            }

            return builder.ToString();
        }

        public string BuilHttpUrl(string url) {
            // The '?' is always added, so an empty DData yields the URL followed by a lone '?'.
            return url + "?" + ToHttpParam();
        }

        /// <summary>
        /// Null or empty input returns an empty DData. Every value is stored as a string, so
        /// reading one as a number goes through the typed Query helpers.
        /// </summary>
        public static DData RestoreHttpParam(string paramStr) {
            var data = new DData();
            if (String.IsNullOrEmpty(paramStr)) {
                return data;
            }

            var strArray = paramStr.Split(s_HttpSpilt,StringSplitOptions.RemoveEmptyEntries);
            if (strArray == null || strArray.Length == 0) {
                return data;
            }
            for (int i = 0,iLen = strArray.Length; i < iLen; i++) {
                // Splitting at most in two keeps later '=' characters in the value: "a=b=c" stores
                // a as "b=c". Pieces with no '=' are dropped, and a repeated key keeps its last
                // value.
                var kv = strArray[i].Split(s_HttpSpilt2,2);
                if (2 == kv.Length) {
                    data.Set(kv[0],kv[1]);
                }
            }
            return data;
        }
        #endregion
    }
}
