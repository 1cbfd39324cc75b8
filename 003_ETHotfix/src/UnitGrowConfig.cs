/*
 * Holds one row of the unit growth table: seven fixed-point stats (Hp, Atn, Int, Def, Res,
 * HitValue, DodgeValue), the GrowChild and Num strings, the MaxGrowChild and MaxNum ints, a Model
 * int array and a float Scale. As in the other config rows, each getter calls Initialize first.
 * The first property read therefore loads every column through the base Query* readers, and later
 * reads return the stored fields. GetValue lets callers pick one of the seven stats by its name
 * string.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// The stats are held as Fix64 values read with QueryFix64, while Scale stays a float.
    /// </summary>
    public class UnitGrowConfig : IConfig
    {
        /// <summary>
        /// 初始值
        /// </summary>
        protected Fix64 m_Hp;
        /// <summary>
        /// 成长
        /// </summary>
        protected Fix64 m_Atn;
        /// <summary>
        /// 初始值
        /// </summary>
        protected Fix64 m_Int;
        /// <summary>
        /// 成长
        /// </summary>
        protected Fix64 m_Def;
        /// <summary>
        /// 初始值
        /// </summary>
        protected Fix64 m_Res;
        /// <summary>
        /// 成长
        /// </summary>
        protected Fix64 m_HitValue;
        /// <summary>
        /// 初始值
        /// </summary>
        protected Fix64 m_DodgeValue;
        /// <summary>
        /// 生两个孩子的等级
        /// </summary>
        protected string m_GrowChild;
        /// <summary>
        /// 最大生孩子次数
        /// </summary>
        protected int m_MaxGrowChild;
        /// <summary>
        /// 最大生孩子数量对应次数
        /// </summary>
        protected string m_Num;
        /// <summary>
        /// 最大生孩子次数
        /// </summary>
        protected int m_MaxNum;
        /// <summary>
        /// 模型大小
        /// </summary>
        protected int[] m_Model;
        /// <summary>
        /// 缩放大小
        /// </summary>
        protected float m_Scale;

        /// <summary>
        /// Maps a stat name to the matching property. The case labels use nameof, so they follow
        /// any rename of the properties. The name must match exactly, including case:
        /// GetValue("Hp") returns Hp, while "hp" or an unlisted name such as "Scale" falls to the
        /// default and returns Fix64.zero.
        /// </summary>
        public Fix64 GetValue(string type)
        {
            // Zero is the result for any name not listed below.
            Fix64 v = Fix64.zero;
            switch (type)
            {
                case nameof(Hp):
                    // Reading the property rather than the field makes sure the row is loaded
                    // before the value is returned.
                    v = Hp;
                    break;
                case nameof(Atn):
                    v = Atn;
                    break;
                case nameof(Int):
                    v = Int;
                    break;
                case nameof(Def):
                    v = Def;
                    break;
                case nameof(Res):
                    v = Res;
                    break;
                case nameof(HitValue):
                    v = HitValue;
                    break;
                case nameof(DodgeValue):
                    v = DodgeValue;
                    break;
                default:
                    break;
            }
            return v;
        }

        /// <summary>
        /// 初始值
        /// </summary>
        public Fix64 Hp
        {
            get
            {
                Initialize();
                return m_Hp;
            }
            protected set
            {
                m_Hp = value;
            }
        }
        /// <summary>
        /// 成长
        /// </summary>
        public Fix64 Atn
        {
            get
            {
                Initialize();
                return m_Atn;
            }
            protected set
            {
                m_Atn = value;
            }
        }
        /// <summary>
        /// 初始值
        /// </summary>
        public Fix64 Int
        {
            get
            {
                Initialize();
                return m_Int;
            }
            protected set
            {
                m_Int = value;
            }
        }
        /// <summary>
        /// 成长
        /// </summary>
        public Fix64 Def
        {
            get
            {
                Initialize();
                return m_Def;
            }
            protected set
            {
                m_Def = value;
            }
        }
        /// <summary>
        /// 初始值
        /// </summary>
        public Fix64 Res
        {
            get
            {
                Initialize();
                return m_Res;
            }
            protected set
            {
                m_Res = value;
            }
        }
        /// <summary>
        /// 成长
        /// </summary>
        public Fix64 HitValue
        {
            get
            {
                Initialize();
                return m_HitValue;
            }
            protected set
            {
                m_HitValue = value;
            }
        }
        /// <summary>
        /// 初始值
        /// </summary>
        public Fix64 DodgeValue
        {
            get
            {
                Initialize();
                return m_DodgeValue;
            }
            protected set
            {
                m_DodgeValue = value;
            }
        }
        /// <summary>
        /// 生两个孩子的等级
        /// </summary>
        public string GrowChild
        {
            get
            {
                Initialize();
                return m_GrowChild;
            }
            protected set
            {
                m_GrowChild = value;
            }
        }
        /// <summary>
        /// 最大生孩子次数
        /// </summary>
        public int MaxGrowChild
        {
            get
            {
                Initialize();
                return m_MaxGrowChild;
            }
            protected set
            {
                m_MaxGrowChild = value;
            }
        }
        /// <summary>
        /// 最大生孩子数量对应次数
        /// </summary>
        public string Num
        {
            get
            {
                Initialize();
                return m_Num;
            }
            protected set
            {
                m_Num = value;
            }
        }
        /// <summary>
        /// 最大生孩子次数
        /// </summary>
        public int MaxNum
        {
            get
            {
                Initialize();
                return m_MaxNum;
            }
            protected set
            {
                m_MaxNum = value;
            }
        }
        /// <summary>
        /// 模型大小
        /// </summary>
        public int[] Model
        {
            // Returns the stored array itself, so a caller that writes into it changes what every
            // later reader sees.
            get
            {
                Initialize();
                return m_Model;
            }
            protected set
            {
                m_Model = value;
            }
        }
        /// <summary>
        /// 缩放大小
        /// </summary>
        public float Scale
        {
            get
            {
                Initialize();
                return m_Scale;
            }
            protected set
            {
                m_Scale = value;
            }
        }
        /// <summary>
        /// Sets the base m_HasBonus flag to false for growth rows. Columns load later, on the first
        /// property access.
        /// </summary>
        public UnitGrowConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Reads each column by name into its property, then returns the result of base.Initialize.
        /// After the first load, the m_Initialized check returns false at once.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
                return false;

            Hp = QueryFix64("Hp");
            Atn = QueryFix64("Atn");
            Int = QueryFix64("Int");
            Def = QueryFix64("Def");
            Res = QueryFix64("Res");
            HitValue = QueryFix64("HitValue");
            DodgeValue = QueryFix64("DodgeValue");
            // GrowChild and Num are kept as raw strings; any splitting into numbers is left to the
            // code that reads them.
            GrowChild = QueryString("GrowChild");
            MaxGrowChild = QueryInt("MaxGrowChild");
            Num = QueryString("Num");
            MaxNum = QueryInt("MaxNum");
            // Model uses QueryIntArrayS, the array reader, rather than one of the scalar readers
            // used for the other columns.
            Model = QueryIntArrayS("Model");
            Scale = QueryFloat("Scale");
            return base.Initialize();
        }
    }
}
