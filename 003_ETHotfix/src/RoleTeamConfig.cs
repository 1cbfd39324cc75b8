/*
 * Describes one team slot read from config rows. RoleTeamRule tests rule bits. RoleTeamConfig
 * loads its columns lazily through Initialize the first time any property getter runs. Derived
 * properties combine those columns; for example, GetMaxHeroNum falls back to guard plus charger
 * counts when no total is set. Multi-team members are found through the owning
 * RoleTeamConfigCategory, which groups configs by Group after loading, so MultiSize, MultiIndex
 * and MulitList only work once that category has been initialized.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 角色队伍规则位
    /// </summary>
    public class RoleTeamRule
    {
        /// <summary>
        /// 无限制
        /// </summary>
        public const int None = 0;
        /// <summary>
        /// 限制总数
        /// </summary>
        public const int LimitNum = 1;

        /// <summary>
        /// Tests one rule bit with a bitwise AND. Rules 1 with LimitNum (1) gives true, and rules 0
        /// gives false. Passing None (0) as the flag always yields false, so None cannot be tested
        /// this way.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasFlag(int rules, int flag)
        {
            return (rules & flag) != 0;
        }
    }

    /// <summary>
    /// 角色队伍
    /// 在RoleTeamConfig.Id加上队伍类型来定义队伍
    /// 同一个队伍类型下，可以通过Group来区分是否为多队伍
    /// </summary>
    public class RoleTeamConfig : IConfig
    {
        /// <summary>
        /// PVE队伍
        /// </summary>
        public const int TeamPVE = 1;

        /// <summary>
        /// PVP队伍
        /// </summary>
        public const int TeamPVP = 31;

        /// <summary>
        /// 试练挑战
        /// </summary>
        public const int Trial = 32;

        /// <summary>
        /// 英雄试炼
        /// </summary>
        public const int ThemeHero = 33;

        /// <summary>
        /// 紧急操练队伍
        /// </summary>
        public const int ExercisePve = 34;

        /// <summary>
        /// PVP防守队伍
        /// </summary>
        public const int ExercisePvp = 35;

        /// <summary>
        /// 机密地图
        /// </summary>
        public const int SecretMap = 36;

        /// <summary>
        /// 军团战发起者
        /// </summary>
        public const int LegionWarAtk = 38;

        /// <summary>
        /// 尝试之塔-单人争锋
        /// </summary>
        public const int TrialTowerSingle = 39;

        /// <summary>
        /// Boss Rise
        /// </summary>
        public const int BossRise = 40;

        /// <summary>
        /// 诗篇
        /// </summary>
        public const int HeroPoetry = 41;

        /// <summary>
        /// 挑战关卡
        /// </summary>
        public const int ChallengeDungeon1 = 42;

        /// <summary>
        /// Further challenge dungeon team ids follow ChallengeDungeon1 in sequence.
        /// ChallengeDungeon below reuses 42, so it names the same team as ChallengeDungeon1 rather
        /// than a separate one.
        /// </summary>
        public const int ChallengeDungeon2 = 43;
        public const int ChallengeDungeon3 = 44;

        /// <summary>
        /// 圣所
        /// </summary>
        public const int HolyVault = 45;

        /// <summary>
        /// 英雄异闻录-燎原火脉
        /// </summary>
        public const int GodFall1 = 46;

        /// <summary>
        /// Further GodFall ids follow. GodFallGroup1 and GodFallGroup2 below reuse 46 and 48, the
        /// values of GodFall1 and GodFall3.
        /// </summary>
        public const int GodFall2 = 47;
        public const int GodFall3 = 48;

        /// <summary>
        /// 英雄异闻录-迷雾征途
        /// </summary>
        public const int Maze = 49;

        /// <summary>
        /// 英雄异闻录-迭代锻炼
        /// </summary>
        public const int JobTrial1 = 50;

        /// <summary>
        /// JobTrial below shares 51 with JobTrial2, so comparing against either constant matches
        /// the same team.
        /// </summary>
        public const int JobTrial2 = 51;
        public const int JobTrial3 = 52;

        /// <summary>
        /// 英雄异闻录-虚空决战
        /// </summary>
        public const int VoidClash1 = 53;

        /// <summary>
        /// VoidClash below shares 53 with VoidClash1.
        /// </summary>
        public const int VoidClash2 = 54;
        public const int VoidClash3 = 55;

        /// <summary>
        /// 英雄异闻录-双生奇境
        /// </summary>
        public const int GodFall4 = 56;

        public const int GodFall5 = 57;

        /// <summary>
        /// 挑战关卡
        /// </summary>
        public const int ChallengeDungeon = 42;

        /// <summary>
        /// 英雄异闻录-燎原火脉
        /// </summary>
        public const int GodFallGroup1 = 46;

        /// <summary>
        /// 英雄异闻录-双生奇境
        /// </summary>
        public const int GodFallGroup2 = 48;

        /// <summary>
        /// 英雄异闻录-迭代锻炼
        /// </summary>
        public const int JobTrial = 51;

        /// <summary>
        /// 英雄异闻录-虚空决战
        /// </summary>
        public const int VoidClash = 53;

        #region config

        /// <summary>
        /// 组
        /// </summary>
        protected int m_Group;

        /// <summary>
        /// 主题
        /// </summary>
        protected int m_Theme;

        /// <summary>
        /// 规则RoleTeamRule
        /// </summary>
        protected int m_Rule;

        /// <summary>
        /// 只能上阵的英雄总数
        /// </summary>
        protected int m_HeroNum;

        /// <summary>
        /// 供防上阵数
        /// </summary>
        protected int m_GuardNum;

        /// <summary>
        /// 攻方上阵数
        /// </summary>
        protected int m_ChargerNum;

        /// <summary>
        /// 城池技能
        /// </summary>
        protected int m_CastleSkill;

        /// <summary>
        /// 采集技能
        /// </summary>
        protected int m_CollectSkill;

        /// <summary>
        /// 队伍英雄互斥
        /// </summary>
        protected bool m_HeroMutex;

        /// <summary>
        /// 部件装备上限
        /// </summary>
        protected bool m_PartMutex;

        /// <summary>
        /// 技能上限
        /// </summary>
        protected bool m_SkillMutex;

        /// <summary>
        /// 队伍英雄异形互斥
        /// </summary>
        protected bool m_ShapeMutex;

        /// <summary>
        /// 能使用快捷驻守
        /// </summary>
        protected bool m_CanQuick;

        /// <summary>
        /// 快捷驻守队伍可以为空
        /// </summary>
        protected bool m_CanEmpty;

        /// <summary>
        /// 不带援军
        /// </summary>
        protected bool m_NoAssist;

        /// <summary>
        /// 不自动补充英雄
        /// </summary>
        protected bool m_NoAutoFill;

        /// <summary>
        /// 不产生箭塔
        /// </summary>
        protected bool m_NoTurret;

        /// <summary>
        /// 不产生城墙
        /// </summary>
        protected bool m_NoArmor;

        #endregion

        /// <summary>
        /// Computed on every read from Id through TeamConfig.GetTeamType; nothing is cached here.
        /// </summary>
        public TeamType TeamType => TeamConfig.GetTeamType(Id);

        /// <summary>
        /// True for any positive Group. The category only builds group lists for positive groups,
        /// so when IsMulti is false, MultiSize is 0 and MultiIndex or MulitList cannot be used.
        /// </summary>
        public bool IsMulti => Group > 0;
        
        /// <summary>
        /// 限制总数
        /// </summary>
        public bool IsLimitNum => RoleTeamRule.HasFlag(Rule,RoleTeamRule.LimitNum);

        /// <summary>
        /// 限制城池技能
        /// </summary>
        public bool IsLimitCastleSkill => CastleSkill > 0;
        
        /// <summary>
        /// 限制采集技能
        /// </summary>
        public bool IsLimitCollectSkill => CollectSkill > 0;

        /// <summary>
        /// Asks the owning category for the size of this config's group, which is 0 when Group is
        /// not positive. The as cast yields null if m_Category is a different type, and the call
        /// then throws.
        /// </summary>
        public int MultiSize => (m_Category as RoleTeamConfigCategory).GetMultiSize(Group);
        /// <summary>
        /// Gives the position of this config within its group list, which follows the order in
        /// which OnInitialized met configs in dict.Values. For a config whose Group has no list,
        /// GetConfigs returns null and IndexOf throws, so check IsMulti first.
        /// </summary>
        public int MultiIndex => (m_Category as RoleTeamConfigCategory).GetConfigs(Group).IndexOf(this);
        /// <summary>
        /// Returns the category's own list for the group, not a copy, so adding or removing entries
        /// changes what the category and every group member see. Returns null when the group has no
        /// list.
        /// </summary>
        public List<RoleTeamConfig> MulitList => (m_Category as RoleTeamConfigCategory).GetConfigs(Group);
        
        /// <summary>
        /// A positive HeroNum caps the team outright. Example: HeroNum 4 gives 4, whatever GuardNum
        /// and ChargerNum hold.
        /// </summary>
        public int GetMaxHeroNum()
        {
            if (HeroNum > 0)
            {
                return HeroNum;
            }
            else
            {
                // With HeroNum 0 or below, the cap is the sum of guard and attacker slots.
                // Example: GuardNum 3 and ChargerNum 2 give 5.
                return GuardNum + ChargerNum;
            }
        }

        /// <summary>
        /// Every team config starts with m_HasBonus cleared. Column values are not read here but on
        /// first property access.
        /// </summary>
        public RoleTeamConfig()
        {
            m_HasBonus = false;
        }

        #region resolver

        /// <summary>
        /// 组
        /// </summary>
        public int Group
        {
            get
            {
                // Every getter first calls Initialize, so the first read of any property loads all
                // columns at once. Later reads return early through the m_Initialized check.
                Initialize();
                return m_Group;
            }
            // Setters are protected and do not call Initialize, which lets Initialize assign
            // through them without re-entering itself.
            protected set { m_Group = value; }
        }

        /// <summary>
        /// 主题
        /// </summary>
        public int Theme
        {
            get
            {
                Initialize();
                return m_Theme;
            }
            protected set { m_Theme = value; }
        }

        /// <summary>
        /// 规则RoleTeamRule
        /// </summary>
        public int Rule
        {
            get
            {
                // Holds RoleTeamRule bits; IsLimitNum tests LimitNum against this value.
                Initialize();
                return m_Rule;
            }
            protected set { m_Rule = value; }
        }

        /// <summary>
        /// 只能上阵的英雄总数
        /// </summary>
        public int HeroNum
        {
            get
            {
                // Read by GetMaxHeroNum, where a value of 0 or below makes the guard and charger
                // counts decide the cap.
                Initialize();
                return m_HeroNum;
            }
            protected set { m_HeroNum = value; }
        }

        /// <summary>
        /// 供防上阵数
        /// </summary>
        public int GuardNum
        {
            get
            {
                Initialize();
                return m_GuardNum;
            }
            protected set { m_GuardNum = value; }
        }

        /// <summary>
        /// 攻方上阵数
        /// </summary>
        public int ChargerNum
        {
            get
            {
                Initialize();
                return m_ChargerNum;
            }
            protected set { m_ChargerNum = value; }
        }

        /// <summary>
        /// 城池技能
        /// </summary>
        public int CastleSkill
        {
            get
            {
                // Any positive value makes IsLimitCastleSkill true; 0 or below means no limit.
                Initialize();
                return m_CastleSkill;
            }
            protected set { m_CastleSkill = value; }
        }

        /// <summary>
        /// 采集技能
        /// </summary>
        public int CollectSkill
        {
            get
            {
                // Follows the same rule as CastleSkill, feeding IsLimitCollectSkill.
                Initialize();
                return m_CollectSkill;
            }
            protected set { m_CollectSkill = value; }
        }

        /// <summary>
        /// 队伍英雄互斥
        /// </summary>
        public bool HeroMutex
        {
            get
            {
                Initialize();
                return m_HeroMutex;
            }
            protected set { m_HeroMutex = value; }
        }

        /// <summary>
        /// 部件装备上限
        /// </summary>
        public bool PartMutex
        {
            get
            {
                Initialize();
                return m_PartMutex;
            }
            protected set { m_PartMutex = value; }
        }

        /// <summary>
        /// 技能上限
        /// </summary>
        public bool SkillMutex
        {
            get
            {
                Initialize();
                return m_SkillMutex;
            }
            protected set { m_SkillMutex = value; }
        }

        /// <summary>
        /// 队伍英雄异形互斥
        /// </summary>
        public bool ShapeMutex
        {
            get
            {
                Initialize();
                return m_ShapeMutex;
            }
            protected set { m_ShapeMutex = value; }
        }

        /// <summary>
        /// 能使用快捷驻守
        /// </summary>
        public bool CanQuick
        {
            get
            {
                Initialize();
                return m_CanQuick;
            }
            protected set { m_CanQuick = value; }
        }

        /// <summary>
        /// 快捷驻守队伍可以为空
        /// </summary>
        public bool CanEmpty
        {
            get
            {
                Initialize();
                return m_CanEmpty;
            }
            protected set { m_CanEmpty = value; }
        }

        /// <summary>
        /// 不带援军
        /// </summary>
        public bool NoAssist
        {
            get
            {
                Initialize();
                return m_NoAssist;
            }
            protected set { m_NoAssist = value; }
        }

        /// <summary>
        /// 不自动补充英雄
        /// </summary>
        public bool NoAutoFill
        {
            get
            {
                Initialize();
                return m_NoAutoFill;
            }
            protected set { m_NoAutoFill = value; }
        }

        /// <summary>
        /// 不产生箭塔
        /// </summary>
        public bool NoTurret
        {
            get
            {
                Initialize();
                return m_NoTurret;
            }
            protected set { m_NoTurret = value; }
        }

        /// <summary>
        /// 不产生城墙
        /// </summary>
        public bool NoArmor
        {
            get
            {
                Initialize();
                return m_NoArmor;
            }
            protected set { m_NoArmor = value; }
        }

        /// <summary>
        /// Reads every column by name in one pass, then defers to the base class and returns its
        /// result. When m_Initialized is already set, it returns false without touching any field.
        /// The string keys must match the config column names exactly.
        /// </summary>
        public override bool Initialize()
        {
            // This guard keeps the per-getter Initialize calls cheap; without it, each property
            // read would re-query all columns.
            if (m_Initialized)
            {
                return false;
            }

            // Assignment goes through the setters, not the getters. Reading a getter here would
            // call Initialize again while m_Initialized is still unset.
            Group = QueryInt("Group");
            Theme = QueryInt("Theme");
            Rule = QueryInt("Rule");
            HeroNum = QueryInt("HeroNum");
            GuardNum = QueryInt("GuardNum");
            ChargerNum = QueryInt("ChargerNum");
            CastleSkill = QueryInt("CastleSkill");
            CollectSkill = QueryInt("CollectSkill");
            // Boolean columns follow the integer ones. The order has no effect, since each
            // assignment is independent.
            HeroMutex = QueryBoolean("HeroMutex");
            PartMutex = QueryBoolean("PartMutex");
            SkillMutex = QueryBoolean("SkillMutex");
            ShapeMutex = QueryBoolean("ShapeMutex");
            CanQuick = QueryBoolean("CanQuick");
            CanEmpty = QueryBoolean("CanEmpty");
            NoAssist = QueryBoolean("NoAssist");
            NoAutoFill = QueryBoolean("NoAutoFill");
            NoTurret = QueryBoolean("NoTurret");
            NoArmor = QueryBoolean("NoArmor");

            // The result of base.Initialize becomes this method's result on the first successful
            // load.
            return base.Initialize();
        }

        #endregion
    }
}
