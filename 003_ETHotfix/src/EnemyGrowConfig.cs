/*
 * Holds one row of an enemy growth table for a battle type: Fix64 values for the base stats (Hp,
 * attack, magic, defence, resistance, hit and dodge), plus damage, damage reduction and
 * class-specific from/to modifiers. Every property getter runs Initialize. On its first call
 * Initialize reads all eighteen columns through QueryInt and QueryFix64 and writes them through
 * the protected setters. GetValue lets callers fetch a value by a short stat name instead of
 * naming the property, and returns Fix64.one for names it does not know. EnemyGrowConfigCategory
 * supplies these rows per battle type and level.
 */
namespace ETHotfix
{
    using ETModel;
    /// <summary>
    /// PVT成长配置
    /// </summary>
    public class EnemyGrowConfig : IConfig
    {
        #region Field

        /// <summary>
        /// 玩法
        /// </summary>
        protected int m_BattleType;
        /// <summary>
        /// 生命评分
        /// </summary>
        protected Fix64 m_HpGrow;
        /// <summary>
        /// 物攻评分
        /// </summary>
        protected Fix64 m_AtnGrow;
        /// <summary>
        /// 魔攻评分
        /// </summary>
        protected Fix64 m_IntGrow;
        /// <summary>
        /// 物防评分
        /// </summary>
        protected Fix64 m_DefGrow;
        /// <summary>
        /// 魔防评分
        /// </summary>
        protected Fix64 m_ResGrow;
        /// <summary>
        /// 命中
        /// </summary>
        protected Fix64 m_HitValueGrow;
        /// <summary>
        /// 闪避
        /// </summary>
        protected Fix64 m_DodgeValueGrow;
        /// <summary>
        /// 伤害
        /// </summary>
        protected Fix64 m_Damage;
        /// <summary>
        /// 减伤
        /// </summary>
        protected Fix64 m_DamageReduce;
        /// <summary>
        /// 召唤师来源减伤
        /// </summary>
        protected Fix64 m_SummonerFromReduce;
        /// <summary>
        /// 召唤师目标伤害
        /// </summary>
        protected Fix64 m_SummonerToDamage;
        /// <summary>
        /// 法师来源减伤
        /// </summary>
        protected Fix64 m_MageFromReduce;
        /// <summary>
        /// 法师目标伤害
        /// </summary>
        protected Fix64 m_MageToDamage;
        /// <summary>
        /// 弓箭手来源减伤
        /// </summary>
        protected Fix64 m_ArcherFromReduce;
        /// <summary>
        /// 弓箭手目标伤害
        /// </summary>
        protected Fix64 m_ArcherToDamage;
        /// <summary>
        /// 辅助来源减伤
        /// </summary>
        protected Fix64 m_SupplyFromReduce;
        /// <summary>
        /// 辅助目标伤害
        /// </summary>
        protected Fix64 m_SupplyToDamage;
        #endregion

        /// <summary>
        /// Maps a stat name to its stored value. The seven base stats use names without the Grow
        /// suffix ("Hp" reads HpGrow); the rest match the property names. For example,
        /// GetValue("Def") returns DefGrow, while GetValue("Speed") or a lower-case "hp" matches no
        /// case and returns Fix64.one.
        /// </summary>
        public Fix64 GetValue(string type)
        {
            // Starting at Fix64.one means any name not listed below returns one rather than zero.
            Fix64 value = Fix64.one;
            // Matching is exact and case-sensitive, as with any C# string switch.
            switch (type)
            {
                // Reading this.HpGrow and the other properties, not the fields, makes sure the row
                // is loaded before its value is returned.
                case "Hp":
                    value = this.HpGrow;
                    break;
                case "Atn":
                    value = this.AtnGrow;
                    break;
                case "Int":
                    value = this.IntGrow;
                    break;
                case "Def":
                    value = this.DefGrow;
                    break;
                case "Res":
                    value = this.ResGrow;
                    break;
                case "HitValue":
                    value = this.HitValueGrow;
                    break;
                case "DodgeValue":
                    value = this.DodgeValueGrow;
                    break;
                // From this label on, the case strings equal the property names exactly.
                case "Damage":
                    value = this.Damage;
                    break;
                case "DamageReduce":
                    value = this.DamageReduce;
                    break;
                case "SummonerFromReduce":
                    value = this.SummonerFromReduce;
                    break;
                case "SummonerToDamage":
                    value = this.SummonerToDamage;
                    break;
                case "MageFromReduce":
                    value = this.MageFromReduce;
                    break;
                case "MageToDamage":
                    value = this.MageToDamage;
                    break;
                case "ArcherFromReduce":
                    value = this.ArcherFromReduce;
                    break;
                case "ArcherToDamage":
                    value = this.ArcherToDamage;
                    break;
                case "SupplyFromReduce":
                    value = this.SupplyFromReduce;
                    break;
                case "SupplyToDamage":
                    value = this.SupplyToDamage;
                    break;
            }

            return value;
        }
        #region Property

