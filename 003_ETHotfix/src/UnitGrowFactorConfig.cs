/*
 * Holds one row of the level-growth table, identified by Level and LevelStep. It carries per-row
 * stat increments as Fix64 values and per-row Gold, UnitExp, HeroDust and Essence amounts.
 * Alongside the loaded columns are public Total fields that no query fills;
 * UnitGrowFactorConfigCategory writes them while loading, using one row as a running accumulator
 * and copying its totals into the others. Init zeroes the totals, Copy takes them from another
 * row, and GetValue returns a total by stat name.
 */
using ETModel;


namespace ETHotfix
{
    public class UnitGrowFactorConfig : IConfig
    {
        /// <summary>
        /// The Total fields are plain public fields with no Initialize call, so they keep whatever
        /// Init, Copy or the category last wrote. Essence has no matching total.
        /// </summary>
        public Fix64 TotalHp;
        public Fix64 TotalAtn;
        public Fix64 TotalInt;
        public Fix64 TotalDef;
        public Fix64 TotalRes;
        public Fix64 TotalHitValue;
        public Fix64 TotalDodgeValue;
        /// <summary>
        /// The gold, exp and dust totals are long while the per-row amounts are int, so sums over
        /// many rows are held at the wider size.
        /// </summary>
        public long TotalGold;
        public long TotalUnitExp;
        public long TotalHeroDust;

        /// <summary>
        /// 等级
        /// </summary>
        protected int m_Level;
        /// <summary>
        /// 等级阶段
        /// </summary>
        protected int m_LevelStep;
        /// <summary>
        /// 生命值
        /// </summary>
        protected Fix64 m_Hp;
        /// <summary>
        /// 攻击
        /// </summary>
        protected Fix64 m_Atn;
        /// <summary>
        /// 智力
        /// </summary>
        protected Fix64 m_Int;
        /// <summary>
        /// 防御
        /// </summary>
        protected Fix64 m_Def;
        /// <summary>
        /// 抵抗
        /// </summary>
        protected Fix64 m_Res;
        /// <summary>
        /// 命中
        /// </summary>
        protected Fix64 m_HitValue;
        /// <summary>
        /// 闪避
        /// </summary>
        protected Fix64 m_DodgeValue;
        /// <summary>
        /// 金币掉落成长
        /// </summary>
        protected int m_Gold;
        /// <summary>
        /// 经验掉落成长
        /// </summary>
        protected int m_UnitExp;
        /// <summary>
        /// 英雄尘(碎片)掉落
        /// </summary>
        protected int m_HeroDust;
        /// <summary>
        /// 精粹掉落
        /// </summary>
        protected int m_Essence;

        /// <summary>
        /// Resets all ten totals to zero. The category calls this on its accumulator row before
        /// summing, so the sums start from zero.
        /// </summary>
        public void Init() {
            TotalHp = Fix64.zero;
            TotalAtn = Fix64.zero;
            TotalInt = Fix64.zero;
            TotalDef = Fix64.zero;
            TotalRes = Fix64.zero;
            TotalHitValue = Fix64.zero;
            TotalDodgeValue = Fix64.zero;
            TotalGold = 0;
            TotalUnitExp = 0;
            TotalHeroDust = 0;
        }

        /// <summary>
        /// Copies only the ten Total fields. This row's loaded columns and its Initialize state are
        /// left as they were.
        /// </summary>
        public void Copy(UnitGrowFactorConfig other) {
            TotalHp = other.TotalHp;
            TotalAtn = other.TotalAtn;
            TotalInt = other.TotalInt;
            TotalDef = other.TotalDef;
            TotalRes = other.TotalRes;
            TotalHitValue = other.TotalHitValue;
            TotalDodgeValue = other.TotalDodgeValue;
            TotalGold = other.TotalGold;
            TotalUnitExp = other.TotalUnitExp;
            TotalHeroDust = other.TotalHeroDust;
        }

        /// <summary>
        /// Returns the accumulated total for a stat name, not the row's own increment:
        /// GetValue("Atn") gives TotalAtn. Unlike UnitGrowConfig.GetValue, an unknown name returns
        /// Fix64.one instead of zero.
        /// </summary>
        public Fix64 GetValue(string type) {
            // One is the fallback for any unmatched name, including a wrong case such as "hp".
            Fix64 v = Fix64.one;
            switch (type) {
                case nameof(Hp):
                    v = TotalHp;
                    break;
                case nameof(Atn):
                    v = TotalAtn;
                    break;
                case nameof(Int):
                    v = TotalInt;
                    break;
                case nameof(Def):
                    v = TotalDef;
                    break;
                case nameof(Res):
                    v = TotalRes;
                    break;
                case nameof(HitValue):
                    v = TotalHitValue;
                    break;
                case nameof(DodgeValue):
                    v = TotalDodgeValue;
                    break;
                default:
                    break;
            }
            return v;
        }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level
        {
            // Level and LevelStep together form the key of the category's nested group lookup.
            get
            {
                Initialize();
                return m_Level;
            }
            protected set
            {
                m_Level = value;
            }
        }
        /// <summary>
        /// 等级阶段
        /// </summary>
        public int LevelStep
        {
            get
            {
                Initialize();
                return m_LevelStep;
            }
            protected set
            {
                m_LevelStep = value;
            }
        }
        /// <summary>
        /// 生命值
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
        /// 攻击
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
        /// 智力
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
        /// 防御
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
        /// 抵抗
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
        /// 命中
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
        /// 闪避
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
        /// 金币掉落成长
        /// </summary>
        public int Gold
        {
            get
            {
                Initialize();
                return m_Gold;
            }
            protected set
            {
                m_Gold = value;
            }
        }
        /// <summary>
        /// 经验掉落成长
        /// </summary>
        public int UnitExp
        {
            get
            {
                Initialize();
                return m_UnitExp;
            }
            protected set
            {
                m_UnitExp = value;
            }
        }
        /// <summary>
        /// 英雄尘(碎片)掉落
        /// </summary>
        public int HeroDust
        {
            get
            {
                Initialize();
                return m_HeroDust;
            }
            protected set
            {
                m_HeroDust = value;
            }
        }
        /// <summary>
        /// 精粹掉落
        /// </summary>
        public int Essence
        {
            get
            {
                Initialize();
                return m_Essence;
            }
            protected set
            {
                m_Essence = value;
            }
        }
        /// <summary>
        /// Clears the base m_HasBonus flag. The Total fields are left for Init or the category to
        /// set.
        /// </summary>
        public UnitGrowFactorConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Reads only the table columns and never touches the Total fields, so a later call cannot
        /// reset totals the category has computed.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
                return false;

            Level = QueryInt("Level");
            LevelStep = QueryInt("LevelStep");
            Hp = QueryFix64("Hp");
            Atn = QueryFix64("Atn");
            Int = QueryFix64("Int");
            Def = QueryFix64("Def");
            Res = QueryFix64("Res");
            HitValue = QueryFix64("HitValue");
            DodgeValue = QueryFix64("DodgeValue");
            Gold = QueryInt("Gold");
            UnitExp = QueryInt("UnitExp");
            HeroDust = QueryInt("HeroDust");
            // Essence is loaded but, unlike Gold, UnitExp and HeroDust, is not summed into any
            // total.
            Essence = QueryInt("Essence");
            return base.Initialize();
        }
    }
}
