/*
 * Base class for one config row: it keeps the row's DData, reads its Id and wraps the DData
 * queries by type. The category loader calls SetACategory and then Build, which runs Initialize at
 * once unless the static s_Lazy is set. Import instead marks the row as a clone whose values
 * SetInner may change. Initialize runs OnInitialized, whose default builds the bonus list from the
 * Bonus columns when m_HasBonus is true. The S-suffixed queries replace a null result with shared
 * empty values.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class IConfig
    {
        protected bool m_Initialized;
        protected bool m_IsClone = false;
        /// <summary>
        /// The row data. Build and Import store the given DData reference, and SetInner writes into
        /// it.
        /// </summary>
        protected DData DB;
        protected bool m_HasBonus;
        protected List<BonusInfo> m_BonusList;

        public static char[] lines = new char[] { '\n' };
        public static char[] lines2 = new char[] { '\n' };

        protected ACategory m_Category;
        public void SetACategory(ACategory aCategory)
        {
            m_Category = aCategory;
        }

        /// <summary>
        /// Returns null when no category was set or it is not a T.
        /// </summary>
        public T GetCategory<T>() where T : ACategory
        {
            return this.m_Category as T;
        }
        
        public void Build(DData data)
        {
            this.DB = data;
            // Id comes from the Id column. ACategory reads the same column before Build and stores
            // the row under config.Id, so the two must agree.
            Id = QueryInt("Id");
            // With s_Lazy true, Initialize is left to later callers, such as GetBonusInfos, which
            // calls it itself.
            if (!s_Lazy)
            {
                Initialize();
            }
        }
        /// <summary>
        /// Clone path: the row is marked as a clone, so SetInner changes values without logging an
        /// error, and it is initialized at once, whatever s_Lazy is.
        /// </summary>
        public void Import(DData data)
        {
            this.DB = data;
            m_IsClone = true;
            Id = QueryInt("Id");
            Initialize();
        }
        /// <summary>
        /// Does not check m_Initialized, so every call reruns OnInitialized, which rebuilds
        /// m_BonusList.
        /// </summary>
        public virtual bool Initialize()
        {
            m_Initialized = true;
            OnInitialized();
            return true;
        }
        protected virtual void OnInitialized()
        {
            BuildBonus();
        }

        public int Id { get; protected set; }
        protected void SetInner(string key, object value)
        {
            // A row that is not a clone only gets an error logged; the value is still written into
            // DB.
            if(!m_IsClone)
            {
                Log.Error($"Can't change default config value of {DB} with new value pair {key}:{value}");
            }
            DB.Set(key, value);
        }

        public override string ToString()
        {
            return $"{this.GetType().Name}：{this.DB}";
        }
        public DData GetReadOnlyData()
        {
            return this.DB;
        }
        #region Query Functions
        /// <summary>
        /// Shared by every row type. False means Build initializes each row as it loads.
        /// </summary>
        protected static bool s_Lazy = false;
        /// <summary>
        /// These fallbacks are single instances shared by every row, so they, s_DData above all,
        /// must not be modified.
        /// </summary>
        protected static readonly int[] s_IntArray = new int[0];

        protected static readonly long[] s_LongArray = new long[0];

        protected static readonly float[] s_FloatArray = new float[0];

        protected static readonly Fix64[] s_Fix64Array = new Fix64[0];

        protected static readonly double[] s_DoubleArray = new double[0];

        protected static readonly string[] s_StringArray = new string[0];

        protected static readonly DData s_DData = new DData(0);

        protected static readonly DData[] s_DDataArray = new DData[0];

        public short QueryShort(string key)
        {
            return DB.QueryShort(key);
        }
        public ushort QueryUshort(string key)
        {
            return DB.QueryUShort(key);
        }
        public int QueryInt(string key)
        {
            return DB.QueryInt(key);
        }
        public uint QueryUint(string key)
        {
            return DB.QueryUInt(key);
        }
        public long QueryLong(string key)
        {
            return DB.QueryLong(key);
        }
        public float QueryFloat(string key)
        {
            return DB.QueryFloat(key);
        }
        public Float QueryFixedFloat(string key)
        {
            return DB.QueryFixedFloat(key);
        }

        public Fix64 QueryFix64(string key)
        {
            return DB.QueryFix64(key);
        }

        public Fix3 QueryFix3(string key)
        {
            return DB.QueryFix3(key);
        }

        public decimal QueryDecimal(string key)
        {
            return DB.QueryDecimal(key);
        }
   
        public double QueryDouble(string key)
        {
            return DB.QueryDouble(key);
        }

        public char QueryChar(string key)
        {
            return DB.QueryChar(key);
        }

        public bool QueryBoolean(string key)
        {
            return DB.QueryBoolean(key);
        }

        public string QueryString(string key)
        {
            return DB.QueryString(key);
        }

        public DData QueryData(string key)
        {
            return DB.QueryData(key);
        }

        public T[] QueryArray<T>(string key)
        {
            return DB.QueryArray<T>(key);
        }
        public List<T> QueryList<T>(string key)
        {
            return DB.QueryList<T>(key);
        }

        public int[] QueryIntArray(string key)
        {
            return DB.QueryIntArray(key);
        }

        public long[] QueryLongArray(string key)
        {
            return DB.QueryLongArray(key);
        }

        public float[] QueryFloatArray(string key)
        {
            return DB.QueryFloatArray(key);
        }

        public Float[] QueryFixedFloatArray(string key)
        {
            return DB.QueryFixedFloatArray(key);
        }

        public double[] QueryDoubleArray(string key)
        {
            return DB.QueryDoubleArray(key);
        }

        public char[] QueryCharArray(string key)
        {
            return DB.QueryCharArray(key);
        }

        public bool[] QueryBooleanArray(string key)
        {
            return DB.QueryBooleanArray(key);
        }

        public string[] QueryStringArray(string key)
        {
            return DB.QueryStringArray(key);
        }

        public Fix64[] QueryFix64Array(string key)
        {
            return DB.QueryFix64Array(key);
        }

        public DData[] QueryDataArray(string key)
        {
            return DB.QueryDataArray(key);
        }

        public List<int> QueryIntList(string key)
        {
            return DB.QueryIntList(key);
        }

        public List<long> QueryLongList(string key)
        {
            return DB.QueryLongList(key);
        }

        public List<float> QueryFloatList(string key)
        {
            return DB.QueryFloatList(key);
        }

        public List<double> QueryDoubleList(string key)
        {
            return DB.QueryDoubleList(key);
        }

        public List<char> QueryCharList(string key)
        {
            return DB.QueryCharList(key);
        }

        public List<bool> QueryBooleanList(string key)
        {
            return DB.QueryBooleanList(key);
        }

        public List<string> QueryStringList(string key)
        {
            return DB.QueryStringList(key);
        }

        public List<DData> QueryDataList(string key)
        {
            return DB.QueryDataList(key);
        }

        public T QueryEnum<T>(string key)
        {
            return DB.QueryEnum<T>(key);
        }



        // shared
        protected int[] QueryIntArrayS(string key)
        {
            // The false argument is passed on to DData's query. A null result becomes the shared
            // empty array, so callers can iterate without a null check.
            return DB.QueryIntArray(key, false) ?? s_IntArray;
        }
        protected long[] QueryLongArrayS(string key)
        {
            return DB.QueryLongArray(key, false) ?? s_LongArray;
        }

        protected float[] QueryFloatArrayS(string key)
        {
            return DB.QueryFloatArray(key, false) ?? s_FloatArray;
        }

        protected Fix64[] QueryFix64ArrayS(string key)
        {
            return DB.QueryFix64Array(key, false) ?? s_Fix64Array;
        }

        protected double[] QueryDoubleArrayS(string key)
        {
            return DB.QueryDoubleArray(key, false) ?? s_DoubleArray;
        }

        protected string[] QueryStringArrayS(string key)
        {
            return DB.QueryStringArray(key, false) ?? s_StringArray;
        }

        protected DData QueryDataS(string key)
        {
            // Unlike the array forms, this passes no second argument; a null result becomes the
            // shared s_DData.
            return DB.QueryData(key) ?? s_DData;
        }

        protected DData[] QueryDataArrayS(string key)
        {
            return DB.QueryDataArray(key, false) ?? s_DDataArray;
        }

        #endregion

        #region Bouns
        protected virtual void BuildBonus()
        {
            if(m_HasBonus)
            {
                // Reads the BonusType, BonusNum, BonusId, Seed and BonusProp columns and passes
                // the row type's name along. With m_HasBonus false the list stays null.
                m_BonusList = BonusInfo.BuildMulti(DB, "BonusType", "BonusNum", "BonusId", "Seed", "BonusProp", GetType().Name);
            }
        }
        public virtual List<BonusInfo> GetBonusInfos()
        {
            // Initialize runs on each call, so the list is rebuilt before it is returned. While
            // m_HasBonus is false the result is null.
            this.Initialize();
            return m_BonusList;
        }
        public virtual BonusInfo GetFirstBonus()
        {
            this.Initialize();
            // Throws on an empty list, and on a null list when m_HasBonus is false.
            return m_BonusList[0];
        }
        public virtual BonusInfo GetLastBonus()
        {
            this.Initialize();
            // An empty list gives index -1 here, which throws.
            return m_BonusList[m_BonusList.Count - 1];
        }
        #endregion
    }
}
