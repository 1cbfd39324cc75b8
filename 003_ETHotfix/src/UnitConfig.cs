/*
 * Holds one unit row of a config table and exposes its columns as typed properties. Every public
 * property getter calls Initialize first; the first call reads each column by name through the
 * base type's Query helpers into the protected m_ fields and then calls base.Initialize, while
 * later calls return false at once. OnInitialized runs the base hook, fills defaults for
 * GrowConfig and FloorAI and derives IsCastle, IsHero and IsComponent from UnitType. The other
 * methods are read-only lookups over those values: stat lookup by name, attribute immunity by
 * skill id, classification by race and ExQuality, and item ids derived from Id.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class UnitConfig : IConfig
    {
        /// <summary>
        /// Unit ids for specific rows, exposed as named constants; nothing inside this class reads
        /// them.
        /// </summary>
        public const int Default = 12002;
        public const int RaceCastle = 29002;
        public const int RaceBottom = 29302;
        public const int Sandworm = 21010;

        public const int Castle = 90001;
        public const int AbyssCastle = 90100;
        public const int HomeGuardCastle = 90200;

        public const int Army = 91001;
        public const int NewArmy = 91011;


        /// <summary>
        /// Backing fields for the column properties below; in this class they are written only by
        /// Initialize, and for GrowConfig and FloorAI also by OnInitialized, always through the
        /// protected setters, so a field stays at its default until the first property read loads
        /// the row.
        /// </summary>
        protected string m_Heading; // 统帅图像
        protected string m_Name; // 名称
        protected UnitRace m_UnitRace; // 种族
        protected UnitJob m_UnitJob; // 职业
        protected UnitAttr m_UnitAttr; // 武将属性
        protected int m_Sex; // 性别（1男 2女 3中性）
        protected int m_UnitLocate; // 所属（0=无 1=愁苦街 2=裂行城）
        /// <summary>
        /// Cast directly to UnitQuality by GetUnitQuality, so its numbers must match that enum's
        /// values.
        /// </summary>
        protected int m_Quality; // 武将品质
        /// <summary>
        /// SS and SSS here override the plain Quality in GetUnitQuality and select the SS or SSS
        /// branches in GetUnitForce and GetUnitExDrawType; any non-zero value is also one of the
        /// two conditions in HasHoly.
        /// </summary>
        protected ExQuality m_ExQuality; // 武将附加品质
        protected int m_LuckValue; // 幸运值
        protected int m_Appoint; // 转职

        protected int m_PowerSort; // 战力排序
        /// <summary>
        /// A zero in the table is replaced by this row's own Id in OnInitialized.
        /// </summary>
        protected int m_GrowConfig; // 成长配置
        protected UnitType m_UnitType; // 武将类型
        protected MonsterType m_MonsterType; // 怪物类型

        protected int m_UnitSite; // 部署位置
        protected int m_UnitAI; // 武将ai
        /// <summary>
        /// A missing or empty column is replaced in OnInitialized by the shared static FloorAIs
        /// array.
        /// </summary>
        protected int[] m_FloorAI; // 战斗楼层ai配置
        protected int m_UnitAtkType; // 兵种类型
        protected bool m_IsSummon; // 是否召唤物
        protected bool m_IsMiddle; // 怪物种族是否为中层
        protected Fix64 m_Value; // 价值
        protected Fix64 m_Value2; // 价值2
        /// <summary>
        /// Chooses between Atn and Int when GetValue is asked for SummonDamage.
        /// </summary>
        protected AtkType m_AtkType; // 攻击类型
        protected int m_Hp; // 生命
        protected int m_Atn; // 攻击
        protected int m_Int; // 法术
        protected Fix64 m_Def; // 物防
        protected Fix64 m_Res; // 魔抗
        protected Fix64 m_HitValue; // 命中
        protected Fix64 m_DodgeValue; // 闪避
        protected Fix64 m_Block; // 格挡几率
        protected Fix64 m_BreakBlock; // 破格挡几率
        protected Fix64 m_HarmRatio; // 伤害吸收
        protected int m_Fire; // 异常状态--灼烧
        protected int m_Frozen; // 异常状态--寒冷
        protected int m_Electric; // 异常状态--电击
        protected int m_Poison; // 异常状态--魔爆
        protected int m_FireResist; // 异常状态--灼烧抗性
        protected int m_FrozenResist; // 异常状态--寒冷抗性
        protected int m_ElectricResist; // 异常状态--电击抗性
        protected int m_PoisonResist; // 异常状态--魔爆抗性
        protected MoveType m_MoveType; // 移动方式
        protected Fix64 m_AtkSpeed; // 攻击速度
        protected Fix64 m_Speed; // 移动速度
        protected Fix64 m_ArrowSpeed; // 飞行速度
        protected int m_Crit; // 暴击
        protected Fix64 m_AtkArea; // 攻击范围
        protected bool m_IsClose; // 是否近攻
        protected Fix64 m_HitSputArea; // 打击喷溅范围
        protected Fix64 m_HitSputDamage; // 打击喷溅伤害系数
        protected Fix64 m_SputArea; // 喷溅范围(范围伤害范围)
        protected Fix64 m_SputDamage; // 喷溅伤害系数(范围伤害系数)
        protected int m_AtkCount; // 攻击次数
        protected int m_AtkWave; // 攻击波数
        protected Fix64 m_WaveTime; // 波数间隔（单位秒）
        protected bool m_RandomAtk; // 是否随机攻击
        /// <summary>
        /// Also scanned by GetAttrImmunity for the id produced by GetImmunityId.
        /// </summary>
        protected int[] m_Skills; // 普通技能
        protected int[] m_Buffs; // 初始化时自带的buff
        protected int m_AtkSite; // 攻击站位 1=前 2=中 3=后
        protected int m_Hatred; // 仇恨值
        protected bool m_Defy; // 是否无视仇恨
        protected int m_HatredPvP; // PvP仇恨值
        protected bool m_DefyPvP; // PvP是否无视仇恨
        protected int m_KillGold; // 击杀金币
        protected int m_KillExp; // 击杀经验
        protected int m_Child; // 该单位对应的迷你模型
        protected int m_Num; // 武将数量
        protected int m_MaxNum; // 最大数量	
        protected Fix64 m_RangeHitBack; // 远程攻击时，近战目标的击飞距离				
        protected int[] m_RandomAttrs; // 随机属性出现概率（依次是物攻，法术，物防，魔抗，HP，命中，暴击
        protected string[] m_ArrowPrefabs; // 飞行道具
        protected string m_Model; // 模型名字
        protected float m_Scale; // 缩放参数
        protected int[] m_Color; // 模型颜色	
        protected float m_UIScale; // UI显示缩放参数
        protected float m_PreScale; // 战报界面模型缩放参数
        protected float[] m_ModelOffset; // 模型偏移
        protected float[] m_UIModelOffset; // UI模型偏移
        protected bool m_HideModel; // 隐藏模型
        protected string m_Skin; // 皮肤
        protected string[] m_AllModel; // 所有模型
        protected string m_Panel; // 战斗界面
        protected bool m_ArrowStatic; // 是否不指向目标，固定不适合旋转
        /// <summary>
        /// Muzzle, ArrowPrefab, HitMagic and FallMagic are the four names RefreshResList adds to a
        /// caller's resource list.
        /// </summary>
        protected string m_Muzzle; // 玩家攻击点
        protected string m_ArrowPrefab; // 攻击点特效/飞行特效
        protected Fix64[] m_ArrowOffset; // 攻击点偏移(玩家与武将处于战斗状态的时候的土坛个偏移特效)  玩家身上是士兵 士兵身上是武将
        protected Fix64 m_AtkAnimTime; // 攻击动作时间
        protected Fix64 m_ArrowHitTime; // 飞行时间
        protected float m_ArrowStayTime; // 特效停留时间
        protected int m_AtkSound; // 攻击音效
        protected int m_HitSound; // 受击音效
        protected string m_HitMagic; // 打击特效
        protected string m_FallMagic; // 落地特效
        protected int m_AtkAnimCount; // 攻击动作数量
        protected int m_WordNum; // 口头禅数量
        protected Fix64 m_HpOffset; // 血条偏移
        protected Fix3 m_HeadOffset; // 头部偏移
        protected Fix3 m_CenterOffset; // 胸部偏移
        protected Fix3 m_HitedOffset; // 受击偏移
        protected float m_ShadowScale; // 影子缩放
        protected float m_HitScale; // 受击缩放
        protected Fix64 m_BodyWidth; // 身体直径，若为0则会取index+1的身体直径
        protected bool m_NoNewEnemy; // 是否不会接敌
        /// <summary>
        /// Holds extra keyed values; IsLimitDraw reads its LimitDraw key and GetIsMiddle its Middle
        /// key, both with false as the default.
        /// </summary>
        protected DData m_Other; // 特殊条件放置这个里面
        protected bool m_Disable; // 取消默认右下角特效
        protected bool m_Atlas; // 布图
        protected bool m_IsShowSign; // 是否显示标记 过期后不显示
        protected bool m_NoDisplace; // 不被击飞
        protected int[] m_RecommendSite; // 推荐站位
        protected int[] m_Labels; // 模型标签
        protected int m_Size; // 占位大小(攻击范围判断)
        protected int[] m_Randar; // 随机雷达数值
        protected int m_Push; // 物理推力

        /// <summary>
        ///是否城堡
        /// </summary>
        public bool IsCastle { get; private set; }

        /// <summary>
        ///是否英雄
        /// </summary>
        public bool IsHero { get; private set; }

        /// <summary>
        ///寄灵兽脚下是否带融合动效
        /// </summary>
        public bool IsComponent { get; private set; }

        /// <summary>
        ///限时武将
        /// </summary>
        public bool IsLimitDraw
        {
            // Evaluated on every access rather than cached; reading Other goes through its getter,
            // so this also triggers Initialize.
            get
            {
                return Other.QueryBoolean("LimitDraw", false);
            }
        }


        /// <summary>
        /// Runs the base hook, then applies the defaults and derived flags that depend on loaded
        /// columns. IsCastle, IsHero and IsComponent are plain auto-properties, not lazily loaded,
        /// so they read false until this method has run.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Example: a row with Id 12002 and GrowConfig 0 ends up with GrowConfig 12002; a
            // non-zero value is kept as read.
            if (GrowConfig == 0)
            {
                GrowConfig = Id;
            }

            // These flags are computed once here and do not follow later changes to UnitType.
            IsCastle = UnitType == UnitType.Castle;
            // Guard and Charger both count as heroes; every other type, including Castle, does
            // not.
            IsHero = UnitType == UnitType.Guard || UnitType == UnitType.Charger;
            // Army, Armor, Amplifier and Turret are the four types that set IsComponent.
            IsComponent = UnitType == UnitType.Army || UnitType == UnitType.Armor || UnitType == UnitType.Amplifier || UnitType == UnitType.Turret;
            // Both null and zero-length arrays fall back to FloorAIs. The default is assigned by
            // reference, so every config that fell back shares one array instance, and writing an
            // element through one of them changes it for all.
            if (FloorAI == null || FloorAI.Length == 0) FloorAI = FloorAIs;
        }

        /// <summary>
        /// Public, static and mutable: reassigning it changes the default only for configs whose
        /// OnInitialized runs afterwards, since earlier ones keep the array they already received.
        /// </summary>
        public static int[] FloorAIs = { 1, 2, 3 };

        /// <summary>
        /// Clears the base type's m_HasBonus flag for every unit config at construction, before any
        /// column is loaded.
        /// </summary>
        public UnitConfig()
        {
            m_HasBonus = false;
        }

        #region 获取数值

        ///<summary>
        ///获取武将基础属性（类型：生命|物攻|法攻|物防|魔抗）
        ///</summary>
        public Fix64 GetValue(string type)
        {
            // Maps a stat name to this unit's base value. The comparison is exact and
            // case-sensitive, and each Summon-prefixed alias returns the same base stat as its
            // plain counterpart, e.g. SummonHpPercent returns Hp unchanged, not a percentage of
            // it. Int columns are converted to Fix64; Fix64 columns are returned as stored.
            Fix64 value = Fix64.zero;
            // SummonDamage is resolved before the switch because it depends on AtkType: with Atn
            // 300, Int 120 and a Physical AtkType it returns 300, and with any other AtkType it
            // returns 120.
            if (type == "SummonDamage")
            {
                return (Fix64)(AtkType == ETModel.AtkType.Physical ? Atn : Int);
            }

            switch (type)
            {
                case "Hp":
                case "SummonHpPercent":
                    {
                        value = (Fix64)Hp;
                    }
                    break;
                case "Atn":
                    {
                        value = (Fix64)Atn;
                    }
                    break;
                case "Int":
                    {
                        value = (Fix64)Int;
                    }
                    break;
                case "Def":
                case "SummonDefPercent":
                    {
                        value = Def;
                    }
                    break;
                case "Res":
                case "SummonResPercent":
                    {
                        value = Res;
                    }
                    break;
                case "Crit":
                case "SummonCrit":
                    {
                        value = (Fix64)Crit;
                    }
                    break;
                case "AtkSpeed":
                case "SummonAtkSpeed":
                    {
                        value = AtkSpeed;
                    }
                    break;
                case "HitValue":
                case "SummonHit":
                    {
                        value = HitValue;
                    }
                    break;
                case "DodgeValue":
                case "SummonDodge":
                    {
                        value = DodgeValue;
                    }
                    break;
                // BreakBlock, HarmRatio and the elemental columns have no case here and fall to
                // the default.
                case "Block":
                    {
                        value = Block;
                    }
                    break;
                // Any name not listed, including null, a different letter case or a name such as
                // Speed, yields Fix64.hundred rather than zero, so an unknown name is not
                // signalled to the caller.
                default:
                    {
                        value = Fix64.hundred;
                    }
                    break;
            }
            return value;
        }

        #endregion

        /// <summary>
        /// 是否是属性免疫技能
        /// </summary>
        /// <returns></returns>
        public bool IsImmunitySkill(int skillId)
        {
            // Matches the inclusive range 2100001 to 2100004, four ids in all; it reads no
            // instance state, so the result is the same for every unit.
            return skillId >= 2100001 && skillId <= 2100004;
        }

        public int GetImmunityId(UnitAttr attr)
        {
            // Maps an attribute value to its immunity skill id: value 1 gives 2100001 and value 4
            // gives 2100004, the ends of the IsImmunitySkill range. GetAttrImmunity rejects 0
            // before calling this; otherwise it would look for 2100000.
            return 2100001 + ((int)attr - 1);
        }

        public bool GetAttrImmunity(UnitAttr attr)
        {
            // Returns false when the row has no Skills array or the attribute is 0, before any id
            // is computed.
            if (Skills == null || attr == 0) return false;

            int target = GetImmunityId(attr);

            // Linear scan over Skills; the first match returns true, so duplicates in the column
            // make no difference.
            for (int i = 0; i < Skills.Length; i++)
            {
                if (Skills[i] == target) return true;
            }

            return false;
        }

        public UnitForce GetUnitForce()
        {
            // Race is checked first: a Demigod or Darkin unit maps to Dimming even when its
            // ExQuality is SS or SSS. Only races outside the three listed fall through to the
            // ExQuality checks, with Common for anything other than SS or SSS.
            switch (UnitRace)
            {
                case UnitRace.Demigod:
                case UnitRace.Darkin:
                    return UnitForce.Dimming;
                case UnitRace.OtherWorld:
                    return UnitForce.Otherworld;
                default:
                    if (ExQuality == ExQuality.SS) return UnitForce.CommonSS;
                    if (ExQuality == ExQuality.SSS) return UnitForce.CommonSSS;
                    return UnitForce.Common;
            }
        }

        public UnitQuality GetUnitQuality()
        {
            // SS and SSS override the base Quality; otherwise the int Quality column is cast
            // straight to UnitQuality, so an out-of-range number yields an undefined enum value
            // rather than an error.
            if (ExQuality == ExQuality.SS) return UnitQuality.OrangeSS;
            if (ExQuality == ExQuality.SSS) return UnitQuality.OrangeSSS;
            return (UnitQuality)Quality;
        }

        public ExDrawType GetUnitExDrawType()
        {
            // Same precedence as GetUnitForce: Demigod and Darkin return Dimming before ExQuality
            // is looked at. OtherWorld has no case here, so it is classified by ExQuality like any
            // other race.
            switch (UnitRace)
            {
                case UnitRace.Demigod:
                case UnitRace.Darkin:
                    return ExDrawType.Dimming;
            }

            if (ExQuality == ExQuality.SS) return ExDrawType.SS;
            if (ExQuality == ExQuality.SSS) return ExDrawType.SSS;
            return ExDrawType.None;
        }

        public bool IsMatchExDrawType(ExDrawType exDrawType)
        {
            bool isMatch = false;
            // All matches every unit, including those whose own type is None; any other value must
            // equal GetUnitExDrawType exactly.
            if (exDrawType == ExDrawType.All)
            {
                isMatch = true;
            }
            else
            {
                isMatch = GetUnitExDrawType() == exDrawType;
            }

            return isMatch;
        }

        public bool IsSS()
        {
            return ExQuality == ExQuality.SS;
        }

        public bool IsSSS()
        {
            return ExQuality == ExQuality.SSS;
        }

        /// <summary>
        /// 获取武将是否中层
        /// </summary>
        /// <returns></returns>
        public bool GetIsMiddle()
        {
            // True if either the IsMiddle column or the Middle key in Other is set; the column is
            // read first, and Other is queried only when it is false.
            return IsMiddle || Other.QueryBoolean("Middle", false);
        }

        /// <summary>
        /// 神炉：血池
        /// 统帅：星座
        /// 武将：王座
        /// 符文：神器
        /// </summary>
        /// <returns></returns>

        public bool HasThrone()
        {
            // Returns true for every unit regardless of its columns.
            return true;
        }

        public bool HasHoly()
        {
            // The type is written as ETHotfix.Quality because the Quality property would otherwise
            // hide it inside this class. Both the rank test on Quality and a non-zero ExQuality
            // are required.
            return Quality.IsQualityGreaterOrEqual(ETHotfix.Quality.Orange) && ExQuality != 0;
        }

        public void RefreshResList(List<string> list, string pref)
        {
            // A null list is ignored. Otherwise the four effect names are handed to
            // ListHelper.AddEx with the same prefix, in the order Muzzle, ArrowPrefab, HitMagic,
            // FallMagic; how empty names are treated is up to AddEx.
            if (list == null) return;
            ListHelper.AddEx(list, Muzzle, pref);
            ListHelper.AddEx(list, ArrowPrefab, pref);
            ListHelper.AddEx(list, HitMagic, pref);
            ListHelper.AddEx(list, FallMagic, pref);
        }

        public bool IsTimeDisable()
        {
            // Asks the item-open table about this unit's Id and inverts the answer, so true means
            // the unit is not enabled there. ItemOpenConfigCategory.Instance must be available
            // when this is called.
            return !ItemOpenConfigCategory.Instance.IsEnable(Id);
        }

        public int GetPieceId()
        {
            // Related ids are built as Id * 100 plus a suffix: 1 here, 2 in GetSpiritId, 3 in
            // GetAdvSpiritId. Example: Id 12002 gives 1200201, 1200202 and 1200203. The arithmetic
            // is int, so Id must be at most 21474836 for the result to fit.
            return Id * 100 + 1;
        }

        public int GetSpiritId()
        {
            return Id * 100 + 2;
        }
        public int GetAdvSpiritId()
        {
            return Id * 100 + 3;
        }
		
        /// <summary>
        /// Each property getter calls Initialize before returning its field, so the first read of
        /// any property loads the whole row; setters are protected and skip that call, which lets
        /// Initialize assign through them without re-entering itself.
        /// </summary>
        public string Heading { get { Initialize(); return m_Heading; } protected set { m_Heading = value; } }

        public string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }

        public UnitRace UnitRace { get { Initialize(); return m_UnitRace; } protected set { m_UnitRace = value; } }

        public UnitJob UnitJob { get { Initialize(); return m_UnitJob; } protected set { m_UnitJob = value; } }

        public UnitAttr UnitAttr { get { Initialize(); return m_UnitAttr; } protected set { m_UnitAttr = value; } }

        public int Sex { get { Initialize(); return m_Sex; } protected set { m_Sex = value; } }

        public int UnitLocate { get { Initialize(); return m_UnitLocate; } protected set { m_UnitLocate = value; } }

        public int Quality { get { Initialize(); return m_Quality; } protected set { m_Quality = value; } }

        public ExQuality ExQuality { get { Initialize(); return m_ExQuality; } protected set { m_ExQuality = value; } }

        public int LuckValue { get { Initialize(); return m_LuckValue; } protected set { m_LuckValue = value; } }

        public int Appoint { get { Initialize(); return m_Appoint; } protected set { m_Appoint = value; } }

        public int PowerSort { get { Initialize(); return m_PowerSort; } protected set { m_PowerSort = value; } }

        public int GrowConfig { get { Initialize(); return m_GrowConfig; } protected set { m_GrowConfig = value; } }

        public UnitType UnitType { get { Initialize(); return m_UnitType; } protected set { m_UnitType = value; } }

        public MonsterType MonsterType { get { Initialize(); return m_MonsterType; } protected set { m_MonsterType = value; } }

        public int UnitSite { get { Initialize(); return m_UnitSite; } protected set { m_UnitSite = value; } }

        public int UnitAI { get { Initialize(); return m_UnitAI; } protected set { m_UnitAI = value; } }

        /// <summary>
        /// May be the shared FloorAIs array after OnInitialized; treat the returned array as
        /// read-only.
        /// </summary>
        public int[] FloorAI { get { Initialize(); return m_FloorAI; } protected set { m_FloorAI = value; } }

        public int UnitAtkType { get { Initialize(); return m_UnitAtkType; } protected set { m_UnitAtkType = value; } }

        public bool IsSummon { get { Initialize(); return m_IsSummon; } protected set { m_IsSummon = value; } }

        public bool IsMiddle { get { Initialize(); return m_IsMiddle; } protected set { m_IsMiddle = value; } }

        public Fix64 Value { get { Initialize(); return m_Value; } protected set { m_Value = value; } }

        public Fix64 Value2 { get { Initialize(); return m_Value2; } protected set { m_Value2 = value; } }

        public ETModel.AtkType AtkType { get { Initialize(); return m_AtkType; } protected set { m_AtkType = value; } }

        public int Hp { get { Initialize(); return m_Hp; } protected set { m_Hp = value; } }

        public int Atn { get { Initialize(); return m_Atn; } protected set { m_Atn = value; } }

        public int Int { get { Initialize(); return m_Int; } protected set { m_Int = value; } }

        public Fix64 Def { get { Initialize(); return m_Def; } protected set { m_Def = value; } }

        public Fix64 Res { get { Initialize(); return m_Res; } protected set { m_Res = value; } }

        public Fix64 HitValue { get { Initialize(); return m_HitValue; } protected set { m_HitValue = value; } }

        public Fix64 DodgeValue { get { Initialize(); return m_DodgeValue; } protected set { m_DodgeValue = value; } }

        public Fix64 Block { get { Initialize(); return m_Block; } protected set { m_Block = value; } }

        public Fix64 BreakBlock { get { Initialize(); return m_BreakBlock; } protected set { m_BreakBlock = value; } }

        public Fix64 HarmRatio { get { Initialize(); return m_HarmRatio; } protected set { m_HarmRatio = value; } }

        public int Fire { get { Initialize(); return m_Fire; } protected set { m_Fire = value; } }

        public int Frozen { get { Initialize(); return m_Frozen; } protected set { m_Frozen = value; } }

        public int Electric { get { Initialize(); return m_Electric; } protected set { m_Electric = value; } }

        public int Poison { get { Initialize(); return m_Poison; } protected set { m_Poison = value; } }

        public int FireResist { get { Initialize(); return m_FireResist; } protected set { m_FireResist = value; } }

        public int FrozenResist { get { Initialize(); return m_FrozenResist; } protected set { m_FrozenResist = value; } }

        public int ElectricResist { get { Initialize(); return m_ElectricResist; } protected set { m_ElectricResist = value; } }

        public int PoisonResist { get { Initialize(); return m_PoisonResist; } protected set { m_PoisonResist = value; } }

        public MoveType MoveType { get { Initialize(); return m_MoveType; } protected set { m_MoveType = value; } }

        public Fix64 AtkSpeed { get { Initialize(); return m_AtkSpeed; } protected set { m_AtkSpeed = value; } }

        public Fix64 Speed { get { Initialize(); return m_Speed; } protected set { m_Speed = value; } }

        public Fix64 ArrowSpeed { get { Initialize(); return m_ArrowSpeed; } protected set { m_ArrowSpeed = value; } }

        public int Crit { get { Initialize(); return m_Crit; } protected set { m_Crit = value; } }

        public Fix64 AtkArea { get { Initialize(); return m_AtkArea; } protected set { m_AtkArea = value; } }

        public bool IsClose { get { Initialize(); return m_IsClose; } protected set { m_IsClose = value; } }

        public Fix64 HitSputArea { get { Initialize(); return m_HitSputArea; } protected set { m_HitSputArea = value; } }

        public Fix64 HitSputDamage { get { Initialize(); return m_HitSputDamage; } protected set { m_HitSputDamage = value; } }

        public Fix64 SputArea { get { Initialize(); return m_SputArea; } protected set { m_SputArea = value; } }

        public Fix64 SputDamage { get { Initialize(); return m_SputDamage; } protected set { m_SputDamage = value; } }

        public int AtkCount { get { Initialize(); return m_AtkCount; } protected set { m_AtkCount = value; } }

        public int AtkWave { get { Initialize(); return m_AtkWave; } protected set { m_AtkWave = value; } }

        public Fix64 WaveTime { get { Initialize(); return m_WaveTime; } protected set { m_WaveTime = value; } }

        public bool RandomAtk { get { Initialize(); return m_RandomAtk; } protected set { m_RandomAtk = value; } }

        /// <summary>
        /// The stored array itself is returned, so GetAttrImmunity and every caller see the same
        /// instance.
        /// </summary>
        public int[] Skills { get { Initialize(); return m_Skills; } protected set { m_Skills = value; } }

        public int[] Buffs { get { Initialize(); return m_Buffs; } protected set { m_Buffs = value; } }

        public int AtkSite { get { Initialize(); return m_AtkSite; } protected set { m_AtkSite = value; } }

        public int Hatred { get { Initialize(); return m_Hatred; } protected set { m_Hatred = value; } }

        public bool Defy { get { Initialize(); return m_Defy; } protected set { m_Defy = value; } }

        public int HatredPvP { get { Initialize(); return m_HatredPvP; } protected set { m_HatredPvP = value; } }

        public bool DefyPvP { get { Initialize(); return m_DefyPvP; } protected set { m_DefyPvP = value; } }

        public int KillGold { get { Initialize(); return m_KillGold; } protected set { m_KillGold = value; } }

        public int KillExp { get { Initialize(); return m_KillExp; } protected set { m_KillExp = value; } }

        public int Child { get { Initialize(); return m_Child; } protected set { m_Child = value; } }

        public int Num { get { Initialize(); return m_Num; } protected set { m_Num = value; } }

        public int MaxNum { get { Initialize(); return m_MaxNum; } protected set { m_MaxNum = value; } }

        public Fix64 RangeHitBack { get { Initialize(); return m_RangeHitBack; } protected set { m_RangeHitBack = value; } }

        public int[] RandomAttrs { get { Initialize(); return m_RandomAttrs; } protected set { m_RandomAttrs = value; } }

        public string[] ArrowPrefabs { get { Initialize(); return m_ArrowPrefabs; } protected set { m_ArrowPrefabs = value; } }

        public string Model { get { Initialize(); return m_Model; } protected set { m_Model = value; } }

        public float Scale { get { Initialize(); return m_Scale; } protected set { m_Scale = value; } }

        public int[] Color { get { Initialize(); return m_Color; } protected set { m_Color = value; } }

        public float UIScale { get { Initialize(); return m_UIScale; } protected set { m_UIScale = value; } }

        public float PreScale { get { Initialize(); return m_PreScale; } protected set { m_PreScale = value; } }

        public float[] ModelOffset { get { Initialize(); return m_ModelOffset; } protected set { m_ModelOffset = value; } }

        public float[] UIModelOffset { get { Initialize(); return m_UIModelOffset; } protected set { m_UIModelOffset = value; } }

        public bool HideModel { get { Initialize(); return m_HideModel; } protected set { m_HideModel = value; } }

        public string Skin { get { Initialize(); return m_Skin; } protected set { m_Skin = value; } }

        public string[] AllModel { get { Initialize(); return m_AllModel; } protected set { m_AllModel = value; } }

        public string Panel { get { Initialize(); return m_Panel; } protected set { m_Panel = value; } }

        public bool ArrowStatic { get { Initialize(); return m_ArrowStatic; } protected set { m_ArrowStatic = value; } }

        public string Muzzle { get { Initialize(); return m_Muzzle; } protected set { m_Muzzle = value; } }

        public string ArrowPrefab { get { Initialize(); return m_ArrowPrefab; } protected set { m_ArrowPrefab = value; } }

        public Fix64[] ArrowOffset { get { Initialize(); return m_ArrowOffset; } protected set { m_ArrowOffset = value; } }

        public Fix64 AtkAnimTime { get { Initialize(); return m_AtkAnimTime; } protected set { m_AtkAnimTime = value; } }

        public Fix64 ArrowHitTime { get { Initialize(); return m_ArrowHitTime; } protected set { m_ArrowHitTime = value; } }

        public float ArrowStayTime { get { Initialize(); return m_ArrowStayTime; } protected set { m_ArrowStayTime = value; } }

        public int AtkSound { get { Initialize(); return m_AtkSound; } protected set { m_AtkSound = value; } }

        public int HitSound { get { Initialize(); return m_HitSound; } protected set { m_HitSound = value; } }

        public string HitMagic { get { Initialize(); return m_HitMagic; } protected set { m_HitMagic = value; } }

        public string FallMagic { get { Initialize(); return m_FallMagic; } protected set { m_FallMagic = value; } }

        public int AtkAnimCount { get { Initialize(); return m_AtkAnimCount; } protected set { m_AtkAnimCount = value; } }

        public int WordNum { get { Initialize(); return m_WordNum; } protected set { m_WordNum = value; } }

        public Fix64 HpOffset { get { Initialize(); return m_HpOffset; } protected set { m_HpOffset = value; } }

        public Fix3 HeadOffset { get { Initialize(); return m_HeadOffset; } protected set { m_HeadOffset = value; } }

        public Fix3 CenterOffset { get { Initialize(); return m_CenterOffset; } protected set { m_CenterOffset = value; } }

        public Fix3 HitedOffset { get { Initialize(); return m_HitedOffset; } protected set { m_HitedOffset = value; } }

        public float ShadowScale { get { Initialize(); return m_ShadowScale; } protected set { m_ShadowScale = value; } }

        public float HitScale { get { Initialize(); return m_HitScale; } protected set { m_HitScale = value; } }

        public Fix64 BodyWidth { get { Initialize(); return m_BodyWidth; } protected set { m_BodyWidth = value; } }

        public bool NoNewEnemy { get { Initialize(); return m_NoNewEnemy; } protected set { m_NoNewEnemy = value; } }

        public DData Other { get { Initialize(); return m_Other; } protected set { m_Other = value; } }

        public bool Disable { get { Initialize(); return m_Disable; } protected set { m_Disable = value; } }

        public bool Atlas { get { Initialize(); return m_Atlas; } protected set { m_Atlas = value; } }

        public bool IsShowSign { get { Initialize(); return m_IsShowSign; } protected set { m_IsShowSign = value; } }

        public bool NoDisplace { get { Initialize(); return m_NoDisplace; } protected set { m_NoDisplace = value; } }

        public int[] RecommendSite { get { Initialize(); return m_RecommendSite; } protected set { m_RecommendSite = value; } }

        public int[] Labels { get { Initialize(); return m_Labels; } protected set { m_Labels = value; } }

        public int Size { get { Initialize(); return m_Size; } protected set { m_Size = value; } }

        public int[] Randar { get { Initialize(); return m_Randar; } protected set { m_Randar = value; } }

        public int Push { get { Initialize(); return m_Push; } protected set { m_Push = value; } }

        /// <summary>
        /// Loads every column of the row on the first call and returns the base result; the order
        /// of assignments does not matter because none of them reads another property.
        /// </summary>
        public override bool Initialize()
        {
            // Returns false on any later call, leaving loaded values untouched; this is the path
            // every property getter takes after the first load.
            if (m_Initialized) return false;

            // Each column is looked up by a key string equal to the property name, so renaming a
            // column means changing the matching string here.
            Heading = QueryString("Heading");
            Name = QueryString("Name");
            UnitRace = QueryEnum<UnitRace>("UnitRace");
            UnitJob = QueryEnum<UnitJob>("UnitJob");
            UnitAttr = QueryEnum<UnitAttr>("UnitAttr");
            Sex = QueryInt("Sex");
            UnitLocate = QueryInt("UnitLocate");
            Quality = QueryInt("Quality");
            ExQuality = QueryEnum<ExQuality>("ExQuality");
            LuckValue = QueryInt("LuckValue");
            Appoint = QueryInt("Appoint");
            PowerSort = QueryInt("PowerSort");
            // Read raw here; a zero is turned into the row's Id by OnInitialized, not by this
            // method.
            GrowConfig = QueryInt("GrowConfig");
            UnitType = QueryEnum<UnitType>("UnitType");
            MonsterType = QueryEnum<MonsterType>("MonsterType");
            UnitSite = QueryInt("UnitSite");
            UnitAI = QueryInt("UnitAI");
            // If this yields null or an empty array, OnInitialized later substitutes FloorAIs.
            FloorAI = QueryIntArrayS("FloorAI");
            UnitAtkType = QueryInt("UnitAtkType");
            IsSummon = QueryBoolean("IsSummon");
            IsMiddle = QueryBoolean("IsMiddle");
            Value = QueryFix64("Value");
            Value2 = QueryFix64("Value2");
            AtkType = QueryEnum<ETModel.AtkType>("AtkType");
            Hp = QueryInt("Hp");
            Atn = QueryInt("Atn");
            Int = QueryInt("Int");
            Def = QueryFix64("Def");
            Res = QueryFix64("Res");
            HitValue = QueryFix64("HitValue");
            DodgeValue = QueryFix64("DodgeValue");
            Block = QueryFix64("Block");
            BreakBlock = QueryFix64("BreakBlock");
            HarmRatio = QueryFix64("HarmRatio");
            Fire = QueryInt("Fire");
            Frozen = QueryInt("Frozen");
            Electric = QueryInt("Electric");
            Poison = QueryInt("Poison");
            FireResist = QueryInt("FireResist");
            FrozenResist = QueryInt("FrozenResist");
            ElectricResist = QueryInt("ElectricResist");
            PoisonResist = QueryInt("PoisonResist");
            MoveType = QueryEnum<MoveType>("MoveType");
            AtkSpeed = QueryFix64("AtkSpeed");
            Speed = QueryFix64("Speed");
            ArrowSpeed = QueryFix64("ArrowSpeed");
            Crit = QueryInt("Crit");
            AtkArea = QueryFix64("AtkArea");
            IsClose = QueryBoolean("IsClose");
            HitSputArea = QueryFix64("HitSputArea");
            HitSputDamage = QueryFix64("HitSputDamage");
            SputArea = QueryFix64("SputArea");
            SputDamage = QueryFix64("SputDamage");
            AtkCount = QueryInt("AtkCount");
            AtkWave = QueryInt("AtkWave");
            WaveTime = QueryFix64("WaveTime");
            RandomAtk = QueryBoolean("RandomAtk");
            Skills = QueryIntArrayS("Skills");
            Buffs = QueryIntArrayS("Buffs");
            AtkSite = QueryInt("AtkSite");
            Hatred = QueryInt("Hatred");
            Defy = QueryBoolean("Defy");
            HatredPvP = QueryInt("HatredPvP");
            DefyPvP = QueryBoolean("DefyPvP");
            KillGold = QueryInt("KillGold");
            KillExp = QueryInt("KillExp");
            Child = QueryInt("Child");
            Num = QueryInt("Num");
            MaxNum = QueryInt("MaxNum");
            RangeHitBack = QueryFix64("RangeHitBack");
            RandomAttrs = QueryIntArrayS("RandomAttrs");
            ArrowPrefabs = QueryStringArrayS("ArrowPrefabs");
            Model = QueryString("Model");
            Scale = QueryFloat("Scale");
            Color = QueryIntArrayS("Color");
            UIScale = QueryFloat("UIScale");
            PreScale = QueryFloat("PreScale");
            ModelOffset = QueryFloatArrayS("ModelOffset");
            UIModelOffset = QueryFloatArrayS("UIModelOffset");
            HideModel = QueryBoolean("HideModel");
            Skin = QueryString("Skin");
            AllModel = QueryStringArrayS("AllModel");
            Panel = QueryString("Panel");
            ArrowStatic = QueryBoolean("ArrowStatic");
            Muzzle = QueryString("Muzzle");
            ArrowPrefab = QueryString("ArrowPrefab");
            ArrowOffset = QueryFix64ArrayS("ArrowOffset");
            AtkAnimTime = QueryFix64("AtkAnimTime");
            ArrowHitTime = QueryFix64("ArrowHitTime");
            ArrowStayTime = QueryFloat("ArrowStayTime");
            AtkSound = QueryInt("AtkSound");
            HitSound = QueryInt("HitSound");
            HitMagic = QueryString("HitMagic");
            FallMagic = QueryString("FallMagic");
            AtkAnimCount = QueryInt("AtkAnimCount");
            WordNum = QueryInt("WordNum");
            HpOffset = QueryFix64("HpOffset");
            HeadOffset = QueryFix3("HeadOffset");
            CenterOffset = QueryFix3("CenterOffset");
            HitedOffset = QueryFix3("HitedOffset");
            ShadowScale = QueryFloat("ShadowScale");
            HitScale = QueryFloat("HitScale");
            BodyWidth = QueryFix64("BodyWidth");
            NoNewEnemy = QueryBoolean("NoNewEnemy");
            // Loaded with QueryDataS, unlike the scalar columns; IsLimitDraw and GetIsMiddle
            // depend on it.
            Other = QueryDataS("Other");
            Disable = QueryBoolean("Disable");
            Atlas = QueryBoolean("Atlas");
            IsShowSign = QueryBoolean("IsShowSign");
            NoDisplace = QueryBoolean("NoDisplace");
            RecommendSite = QueryIntArrayS("RecommendSite");
            Labels = QueryIntArrayS("Labels");
            Size = QueryInt("Size");
            Randar = QueryIntArrayS("Randar");
            Push = QueryInt("Push");

            // The base result becomes this method's result on the first load.
            return base.Initialize();
        }
    }
}