        /// <summary>
        /// 玩法
        /// </summary>
        public int BattleType
        {
            // Not reachable through GetValue, so read it directly; like every getter here, the
            // first read loads all columns.
            get
            {
                this.Initialize();
                return this.m_BattleType;
            }
            protected set
            {
                this.m_BattleType = value;
            }
        }
        /// <summary>
        /// 生命评分
        /// </summary>
        public Fix64 HpGrow
        {
            // GetValue("Hp") returns this value; its key drops the Grow suffix.
            get
            {
                this.Initialize();
                return this.m_HpGrow;
            }
            // The setters are protected and skip Initialize, so Initialize can assign through them
            // without recursing.
            protected set
            {
                this.m_HpGrow = value;
            }
        }
        /// <summary>
        /// 物攻评分
        /// </summary>
        public Fix64 AtnGrow
        {
            // GetValue("Atn") returns this value; its key drops the Grow suffix.
            get
            {
                this.Initialize();
                return this.m_AtnGrow;
            }
            protected set
            {
                this.m_AtnGrow = value;
            }
        }
        /// <summary>
        /// 魔攻评分
        /// </summary>
        public Fix64 IntGrow
        {
            // GetValue("Int") returns this value; its key drops the Grow suffix.
            get
            {
                this.Initialize();
                return this.m_IntGrow;
            }
            protected set
            {
                this.m_IntGrow = value;
            }
        }
        /// <summary>
        /// 物防评分
        /// </summary>
        public Fix64 DefGrow
        {
            // GetValue("Def") returns this value; its key drops the Grow suffix.
            get
            {
                this.Initialize();
                return this.m_DefGrow;
            }
            protected set
            {
                this.m_DefGrow = value;
            }
        }
        /// <summary>
        /// 魔防评分
        /// </summary>
        public Fix64 ResGrow
        {
            // GetValue("Res") returns this value; its key drops the Grow suffix.
            get
            {
                this.Initialize();
                return this.m_ResGrow;
            }
            protected set
            {
                this.m_ResGrow = value;
            }
        }
        /// <summary>
        /// 命中
        /// </summary>
        public Fix64 HitValueGrow
        {
            // GetValue("HitValue") returns this value; its key drops the Grow suffix.
            get
            {
                this.Initialize();
                return this.m_HitValueGrow;
            }
            protected set
            {
                this.m_HitValueGrow = value;
            }
        }
        /// <summary>
        /// 闪避
        /// </summary>
        public Fix64 DodgeValueGrow
        {
            // GetValue("DodgeValue") returns this value; its key drops the Grow suffix.
            get
            {
                this.Initialize();
                return this.m_DodgeValueGrow;
            }
            protected set
            {
                this.m_DodgeValueGrow = value;
            }
        }
        /// <summary>
        /// 伤害
        /// </summary>
        public Fix64 Damage
        {
            // GetValue("Damage") returns this value; the key equals the property name.
            get
            {
                this.Initialize();
                return this.m_Damage;
            }
            protected set
            {
                this.m_Damage = value;
            }
        }
        /// <summary>
        /// 减伤
        /// </summary>
        public Fix64 DamageReduce
        {
            // GetValue("DamageReduce") returns this value.
            get
            {
                this.Initialize();
                return this.m_DamageReduce;
            }
            protected set
            {
                this.m_DamageReduce = value;
            }
        }
        /// <summary>
        /// 召唤师来源减伤
        /// </summary>
        public Fix64 SummonerFromReduce
        {
            // GetValue("SummonerFromReduce") returns this value.
            get
            {
                this.Initialize();
                return this.m_SummonerFromReduce;
            }
            protected set
            {
                this.m_SummonerFromReduce = value;
            }
        }
        /// <summary>
        /// 召唤师目标伤害
        /// </summary>
        public Fix64 SummonerToDamage
        {
            // GetValue("SummonerToDamage") returns this value.
            get
            {
                this.Initialize();
                return this.m_SummonerToDamage;
            }
            protected set
            {
                this.m_SummonerToDamage = value;
            }
        }
        /// <summary>
        /// 法师来源减伤
        /// </summary>
        public Fix64 MageFromReduce
        {
            // GetValue("MageFromReduce") returns this value.
            get
            {
                this.Initialize();
                return this.m_MageFromReduce;
            }
            protected set
            {
                this.m_MageFromReduce = value;
            }
        }
        /// <summary>
        /// 法师目标伤害
        /// </summary>
        public Fix64 MageToDamage
        {
            // GetValue("MageToDamage") returns this value.
            get
            {
                this.Initialize();
                return this.m_MageToDamage;
            }
            protected set
            {
                this.m_MageToDamage = value;
            }
        }
        /// <summary>
        /// 弓箭手来源减伤
        /// </summary>
        public Fix64 ArcherFromReduce
        {
            // GetValue("ArcherFromReduce") returns this value.
            get
            {
                this.Initialize();
                return this.m_ArcherFromReduce;
            }
            protected set
            {
                this.m_ArcherFromReduce = value;
            }
        }
        /// <summary>
        /// 弓箭手目标伤害
        /// </summary>
        public Fix64 ArcherToDamage
        {
            // GetValue("ArcherToDamage") returns this value.
            get
            {
                this.Initialize();
                return this.m_ArcherToDamage;
            }
            protected set
            {
                this.m_ArcherToDamage = value;
            }
        }
        /// <summary>
        /// 辅助来源减伤
        /// </summary>
        public Fix64 SupplyFromReduce
        {
            // GetValue("SupplyFromReduce") returns this value.
            get
            {
                this.Initialize();
                return this.m_SupplyFromReduce;
            }
            protected set
            {
                this.m_SupplyFromReduce = value;
            }
        }
        /// <summary>
        /// 辅助目标伤害
        /// </summary>
        public Fix64 SupplyToDamage
        {
            // GetValue("SupplyToDamage") returns this value.
            get
            {
                this.Initialize();
                return this.m_SupplyToDamage;
            }
            protected set
            {
                this.m_SupplyToDamage = value;
            }
        }
        #endregion

