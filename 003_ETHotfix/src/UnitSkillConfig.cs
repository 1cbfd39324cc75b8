/*
 * Holds one skill's configuration: every property is filled from the key-value data held by the
 * base config class the first time any property is read, and OnInitialized then settles values
 * that depend on several fields, such as MainID, Icon, default text keys and IsEnemy. A skill
 * whose own data sets no Icon is treated as one level of a chain: InitPreSkill finds the previous
 * level by id arithmetic, lays this skill's data over that level's data, rebuilds and re-reads
 * every field. TempSkill and Copy give a separate instance built from a deep copy of the data, and
 * the Set methods change both a field and its stored entry on whatever instance they are called
 * on. AddDB folds one data set into another, combining numeric entries and nested data key by key.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class UnitSkillConfig: IConfig
    {
        /// <summary>
        /// True only on instances made by Copy, which is what lets TempSkill hand such an instance
        /// back as is instead of copying it again. The field is public and writable, so setting it
        /// on a shared config makes TempSkill return that shared config itself.
        /// </summary>
        public bool IsTemp = false;

        /// <summary>
        /// Backing fields for the public properties below. Initialize fills each one from the data
        /// key named like its property without the m_ prefix, and within this class they change
        /// after loading only through the protected setters, OnInitialized and the Set methods.
        /// </summary>
        protected string m_Name;
        protected string m_Desc;
        protected string m_NewDesc;
        /// <summary>
        /// NewAttrType and AttrType hold Fix64 arrays, while AttrType0 to AttrType2 hold int
        /// arrays; Initialize reads them with QueryFix64ArrayS and QueryIntArrayS to match.
        /// </summary>
        protected Fix64[] m_NewAttrType;
        protected int[] m_Labels;
        protected Fix64[] m_AttrType;
        protected int[] m_AttrType0;
        protected int[] m_AttrType1;
        protected int[] m_AttrType2;
        protected string m_AdvanceTip;
        /// <summary>
        /// AdvanceTip and AdvanceArgs are handled as a pair when InitPreSkill merges a predecessor,
        /// so a change to one of them must keep that rule in mind.
        /// </summary>
        protected Fix64[] m_AdvanceArgs;
        protected string[] m_KeywordTip;
        protected Fix64[] m_KeywordArgs;
        protected int m_Icon;
        protected bool m_NoMain;
        protected string m_BehaviorId;
        protected int m_RefSkill;
        protected RefTriggerType m_RefTriggerType;
        protected SkillType m_SkillType;
        protected SkillReleaseType m_SkillReleaseType;
        protected int m_SkillValue;
        protected SkillScope m_SkillScope;
        protected SkillSite m_SkillSite;
        protected bool m_IsEnemy;
        protected SkillRequire m_SkillRequire;
        protected UnitAI m_UnitAI;
        protected string m_SkillDeployerType;
        protected string m_SelectorType;
        protected string[] m_ImpactEffects;
        protected string m_SkillTriggerType;
        protected Fix64 m_TriggerValue;
        protected Fix64 m_StartTime;
        protected Fix64 m_CoolTime;
        protected Fix64 m_GrowCoolTime;
        protected Fix64 m_LimitCoolTime;
        protected Fix64 m_LastTime;
        protected Fix64 m_GrowLastTime;
        protected Fix64 m_LimitLastTime;
        protected Fix64 m_CheckTime;
        protected int m_SkillCount;
        protected int m_SkillWave;
        protected Fix64 m_SkillWaveTime;
        protected Fix64[] m_SkillWaveOffset;
        protected Fix64 m_Area;
        protected Fix64 m_RealArea;
        protected Fix64 m_TriggerArea;
        protected int m_Attr;
        protected Fix64 m_LadderDamage;
        protected Fix64 m_DamagePercent;
        protected Fix64 m_GrowDamamgePercent;
        protected Fix64 m_LimitDamagePercent;
        protected Fix64 m_CheckDamge;
        protected int m_TriggerAttr;
        protected Fix64 m_OtherValue;
        protected Fix64 m_GrowOtherValue;
        protected Fix64 m_LimitOtherValue;
        protected SkillSubType m_SkillSubType;
        protected int m_Buffs;
        protected Fix64 m_Value;
        protected int m_ValueAttr;
        protected int m_PropAttr;
        protected int m_AreaAttr;
        protected int m_DamagePercentAttr;
        protected int m_LastTimeAttr;
        protected int m_MaxCountAttr;
        /// <summary>
        /// BuffOther and, further down, Other are nested DData rather than plain values, which
        /// matters to AddDB: nested entries are merged key by key instead of being overwritten.
        /// </summary>
        protected DData m_BuffOther;
        protected int m_EndBuff;
        protected bool m_IsHandle;
        protected bool m_IsBigArea;
        protected bool m_AreaBuff;
        protected int m_SummonId;
        protected int[] m_SummonIds;
        protected int m_SummonNum;
        protected int m_SummonGrowNum;
        protected int m_SummonLimitNum;
        protected int m_SummonUpper;
        protected Fix64 m_SummonTime;
        protected Fix64 m_SummonGrowTime;
        protected Fix64 m_SummonLimitTime;
        protected Fix64 m_SummonHpPercent;
        protected int[] m_SummonRows;
        protected string m_SummonAnim;
        protected Fix64 m_MoveSpeed;
        protected Fix64 m_AMoveSpeed;
        protected Fix64 m_HitBackDist;
        protected int m_ShootType;
        protected int m_ShootCount;
        protected Fix64 m_ShootInterval;
        protected Fix64 m_ShootSpeed;
        protected int m_DistDamage;
        protected Fix64 m_DistArea;
        protected int m_BackDamage;
        protected Fix64 m_AroundDamage;
        protected DData m_Other;
        protected bool m_IsRandom;
        protected Fix64 m_AirDamagePercent;
        protected Fix64 m_CastleDamagePercent;
        protected Fix64 m_RangeHitBack;
        protected Fix64 m_OverlayDamage;
        protected Fix64 m_TimeDamage;
        protected int m_SkillCrit;
        protected Fix64 m_DeepToLowHp;
        protected Fix64 m_DeepToLowHpValue;
        protected Fix64 m_ComboProb;
        protected int m_ComboMax;
        protected Fix64 m_ComboDamage;
        protected int m_RelativeSkill;
        protected int m_RelativeSkill2;
        protected string m_MagicPrefab;
        protected string[] m_MagicPrefabs;
        protected Fix64 m_MagicScale;
        protected int m_MagicPlace;
        protected Fix64[] m_MagicOffset;
        protected SkillReleasePos m_SkillReleasePos;
        protected Fix64 m_MagicTime;
        protected string m_HeadEffect;
        protected string m_HitMagic;
        protected string m_EndMagic;
        protected string m_FullUI;
        protected int m_ShootSound;
        protected int m_HitSound;
        protected int m_EndSound;
        protected int m_AttackAnim;
        protected Fix64 m_AtkAnimTime;

        protected Fix64 m_DelayTime;//攻击动作帧事件之前可释放技能

        // 主技能id
        public int MainID
        {
            // Unlike every other property here, this getter does not call Initialize, so it reads
            // 0 until OnInitialized, InitPreSkill, Copy or SetExtra assigns it. The setter is
            // private, so only this class can change it.
            get;
            private set;
        }

        public UnitSkillConfig TempSkill
        {
            // A config that is already a copy is returned as is; any other config yields a fresh
            // Copy on every read, so two reads of a shared config's TempSkill give two independent
            // instances, and changes to one are not seen through the other.
            get 
            {
                if (IsTemp)
                {
                    return this;
                }
                else
                {
                    return Copy();
                }
            }
        }

        // 是否伤害类技能
        public bool IsDamageSkill
        {
            get
            {
                // Reading SkillType runs Initialize if it has not run yet. The five listed values
                // count as damage; every other value, Cure included, falls through to false.
                switch(SkillType)
                {
                    case SkillType.NormalAtk:
                    case SkillType.NormalSkill:
                    case SkillType.TimeSkill:
                    case SkillType.BuffSkill:
                    case SkillType.Damage:
                        return true;
                }
                return false;
            }
        }

        // 是否治疗类技能
        public bool IsCureSkill
        {
            get
            {
                // Only SkillType.Cure qualifies, so no SkillType value makes both this and
                // IsDamageSkill true.
                switch (SkillType)
                {
                    case SkillType.Cure:
                        return true;
                }
                return false;
            }
        }

        // 是否替身技能
        public bool IsProxy
        {
            get
            {
                // Only RefTriggerType.SummonSkill qualifies. Because OnInitialized takes RefSkill
                // as MainID only when the trigger type is None, a skill that passes this check
                // never gets its MainID from RefSkill.
                switch (RefTriggerType)
                {
                    case RefTriggerType.SummonSkill:
                        return true;
                }
                return false;
            }
        }

        // 复制一个副本,带子数据
        public UnitSkillConfig Copy()
        {
            // The copy is built from a deep copy of DB, not from the current fields, so a field
            // changed without its stored entry being updated is not carried over.
            UnitSkillConfig cfg = new UnitSkillConfig();

            DData db = new DData();
            db.CopyDeeply(DB, true);

            cfg.Import(db);
            // MainID is assigned after Import so the copy keeps this instance's value, including
            // one set by SetExtra, whatever Import derives on its own.
            cfg.MainID = MainID;

            // Marking the copy makes TempSkill on it return the copy itself, so changes made
            // through the Set methods stay on this one instance.
            cfg.IsTemp = true;
            return cfg;
        }

        // 拷贝子数据
        public void CopyDB(DData target)
        {
            // Fills a caller-supplied DData from this skill's data without building a new config.
            // MainID is not part of it, since MainID lives in a field; only a MainId entry already
            // present in the data would travel.
            target.CopyDeeply(DB, false);
        }

        // 累加
        public void AddDB(DData target, DData source = null)
        {
            // With no source given, this skill's own DB is folded into target, so calling AddDB on
            // the same target once per skill gathers several skills into one DData.
            if (source == null)
            {
                source = DB;
            }
            // Each entry is handled by its runtime type: nested DData recursively, int through
            // AddInt, Fix64 through AddFix64. Anything else, strings and arrays included, replaces
            // the target's entry.
            foreach(KeyValuePair<string, object> t in source)
            {
                if (t.Value == null)
                {
                    // Null entries are skipped, so they never clear a value the target already
                    // holds.
                    continue;
                }
                // 嵌套累加
                if (t.Value is DData)
                {
                    DData data = (t.Value as DData);
                    DData data2 = null;

                    // Existing nested data under the same key is first copied into a new DData by
                    // a recursive AddDB. The source's nested data is then added on top, and the
                    // result replaces the target's entry, so the target's old nested object is
                    // never changed. Example: target Buff={A:1} and source Buff={A:2,B:1} give a
                    // new Buff built from AddInt(A,1), then AddInt(A,2) and AddInt(B,1).
                    DData tar = target.QueryData(t.Key);
                    if (tar != null && tar.Count > 0)
                    {
                        data2 = new DData(tar.Count);
                        // Passing tar as the explicit source keeps this recursion away from this
                        // skill's own DB, which would otherwise be the default source.
                        this.AddDB(data2, tar);
                    }

                    // When the target has no nested data under this key, or only an empty one, the
                    // fold starts from a new DData sized to the source's nested count.
                    if (data2 == null)
                    {
                        data2 = new DData(data.Count);
                    }
                    AddDB(data2, data);

                    target.Set(t.Key, data2);
                }
                else if (t.Value is int)
                {
                    target.AddInt(t.Key, (int)t.Value);
                }
                else if (t.Value is Fix64)
                {
                    target.AddFix64(t.Key, (Fix64)t.Value);
                }
                else
                {
                    // Non-numeric values overwrite rather than combine, so when several sources
                    // are folded in turn, the last one added wins for such keys.
                    target.Set(t.Key, t.Value);
                }
            }
        }

        // 设置下一个技能id，当RefTriggerType == SummonSkill有值
        public void SetSummonId(int summonId)
        {
            // Writes the field and calls SetInner under the SummonId key. Copy and AddDB read the
            // stored data rather than the fields, so changing the field alone would not reach
            // them.
            SummonId = summonId;
            SetInner("SummonId", summonId);
        }

        // 设置技能子类型
        public void SetSkillSubType(SkillSubType type)
        {
            // Like the other Set methods, this does not look at IsTemp; called on a shared config,
            // it changes that config itself. Taking TempSkill first gives a separate instance to
            // change.
            SkillSubType = type;
            SetInner("SkillSubType", type);
        }

        // 设置额外后退距离
        public void SetBackDamage(int damage)
        {
            // Takes an int, matching the BackDamage field that Initialize reads with QueryInt.
            BackDamage = damage;
            SetInner("BackDamage", damage);
        }

        // 设置技能值
        public void SetValue(int value)
        {
            // The field receives the int converted to Fix64, while SetInner receives the int
            // itself; Initialize reads this key back with QueryFix64. Example: SetValue(5) leaves
            // Value equal to (Fix64)5.
            Value = (Fix64)value;
            SetInner("Value", value);
        }

        // 设置技能百分比2
        public void SetOtherValue(Fix64 value)
        {
            // Takes a Fix64 directly, so fractional values pass through unchanged, unlike
            // SetValue, which only accepts whole numbers.
            OtherValue = value;
            SetInner("OtherValue", value);
        }

        // 设置技能当前波数
        public void SetSkillWave(int wave)
        {
            // Only the wave count changes; SkillWaveTime and SkillWaveOffset keep their loaded
            // values unless they are set separately.
            SkillWave = wave;
            SetInner("SkillWave", wave);
        }

        // 设置技能百分比
        public void SetDamagePercent(Fix64 percent)
        {
            // Only DamagePercent changes; GrowDamamgePercent and LimitDamagePercent stay as
            // loaded.
            DamagePercent = percent;
            SetInner("DamagePercent", percent);
        }

        // 设置技能波数偏移
        public void SetSkillWaveOffset(Fix64[] offset)
        {
            // The field holds the caller's array itself, so changing that array's elements
            // afterwards also changes what SkillWaveOffset returns.
            SkillWaveOffset = offset;
            SetInner("SkillWaveOffset", offset);
        }

        // 设置延时时间
        public void SetDelayTime(Fix64 time)
        {
            // Replaces the DelayTime value that Initialize loaded. A later reload after
            // m_Initialized is cleared, as InitPreSkill does, reads the key from stored data
            // again.
            DelayTime = time;
            SetInner("DelayTime", time);
        }

        public void SetExtra(int mainId)
        {
            // Only the field is set, with no stored entry, so a later run of OnInitialized or
            // InitPreSkill can replace it; Copy still carries it because Copy assigns MainID
            // explicitly.
            MainID = mainId;
        }

        public void RefreshResList(List<string> list, string pref)
        {
            // A null list turns this into a no-op. Otherwise the five single effect and UI paths
            // and then every MagicPrefabs entry are added through ListHelper.AddEx with the given
            // prefix, and reading these properties runs Initialize first if needed.
            if (list == null)
            {
                return;
            }
            ListHelper.AddEx(list, MagicPrefab, pref);
            ListHelper.AddEx(list, HeadEffect, pref);
            ListHelper.AddEx(list, HitMagic, pref);
            ListHelper.AddEx(list, EndMagic, pref);
            ListHelper.AddEx(list, FullUI, pref);

            // MagicPrefabs must be non-null here; it comes from QueryStringArrayS in Initialize.
            for (int j = 0; j < MagicPrefabs.Length; ++j)
            {
                ListHelper.AddEx(list, MagicPrefabs[j], pref);
            }
            
        }

        protected override void OnInitialized()
        {
            // The order of the steps below matters: MainID is chosen first, then the predecessor
            // merge may replace it, then a MainId entry may override it, and only after that are
            // Icon and the default text keys built, since those depend on the final MainID.
            base.OnInitialized();

            // By default the skill is its own main skill.
            MainID = Id;

            // A positive RefSkill with RefTriggerType None makes the referenced skill the main
            // one; with any other trigger type, RefSkill is not used here.
            if (RefSkill > 0 && RefTriggerType == RefTriggerType.None)
            {
                MainID = RefSkill;
            }
            
            // This may rebuild every field from merged data and set MainID to the predecessor's,
            // replacing the value chosen above.
            InitPreSkill();

            // Main中额外增加MainId
            if (DB.QueryInt("MainId", 0) > 0)
            {
                // A positive MainId entry in the data wins over both rules above; 0 or a missing
                // entry leaves them in place.
                MainID = DB.QueryInt("MainId", 0);
            }

            // Icon follows MainID when none was configured, and also whenever the skill is not its
            // own main skill, even if an Icon was configured. Example: a level with Id 100202
            // whose MainID ends up 10020 gets Icon 10020, while a root skill with Id 10020 and
            // Icon 7 keeps 7.
            if (Icon == 0 || MainID != Id)
            {
                Icon = MainID;
            }

            if (string.IsNullOrEmpty(Name))
            {
                // Missing text keys are built from Icon, so a level that has no Name of its own
                // shares keys built from its main skill's id, such as Skill_10020 and
                // SkillDesc_10020.
                Name = $"Skill_{Icon}";
            }

            if (string.IsNullOrEmpty(Desc))
            {
                Desc = $"SkillDesc_{Icon}";
            }
                
            if (string.IsNullOrEmpty(NewDesc))
            {
                // Desc has already received its default at this point, so NewDesc is never left
                // empty when both were empty.
                NewDesc = Desc;
            }

            // 根据施法目标决定是否敌对
            switch (SkillSite)
            {
                // Target forces IsEnemy to true, and Self or Friend force it to false; any other
                // SkillSite keeps the IsEnemy value read from data.
                case SkillSite.Target:
                    {
                        IsEnemy = true;
                    }
                    break;
                case SkillSite.Self:
                case SkillSite.Friend:
                    {
                        IsEnemy = false;
                    }
                    break;
            }
        }


        void InitPreSkill()
        {
            // 没有基本数据,没处理
            if (m_Category == null)
            {
                // Without a category there is nothing to look the predecessor up in, so the skill
                // keeps its own data unchanged.
                return;
            }

            // 等级大于的没处理
            if (QueryInt("Icon") > 0)
            {
                // The raw Icon entry is checked, not the Icon property: a skill whose own data
                // sets an Icon is a chain root and merges nothing. Every other skill must have a
                // predecessor, or an error is logged.
                return;
            }
           

            // 得到前置技能id
            int baseId = Id / 10;
            // The last decimal digit of Id serves as the level. Levels 0 to 2 point to Id / 10
            // itself; level 3 and up point to the previous level. Example: 100203 gives baseId
            // 10020 and level 3, so preId = 10020 * 10 + 3 - 1 = 100202, while 100202 gives level
            // 2, so preId = 10020.
            int level = Id % 10;
            int preId = baseId;
            if (level > 2)
            {
                preId = preId * 10 + level - 1;
            }

            // 找不到基础技能
            IConfig preConfig = m_Category.TryGet(preId);
            // A missing predecessor is logged with this skill's Id, and the skill keeps only its
            // own data.
            if (preConfig == null)
            {
                Log.Error($"UnitSKillConfig技能配置错误，找不到前置技能：{Id}");
                return;
            }

            // The entry found by TryGet is passed on as a UnitSkillConfig to the overload below,
            // which does the merge.
            UnitSkillConfig preSkill = preConfig as UnitSkillConfig;
            InitPreSkill(preSkill);
        }

        /// <summary>
        /// Rebuilds this skill from its predecessor's data with its own data laid on top, then
        /// re-reads every field. Being public, it can also be called with any predecessor a caller
        /// chooses, bypassing the id lookup.
        /// </summary>
        public void InitPreSkill(UnitSkillConfig preSkill)
        {
            // Ensures the predecessor's fields are loaded before its DB, RefSkill and MainID are
            // read below.
            preSkill.Initialize();

            // 自身拷贝一份配置
            DData DB = new DData();

            // 主信息继承DB
            DB.CopyDeeply(preSkill.DB, true);

            // 初始化时额外处理星级数组,不用当前的(AdvanceTip与AdvanceArgs一定要一起处理)
            DB.Remove("AdvanceTip");

            // 关键词继承
            DB.Remove("KeywordTip");
            // With these keys removed, the predecessor's keyword tip and values are dropped before
            // this skill's data is laid over the copy.
            DB.Remove("KeywordArgs");
            // The local DB declared above hides the inherited DB property within this method,
            // which is why this skill's own data is named this.DB. AdvanceTip and AdvanceArgs are
            // taken from this skill's already loaded fields before the merged data replaces them.
            string tip = AdvanceTip;
            Fix64[] args = AdvanceArgs;

            // 当前配置更新到DB里
            DB.CopyDeeply(this.DB, false);
            // RefSkill is set from the predecessor after the overlay, so any RefSkill this skill
            // configured itself is replaced in the rebuilt data.
            DB.SetInt("RefSkill", preSkill.RefSkill);

            // AdvanceArgs is written from this skill's own values whenever it has an AdvanceTip or
            // non-empty args, so the predecessor's args survive only when this skill has neither.
            // A tip with no args therefore writes this skill's empty or missing args.
            if (!string.IsNullOrEmpty(tip) ||
                (args != null && args.Length > 0))
            {
                DB.Set("AdvanceArgs", args);
            }

            // Clearing m_Initialized makes the Initialize call below re-read every field instead
            // of returning at once; Build receives the merged data first, so those reads see it.
            m_Initialized = false;
            Build(DB);
            // After the reload, MainID is set to the predecessor's, so this level reports its
            // predecessor's main skill rather than itself.
            Initialize();

            // 继承主技能信息
            MainID = preSkill.MainID;
        }

        public UnitSkillConfig()
        {
            // Clears the base class's m_HasBonus flag for every skill config.
            m_HasBonus = false;
        }

        // 确保继承了数据库已经被正确初始化一次
        public override bool Initialize()
        {
            // Once initialized, this returns false and does no work; otherwise it loads every
            // field and returns the result of base.Initialize.
            if (m_Initialized)
            {
                return false;
            }
            // Fields are assigned through the protected setters, which do not call Initialize, so
            // loading never re-enters this method. Each key matches its property name, including
            // spellings such as GrowDamamgePercent and CheckDamge, which the stored data must use
            // exactly as written.
            Name = QueryString("Name");
            Desc = QueryString("Desc");
            NewDesc = QueryString("NewDesc");
            NewAttrType = QueryFix64ArrayS("NewAttrType");
            Labels = QueryIntArrayS("Labels");
            AttrType = QueryFix64ArrayS("AttrType");
            AttrType0 = QueryIntArrayS("AttrType0");
            AttrType1 = QueryIntArrayS("AttrType1");
            AttrType2 = QueryIntArrayS("AttrType2");
            AdvanceTip = QueryString("AdvanceTip");
            AdvanceArgs = QueryFix64ArrayS("AdvanceArgs");
            KeywordTip = QueryStringArrayS("KeywordTip");
            KeywordArgs = QueryFix64ArrayS("KeywordArgs");

            // The Icon loaded here is replaced by MainID in OnInitialized whenever it is 0 or
            // MainID differs from Id.
            Icon = QueryInt("Icon");
            NoMain = QueryBoolean("NoMain");
            BehaviorId = QueryString("BehaviorId");
            RefSkill = QueryInt("RefSkill");
            RefTriggerType = QueryEnum<RefTriggerType>("RefTriggerType");
            SkillType = QueryEnum<SkillType>("SkillType");
            SkillReleaseType = QueryEnum<SkillReleaseType>("SkillReleaseType");
            SkillValue = QueryInt("SkillValue");
            SkillScope = QueryEnum<SkillScope>("SkillScope");
            SkillSite = QueryEnum<SkillSite>("SkillSite");
            // The IsEnemy value loaded here is replaced in OnInitialized whenever SkillSite is
            // Target, Self or Friend.
            IsEnemy = QueryBoolean("IsEnemy");
            SkillRequire = QueryEnum<SkillRequire>("SkillRequire");
            UnitAI = QueryEnum<UnitAI>("UnitAI");
            SkillDeployerType = QueryString("SkillDeployerType");
            SelectorType = QueryString("SelectorType");
            ImpactEffects = QueryStringArrayS("ImpactEffects");
            SkillTriggerType = QueryString("SkillTriggerType");
            TriggerValue = QueryFix64("TriggerValue");
            StartTime = QueryFix64("StartTime");
            CoolTime = QueryFix64("CoolTime");
            GrowCoolTime = QueryFix64("GrowCoolTime");
            LimitCoolTime = QueryFix64("LimitCoolTime");
            LastTime = QueryFix64("LastTime");
            GrowLastTime = QueryFix64("GrowLastTime");
            LimitLastTime = QueryFix64("LimitLastTime");
            CheckTime = QueryFix64("CheckTime");
            SkillCount = QueryInt("SkillCount");
            SkillWave = QueryInt("SkillWave");
            SkillWaveTime = QueryFix64("SkillWaveTime");
            SkillWaveOffset = QueryFix64ArrayS("SkillWaveOffset");
            Area = QueryFix64("Area");
            RealArea = QueryFix64("RealArea");
            TriggerArea = QueryFix64("TriggerArea");
            Attr = QueryInt("Attr");
            LadderDamage = QueryFix64("LadderDamage");
            DamagePercent = QueryFix64("DamagePercent");
            GrowDamamgePercent = QueryFix64("GrowDamamgePercent");
            LimitDamagePercent = QueryFix64("LimitDamagePercent");
            CheckDamge = QueryFix64("CheckDamge");
            TriggerAttr = QueryInt("TriggerAttr");
            OtherValue = QueryFix64("OtherValue");
            GrowOtherValue = QueryFix64("GrowOtherValue");
            LimitOtherValue = QueryFix64("LimitOtherValue");
            SkillSubType = QueryEnum<SkillSubType>("SkillSubType");
            Buffs = QueryInt("Buffs");
            // Read as Fix64 even though SetValue hands SetInner an int for this same key.
            Value = QueryFix64("Value");
            ValueAttr = QueryInt("ValueAttr");
            PropAttr = QueryInt("PropAttr");
            AreaAttr = QueryInt("AreaAttr");
            DamagePercentAttr = QueryInt("DamagePercentAttr");
            LastTimeAttr = QueryInt("LastTimeAttr");
            MaxCountAttr = QueryInt("MaxCountAttr");
            // BuffOther and Other are read as nested DData through QueryDataS, unlike the scalar
            // and array keys around them.
            BuffOther = QueryDataS("BuffOther");
            EndBuff = QueryInt("EndBuff");
            IsHandle = QueryBoolean("IsHandle");
            IsBigArea = QueryBoolean("IsBigArea");
            AreaBuff = QueryBoolean("AreaBuff");
            SummonId = QueryInt("SummonId");
            SummonIds = QueryIntArrayS("SummonIds");
            SummonNum = QueryInt("SummonNum");
            SummonGrowNum = QueryInt("SummonGrowNum");
            SummonLimitNum = QueryInt("SummonLimitNum");
            SummonUpper = QueryInt("SummonUpper");
            SummonTime = QueryFix64("SummonTime");
            SummonGrowTime = QueryFix64("SummonGrowTime");
            SummonLimitTime = QueryFix64("SummonLimitTime");
            SummonHpPercent = QueryFix64("SummonHpPercent");
            SummonRows = QueryIntArrayS("SummonRows");
            SummonAnim = QueryString("SummonAnim");
            MoveSpeed = QueryFix64("MoveSpeed");
            AMoveSpeed = QueryFix64("AMoveSpeed");
            HitBackDist = QueryFix64("HitBackDist");
            ShootType = QueryInt("ShootType");
            ShootCount = QueryInt("ShootCount");
            ShootInterval = QueryFix64("ShootInterval");
            ShootSpeed = QueryFix64("ShootSpeed");
            DistDamage = QueryInt("DistDamage");
            DistArea = QueryFix64("DistArea");
            BackDamage = QueryInt("BackDamage");
            AroundDamage = QueryFix64("AroundDamage");
            Other = QueryDataS("Other");
            IsRandom = QueryBoolean("IsRandom");
            AirDamagePercent = QueryFix64("AirDamagePercent");
            CastleDamagePercent = QueryFix64("CastleDamagePercent");
            RangeHitBack = QueryFix64("RangeHitBack");
            OverlayDamage = QueryFix64("OverlayDamage");
            TimeDamage = QueryFix64("TimeDamage");
            SkillCrit = QueryInt("SkillCrit");
            DeepToLowHp = QueryFix64("DeepToLowHp");
            DeepToLowHpValue = QueryFix64("DeepToLowHpValue");
            ComboProb = QueryFix64("ComboProb");
            ComboMax = QueryInt("ComboMax");
            ComboDamage = QueryFix64("ComboDamage");
            RelativeSkill = QueryInt("RelativeSkill");
            RelativeSkill2 = QueryInt("RelativeSkill2");
            MagicPrefab = QueryString("MagicPrefab");
            MagicPrefabs = QueryStringArrayS("MagicPrefabs");
            MagicScale = QueryFix64("MagicScale");
            MagicPlace = QueryInt("MagicPlace");
            MagicOffset = QueryFix64ArrayS("MagicOffset");
            SkillReleasePos = QueryEnum<SkillReleasePos>("SkillReleasePos");
            MagicTime = QueryFix64("MagicTime");
            HeadEffect = QueryString("HeadEffect");
            HitMagic = QueryString("HitMagic");
            EndMagic = QueryString("EndMagic");
            FullUI = QueryString("FullUI");
            ShootSound = QueryInt("ShootSound");
            HitSound = QueryInt("HitSound");
            EndSound = QueryInt("EndSound");
            AttackAnim = QueryInt("AttackAnim");
            AtkAnimTime = QueryFix64("AtkAnimTime");
            DelayTime = QueryFix64("DelayTime");
            // The base class's result becomes this method's result, and it is reached only on the
            // first, uninitialized call.
            return base.Initialize();
        }

        // 名称
        public string Name
        {
            get
            {
                // Every getter from Name to DelayTime calls Initialize first, so the first read of
                // any one of them loads all fields, and later reads cost only the m_Initialized
                // check.
                Initialize();
                return m_Name;
            }
            // Setters are protected and skip Initialize; OnInitialized uses this one to fill in a
            // default key when the data has no Name.
            protected set
            {
                m_Name = value;
            }
        }
        // 文本
        public string Desc
        {
            get
            {
                Initialize();
                return m_Desc;
            }
            protected set
            {
                m_Desc = value;
            }
        }
        // 文本
        public string NewDesc
        {
            get
            {
                // After OnInitialized this is never empty, since it falls back to Desc.
                Initialize();
                return m_NewDesc;
            }
            protected set
            {
                m_NewDesc = value;
            }
        }
        // 属性
        public Fix64[] NewAttrType
        {
            get
            {
                Initialize();
                return m_NewAttrType;
            }
            protected set
            {
                m_NewAttrType = value;
            }
        }
        // 标签
        public int[] Labels
        {
            get
            {
                Initialize();
                return m_Labels;
            }
            protected set
            {
                m_Labels = value;
            }
        }
        // 属性
        public Fix64[] AttrType
        {
            get
            {
                Initialize();
                return m_AttrType;
            }
            protected set
            {
                m_AttrType = value;
            }
        }
        // 属性0
        public int[] AttrType0
        {
            get
            {
                Initialize();
                return m_AttrType0;
            }
            protected set
            {
                m_AttrType0 = value;
            }
        }
        // 属性1
        public int[] AttrType1
        {
            get
            {
                Initialize();
                return m_AttrType1;
            }
            protected set
            {
                m_AttrType1 = value;
            }
        }
        // 属性2
        public int[] AttrType2
        {
            get
            {
                Initialize();
                return m_AttrType2;
            }
            protected set
            {
                m_AttrType2 = value;
            }
        }
        // 文本
        public string AdvanceTip
        {
            get
            {
                // Never inherited from a predecessor, because InitPreSkill removes the
                // predecessor's entry before merging.
                Initialize();
                return m_AdvanceTip;
            }
            protected set
            {
                m_AdvanceTip = value;
            }
        }
        // 进阶数值
        public Fix64[] AdvanceArgs
        {
            get
            {
                // After a merge, this holds this skill's own args whenever it has a tip or args of
                // its own; otherwise it holds the predecessor's.
                Initialize();
                return m_AdvanceArgs;
            }
            protected set
            {
                m_AdvanceArgs = value;
            }
        }
        // 关键字属性
        public string[] KeywordTip
        {
            get
            {
                // Like KeywordArgs, dropped from the predecessor's data before a merge, so only
                // this skill's own entry can set it.
                Initialize();
                return m_KeywordTip;
            }
            protected set
            {
                m_KeywordTip = value;
            }
        }
        // 关键字域值
        public Fix64[] KeywordArgs
        {
            get
            {
                Initialize();
                return m_KeywordArgs;
            }
            protected set
            {
                m_KeywordArgs = value;
            }
        }
        // 图标
        public int Icon
        {
            get
            {
                // This can hold MainID rather than the configured value; the raw Icon entry, not
                // this property, is what decides whether a skill is a chain root.
                Initialize();
                return m_Icon;
            }
            protected set
            {
                m_Icon = value;
            }
        }
        // 是否主动技能
        public bool NoMain
        {
            get
            {
                Initialize();
                return m_NoMain;
            }
            protected set
            {
                m_NoMain = value;
            }
        }
        // 绑定LogicBehavior的Id,在技能释放针时检查并触发逻辑行为
        public string BehaviorId
        {
            get
            {
                Initialize();
                return m_BehaviorId;
            }
            protected set
            {
                m_BehaviorId = value;
            }
        }

        // 弹道后续技能click_over触发 / 嵌套技能
        public int RefSkill
        {
            get
            {
                // After InitPreSkill this holds the predecessor's RefSkill. A positive value
                // paired with RefTriggerType None decides MainID in OnInitialized.
                Initialize();
                return m_RefSkill;
            }
            protected set
            {
                m_RefSkill = value;
            }
        }

        // 技能引用类型
        public RefTriggerType RefTriggerType
        {
            get
            {
                // Compared with None in OnInitialized and with SummonSkill in IsProxy.
                Initialize();
                return m_RefTriggerType;
            }
            protected set
            {
                m_RefTriggerType = value;
            }
        }

        // 技能功能
        public SkillType SkillType
        {
            get
            {
                // Decides IsDamageSkill and IsCureSkill.
                Initialize();
                return m_SkillType;
            }
            protected set
            {
                m_SkillType = value;
            }
        }
        // 技能释放时机
        public SkillReleaseType SkillReleaseType
        {
            get
            {
                Initialize();
                return m_SkillReleaseType;
            }
            protected set
            {
                m_SkillReleaseType = value;
            }
        }
        // 技能品阶
        public int SkillValue
        {
            get
            {
                Initialize();
                return m_SkillValue;
            }
            protected set
            {
                m_SkillValue = value;
            }
        }
        // 技能目标范围
        public SkillScope SkillScope
        {
            get
            {
                Initialize();
                return m_SkillScope;
            }
            protected set
            {
                m_SkillScope = value;
            }
        }
        // 技能施放目标
        public SkillSite SkillSite
        {
            get
            {
                // Target, Self and Friend override IsEnemy in OnInitialized; other values leave
                // IsEnemy as loaded.
                Initialize();
                return m_SkillSite;
            }
            protected set
            {
                m_SkillSite = value;
            }
        }
        // 是否敌对单位
        public bool IsEnemy
        {
            get
            {
                // Set from data by Initialize and possibly replaced by the SkillSite rule in
                // OnInitialized, so the final value can differ from the stored IsEnemy entry.
                Initialize();
                return m_IsEnemy;
            }
            protected set
            {
                m_IsEnemy = value;
            }
        }
        // 技能触发要求
        public SkillRequire SkillRequire
        {
            get
            {
                Initialize();
                return m_SkillRequire;
            }
            protected set
            {
                m_SkillRequire = value;
            }
        }
        // 指定技能使用的AI
        public UnitAI UnitAI
        {
            get
            {
                Initialize();
                return m_UnitAI;
            }
            protected set
            {
                m_UnitAI = value;
            }
        }
        // 技能目标选择
        public string SkillDeployerType
        {
            get
            {
                Initialize();
                return m_SkillDeployerType;
            }
            protected set
            {
                m_SkillDeployerType = value;
            }
        }
        // 特效音效释放器类型
        public string SelectorType
        {
            get
            {
                Initialize();
                return m_SelectorType;
            }
            protected set
            {
                m_SelectorType = value;
            }
        }
        // 针对目标生效的buff
        // 多重buff组织为{100020|1,100030|1},需要改为int[]{100020,100030},与上面Unit中的defaultBuff一样
        public string[] ImpactEffects
        {
            get
            {
                Initialize();
                return m_ImpactEffects;
            }
            protected set
            {
                m_ImpactEffects = value;
            }
        }
        // 技能触发形式
        public string SkillTriggerType
        {
            get
            {
                Initialize();
                return m_SkillTriggerType;
            }
            protected set
            {
                m_SkillTriggerType = value;
            }
        }
        // 技能触发参数单
        public Fix64 TriggerValue
        {
            get
            {
                Initialize();
                return m_TriggerValue;
            }
            protected set
            {
                m_TriggerValue = value;
            }
        }
        // 技能流程在开始到执行前延时时间,这是施法时间
        public Fix64 StartTime
        {
            get
            {
                Initialize();
                return m_StartTime;
            }
            protected set
            {
                m_StartTime = value;
            }
        }
        // 技能触发满足后延时时间
        public Fix64 CoolTime
        {
            get
            {
                Initialize();
                return m_CoolTime;
            }
            protected set
            {
                m_CoolTime = value;
            }
        }
        // 提升时延时时间
        public Fix64 GrowCoolTime
        {
            get
            {
                Initialize();
                return m_GrowCoolTime;
            }
            protected set
            {
                m_GrowCoolTime = value;
            }
        }
        // 时延上限
        public Fix64 LimitCoolTime
        {
            get
            {
                Initialize();
                return m_LimitCoolTime;
            }
            protected set
            {
                m_LimitCoolTime = value;
            }
        }
        // 技能触发式buff持续时间
        public Fix64 LastTime
        {
            get
            {
                Initialize();
                return m_LastTime;
            }
            protected set
            {
                m_LastTime = value;
            }
        }
        // 提升时间
        public Fix64 GrowLastTime
        {
            get
            {
                Initialize();
                return m_GrowLastTime;
            }
            protected set
            {
                m_GrowLastTime = value;
            }
        }
        // 时间上线
        public Fix64 LimitLastTime
        {
            get
            {
                Initialize();
                return m_LimitLastTime;
            }
            protected set
            {
                m_LimitLastTime = value;
            }
        }
        // 检测时间
        public Fix64 CheckTime
        {
            get
            {
                Initialize();
                return m_CheckTime;
            }
            protected set
            {
                m_CheckTime = value;
            }
        }
        public int SkillCount
        {
            get
            {
                Initialize();
                return m_SkillCount;
            }
            protected set
            {
                m_SkillCount = value;
            }
        }
        public int SkillWave
        {
            get
            {
                // Within this class, changed after loading only by SetSkillWave, which also writes
                // the stored entry.
                Initialize();
                return m_SkillWave;
            }
            protected set
            {
                m_SkillWave = value;
            }
        }
        public Fix64 SkillWaveTime
        {
            get
            {
                Initialize();
                return m_SkillWaveTime;
            }
            protected set
            {
                m_SkillWaveTime = value;
            }
        }
        public Fix64[] SkillWaveOffset
        {
            get
            {
                // After SetSkillWaveOffset, this returns the very array the caller passed in.
                Initialize();
                return m_SkillWaveOffset;
            }
            protected set
            {
                m_SkillWaveOffset = value;
            }
        }
        // 作用范围
        public Fix64 Area
        {
            get
            {
                Initialize();
                return m_Area;
            }
            protected set
            {
                m_Area = value;
            }
        }
        // 技能半径连锁判断时真实范围
        public Fix64 RealArea
        {
            get
            {
                Initialize();
                return m_RealArea;
            }
            protected set
            {
                m_RealArea = value;
            }
        }
        // 技能触发半径
        public Fix64 TriggerArea
        {
            get
            {
                Initialize();
                return m_TriggerArea;
            }
            protected set
            {
                m_TriggerArea = value;
            }
        }
        // 模式属性:1.技能生效+
        public int Attr
        {
            get
            {
                Initialize();
                return m_Attr;
            }
            protected set
            {
                m_Attr = value;
            }
        }
        // 攻击相关
        public Fix64 LadderDamage
        {
            get
            {
                Initialize();
                return m_LadderDamage;
            }
            protected set
            {
                m_LadderDamage = value;
            }
        }
        public Fix64 DamagePercent
        {
            get
            {
                // SetDamagePercent changes this on whatever instance it is called on, so a per-use
                // change belongs on a TempSkill copy.
                Initialize();
                return m_DamagePercent;
            }
            protected set
            {
                m_DamagePercent = value;
            }
        }
        public Fix64 GrowDamamgePercent
        {
            get
            {
                Initialize();
                return m_GrowDamamgePercent;
            }
            protected set
            {
                m_GrowDamamgePercent = value;
            }
        }
        public Fix64 LimitDamagePercent
        {
            get
            {
                Initialize();
                return m_LimitDamagePercent;
            }
            protected set
            {
                m_LimitDamagePercent = value;
            }
        }
        public Fix64 CheckDamge
        {
            get
            {
                Initialize();
                return m_CheckDamge;
            }
            protected set
            {
                m_CheckDamge = value;
            }
        }
        // 触发时生效属性
        public int TriggerAttr
        {
            get
            {
                Initialize();
                return m_TriggerAttr;
            }
            protected set
            {
                m_TriggerAttr = value;
            }
        }
        // 触发其他参数
        public Fix64 OtherValue
        {
            get
            {
                // Changed after loading only by SetOtherValue within this class; GrowOtherValue
                // and LimitOtherValue are not touched by it.
                Initialize();
                return m_OtherValue;
            }
            protected set
            {
                m_OtherValue = value;
            }
        }
        // 时提升
        public Fix64 GrowOtherValue
        {
            get
            {
                Initialize();
                return m_GrowOtherValue;
            }
            protected set
            {
                m_GrowOtherValue = value;
            }
        }
        // 上限
        public Fix64 LimitOtherValue
        {
            get
            {
                Initialize();
                return m_LimitOtherValue;
            }
            protected set
            {
                m_LimitOtherValue = value;
            }
        }
        // 技能子类型
        public SkillSubType SkillSubType
        {
            get
            {
                // Loaded through QueryEnum and replaceable by SetSkillSubType.
                Initialize();
                return m_SkillSubType;
            }
            protected set
            {
                m_SkillSubType = value;
            }
        }
        // 战斗服使用的BuffId
        public int Buffs
        {
            get
            {
                Initialize();
                return m_Buffs;
            }
            protected set
            {
                m_Buffs = value;
            }
        }
        // 治疗量(双由value和growValue组成)
        public Fix64 Value
        {
            get
            {
                // Stored as Fix64 even when set through SetValue's int.
                Initialize();
                return m_Value;
            }
            protected set
            {
                m_Value = value;
            }
        }
        // 属性
        public int ValueAttr
        {
            get
            {
                Initialize();
                return m_ValueAttr;
            }
            protected set
            {
                m_ValueAttr = value;
            }
        }
        // 属性
        public int PropAttr
        {
            get
            {
                Initialize();
                return m_PropAttr;
            }
            protected set
            {
                m_PropAttr = value;
            }
        }
        // 属性
        public int AreaAttr
        {
            get
            {
                Initialize();
                return m_AreaAttr;
            }
            protected set
            {
                m_AreaAttr = value;
            }
        }
        // 属性
        public int DamagePercentAttr
        {
            get
            {
                Initialize();
                return m_DamagePercentAttr;
            }
            protected set
            {
                m_DamagePercentAttr = value;
            }
        }
        // 属性
        public int LastTimeAttr
        {
            get
            {
                Initialize();
                return m_LastTimeAttr;
            }
            protected set
            {
                m_LastTimeAttr = value;
            }
        }
        // 增幅层数属性
        public int MaxCountAttr
        {
            get
            {
                Initialize();
                return m_MaxCountAttr;
            }
            protected set
            {
                m_MaxCountAttr = value;
            }
        }
        // Boss转阶段技能
        public DData BuffOther
        {
            get
            {
                // Nested data: AddDB merges it key by key, and Copy carries it through the deep
                // copy of DB.
                Initialize();
                return m_BuffOther;
            }
            protected set
            {
                m_BuffOther = value;
            }
        }
        // 技能结束时机(仅BufffOnHit类型有效)
        public int EndBuff
        {
            get
            {
                Initialize();
                return m_EndBuff;
            }
            protected set
            {
                m_EndBuff = value;
            }
        }
        // 如果是,打断当前Action
        public bool IsHandle
        {
            get
            {
                Initialize();
                return m_IsHandle;
            }
            protected set
            {
                m_IsHandle = value;
            }
        }
        // 如果是大范围,主作用目标位置为战场位置，且需要提供前置条件
        public bool IsBigArea
        {
            get
            {
                Initialize();
                return m_IsBigArea;
            }
            protected set
            {
                m_IsBigArea = value;
            }
        }
        // 是否范围连锁buff
        public bool AreaBuff
        {
            get
            {
                Initialize();
                return m_AreaBuff;
            }
            protected set
            {
                m_AreaBuff = value;
            }
        }

        // 下一个技能id，当RefTriggerType == SummonSkill有值
        public int SummonId
        {
            get
            {
                // Replaceable by SetSummonId, which also writes the stored SummonId entry.
                Initialize();
                return m_SummonId;
            }
            protected set
            {
                m_SummonId = value;
            }
        }
        // 召唤信息组
        public int[] SummonIds
        {
            get
            {
                Initialize();
                return m_SummonIds;
            }
            protected set
            {
                m_SummonIds = value;
            }
        }
        // 召唤数量
        public int SummonNum
        {
            get
            {
                Initialize();
                return m_SummonNum;
            }
            protected set
            {
                m_SummonNum = value;
            }
        }
        // 召唤数量变化值
        public int SummonGrowNum
        {
            get
            {
                Initialize();
                return m_SummonGrowNum;
            }
            protected set
            {
                m_SummonGrowNum = value;
            }
        }
        // 召唤数量上限
        public int SummonLimitNum
        {
            get
            {
                Initialize();
                return m_SummonLimitNum;
            }
            protected set
            {
                m_SummonLimitNum = value;
            }
        }
        // 场上最大召唤数量
        public int SummonUpper
        {
            get
            {
                Initialize();
                return m_SummonUpper;
            }
            protected set
            {
                m_SummonUpper = value;
            }
        }
        // 召唤生存时间
        public Fix64 SummonTime
        {
            get
            {
                Initialize();
                return m_SummonTime;
            }
            protected set
            {
                m_SummonTime = value;
            }
        }
        // 召唤时间变化值
        public Fix64 SummonGrowTime
        {
            get
            {
                Initialize();
                return m_SummonGrowTime;
            }
            protected set
            {
                m_SummonGrowTime = value;
            }
        }
        // 召唤时间上限
        public Fix64 SummonLimitTime
        {
            get
            {
                Initialize();
                return m_SummonLimitTime;
            }
            protected set
            {
                m_SummonLimitTime = value;
            }
        }
        // 召唤体继承血量比,召唤时的作用目标,副属性不符合设计,看在换表的份上
        public Fix64 SummonHpPercent
        {
            get
            {
                Initialize();
                return m_SummonHpPercent;
            }
            protected set
            {
                m_SummonHpPercent = value;
            }
        }
        // 召唤站位
        public int[] SummonRows
        {
            get
            {
                Initialize();
                return m_SummonRows;
            }
            protected set
            {
                m_SummonRows = value;
            }
        }
        // 召唤体入场演出动作
        public string SummonAnim
        {
            get
            {
                Initialize();
                return m_SummonAnim;
            }
            protected set
            {
                m_SummonAnim = value;
            }
        }
        // 移动速度
        public Fix64 MoveSpeed
        {
            get
            {
                Initialize();
                return m_MoveSpeed;
            }
            protected set
            {
                m_MoveSpeed = value;
            }
        }
        // 自瞄初速度
        public Fix64 AMoveSpeed
        {
            get
            {
                Initialize();
                return m_AMoveSpeed;
            }
            protected set
            {
                m_AMoveSpeed = value;
            }
        }
        // 击退距离
        public Fix64 HitBackDist
        {
            get
            {
                Initialize();
                return m_HitBackDist;
            }
            protected set
            {
                m_HitBackDist = value;
            }
        }
        // 发射方式
        public int ShootType
        {
            get
            {
                Initialize();
                return m_ShootType;
            }
            protected set
            {
                m_ShootType = value;
            }
        }
        // 发射弹头数
        public int ShootCount
        {
            get
            {
                Initialize();
                return m_ShootCount;
            }
            protected set
            {
                m_ShootCount = value;
            }
        }
        // 发射时间间隔
        public Fix64 ShootInterval
        {
            get
            {
                Initialize();
                return m_ShootInterval;
            }
            protected set
            {
                m_ShootInterval = value;
            }
        }
        // 飞行速度
        public Fix64 ShootSpeed
        {
            get
            {
                Initialize();
                return m_ShootSpeed;
            }
            protected set
            {
                m_ShootSpeed = value;
            }
        }
        // 远程伤害
        public int DistDamage
        {
            get
            {
                Initialize();
                return m_DistDamage;
            }
            protected set
            {
                m_DistDamage = value;
            }
        }
        // 远程伤害范围
        public Fix64 DistArea
        {
            get
            {
                Initialize();
                return m_DistArea;
            }
            protected set
            {
                m_DistArea = value;
            }
        }
        // 额外后退距离
        public int BackDamage
        {
            get
            {
                // Replaceable by SetBackDamage, which also writes the stored entry.
                Initialize();
                return m_BackDamage;
            }
            protected set
            {
                m_BackDamage = value;
            }
        }
        // 相邻目标伤害比
        public Fix64 AroundDamage
        {
            get
            {
                Initialize();
                return m_AroundDamage;
            }
            protected set
            {
                m_AroundDamage = value;
            }
        }
        // 战场其他单位易见度范围
        public DData Other
        {
            get
            {
                // Nested data read through QueryDataS, which AddDB merges key by key like
                // BuffOther.
                Initialize();
                return m_Other;
            }
            protected set
            {
                m_Other = value;
            }
        }
        // 随机范围-随机范围半径
        public bool IsRandom
        {
            get
            {
                Initialize();
                return m_IsRandom;
            }
            protected set
            {
                m_IsRandom = value;
            }
        }
        // 释放对空伤害
        public Fix64 AirDamagePercent
        {
            get
            {
                Initialize();
                return m_AirDamagePercent;
            }
            protected set
            {
                m_AirDamagePercent = value;
            }
        }
        public Fix64 CastleDamagePercent
        {
            get
            {
                Initialize();
                return m_CastleDamagePercent;
            }
            protected set
            {
                m_CastleDamagePercent = value;
            }
        }
        // 范围击退基础距离
        public Fix64 RangeHitBack
        {
            get
            {
                Initialize();
                return m_RangeHitBack;
            }
            protected set
            {
                m_RangeHitBack = value;
            }
        }
        // 独立CD后覆盖伤
        public Fix64 OverlayDamage
        {
            get
            {
                Initialize();
                return m_OverlayDamage;
            }
            protected set
            {
                m_OverlayDamage = value;
            }
        }
        //叠加阈值持续性伤害
        public Fix64 TimeDamage
        {
            get
            {
                Initialize();
                return m_TimeDamage;
            }
            protected set
            {
                m_TimeDamage = value;
            }
        }
        // 技能暴击
        public int SkillCrit
        {
            get
            {
                Initialize();
                return m_SkillCrit;
            }
            protected set
            {
                m_SkillCrit = value;
            }
        }
        // 低于百分比提升伤害
        public Fix64 DeepToLowHp
        {
            get
            {
                Initialize();
                return m_DeepToLowHp;
            }
            protected set
            {
                m_DeepToLowHp = value;
            }
        }
        public Fix64 DeepToLowHpValue
        {
            get
            {
                Initialize();
                return m_DeepToLowHpValue;
            }
            protected set
            {
                m_DeepToLowHpValue = value;
            }
        }
        // 技能连动
        public Fix64 ComboProb
        {
            get
            {
                Initialize();
                return m_ComboProb;
            }
            protected set
            {
                m_ComboProb = value;
            }
        }
        public int ComboMax
        {
            get
            {
                Initialize();
                return m_ComboMax;
            }
            protected set
            {
                m_ComboMax = value;
            }
        }
        public Fix64 ComboDamage
        {
            get
            {
                Initialize();
                return m_ComboDamage;
            }
            protected set
            {
                m_ComboDamage = value;
            }
        }
        // 技能可能附带群攻伤害
        public int RelativeSkill
        {
            get
            {
                Initialize();
                return m_RelativeSkill;
            }
            protected set
            {
                m_RelativeSkill = value;
            }
        }
        public int RelativeSkill2
        {
            get
            {
                Initialize();
                return m_RelativeSkill2;
            }
            protected set
            {
                m_RelativeSkill2 = value;
            }
        }
        // 技能特效预制
        public string MagicPrefab
        {
            get
            {
                // RefreshResList adds this path, together with HeadEffect, HitMagic, EndMagic,
                // FullUI and every MagicPrefabs entry, to a resource list.
                Initialize();
                return m_MagicPrefab;
            }
            protected set
            {
                m_MagicPrefab = value;
            }
        }
        // 技能特效预制组
        public string[] MagicPrefabs
        {
            get
            {
                // RefreshResList walks this array by index, so it must be non-null when that
                // method runs.
                Initialize();
                return m_MagicPrefabs;
            }
            protected set
            {
                m_MagicPrefabs = value;
            }
        }
        // 技能特效缩放
        public Fix64 MagicScale
        {
            get
            {
                Initialize();
                return m_MagicScale;
            }
            protected set
            {
                m_MagicScale = value;
            }
        }
        // 特效位置挂载点
        public int MagicPlace
        {
            get
            {
                Initialize();
                return m_MagicPlace;
            }
            protected set
            {
                m_MagicPlace = value;
            }
        }
        // 特效位置偏移
        public Fix64[] MagicOffset
        {
            get
            {
                Initialize();
                return m_MagicOffset;
            }
            protected set
            {
                m_MagicOffset = value;
            }
        }
        // 技能释放中心点
        public SkillReleasePos SkillReleasePos
        {
            get
            {
                Initialize();
                return m_SkillReleasePos;
            }
            protected set
            {
                m_SkillReleasePos = value;
            }
        }
        // 技能是m_MagicPrefab的持续时间
        public Fix64 MagicTime
        {
            get
            {
                Initialize();
                return m_MagicTime;
            }
            protected set
            {
                m_MagicTime = value;
            }
        }
        // 头部特效
        public string HeadEffect
        {
            get
            {
                Initialize();
                return m_HeadEffect;
            }
            protected set
            {
                m_HeadEffect = value;
            }
        }
        // 受击特效
        public string HitMagic
        {
            get
            {
                Initialize();
                return m_HitMagic;
            }
            protected set
            {
                m_HitMagic = value;
            }
        }
        // 结束命中
        public string EndMagic
        {
            get
            {
                Initialize();
                return m_EndMagic;
            }
            protected set
            {
                m_EndMagic = value;
            }
        }
        // 演出UI路径
        public string FullUI
        {
            get
            {
                Initialize();
                return m_FullUI;
            }
            protected set
            {
                m_FullUI = value;
            }
        }
        // 演出发射音效
        public int ShootSound
        {
            get
            {
                Initialize();
                return m_ShootSound;
            }
            protected set
            {
                m_ShootSound = value;
            }
        }
        // 演出命中音效
        public int HitSound
        {
            get
            {
                Initialize();
                return m_HitSound;
            }
            protected set
            {
                m_HitSound = value;
            }
        }
        // 演出结束音效
        public int EndSound
        {
            get
            {
                Initialize();
                return m_EndSound;
            }
            protected set
            {
                m_EndSound = value;
            }
        }
        // 演出攻击动作
        public int AttackAnim
        {
            get
            {
                Initialize();
                return m_AttackAnim;
            }
            protected set
            {
                m_AttackAnim = value;
            }
        }
        // 技能动画是攻击动作持续时间
        public Fix64 AtkAnimTime
        {
            get
            {
                Initialize();
                return m_AtkAnimTime;
            }
            protected set
            {
                m_AtkAnimTime = value;
            }
        }
        // 攻击延时发动钩子
        public Fix64 DelayTime
        {
            get
            {
                // Replaceable by SetDelayTime, and reloaded from stored data whenever Initialize
                // runs again.
                Initialize();
                return m_DelayTime;
            }
            protected set
            {
                m_DelayTime = value;
            }
        }
    }
}