        /// <summary>
        /// Only clears m_HasBonus; no column is read until a getter or Initialize runs.
        /// </summary>
        public EnemyGrowConfig()
        {
			m_HasBonus = false;
        }

        /// <summary>
        /// Runs the column reads once; a second call finds m_Initialized set and returns false
        /// without touching the fields.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            // BattleType is the only int column; the other seventeen are read as Fix64.
            this.BattleType = this.QueryInt("BattleType");
            this.HpGrow = this.QueryFix64("HpGrow");
            this.AtnGrow = this.QueryFix64("AtnGrow");
            this.IntGrow = this.QueryFix64("IntGrow");
            this.DefGrow = this.QueryFix64("DefGrow");
            this.ResGrow = this.QueryFix64("ResGrow");
            this.HitValueGrow = this.QueryFix64("HitValueGrow");
            this.DodgeValueGrow = this.QueryFix64("DodgeValueGrow");
            this.Damage = this.QueryFix64("Damage");
            this.DamageReduce = this.QueryFix64("DamageReduce");
            this.SummonerFromReduce = this.QueryFix64("SummonerFromReduce");
            this.SummonerToDamage = this.QueryFix64("SummonerToDamage");
            this.MageFromReduce = this.QueryFix64("MageFromReduce");
            this.MageToDamage = this.QueryFix64("MageToDamage");
            this.ArcherFromReduce = this.QueryFix64("ArcherFromReduce");
            this.ArcherToDamage = this.QueryFix64("ArcherToDamage");
            this.SupplyFromReduce = this.QueryFix64("SupplyFromReduce");
            this.SupplyToDamage = this.QueryFix64("SupplyToDamage");

            // On a first call, the value returned comes from the base Initialize after all fields
            // are set.
            return base.Initialize();
        }
    }
}
