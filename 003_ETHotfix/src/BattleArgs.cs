/*
 * Defines one settlement class per battle mode, each extending BaseBattleArgs through the same
 * four overrides. GetCheckKind picks None, Direct or Battle, either fixed per mode or from the
 * reported win and the tower storey. GetMaxTime returns a per-mode limit. FillData writes the
 * enemy team into the supplied battleDb under "eteam" in many modes, and separately builds and
 * returns a DData of mode fields. Those fields mix values from the incoming args with the player's
 * stored state, and the mix differs per mode.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 爬塔战斗-结算
    /// </summary>
    public class BattleArgs_TrialTowerSingle : BaseBattleArgs
    {
        /// <summary>
        /// Adds nothing beyond the base check; every PreCheck override in this file does the same.
        /// </summary>
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        /// <summary>
        /// Returns Direct only for a reported win on a non-zero storey divisible by three. A loss,
        /// a missing isWin (which defaults to false), storey 0 or storey 4 all give None, while
        /// storey 6 gives Direct. The true argument matches the one FillData passes;
        /// BattleArgs_TrialTowerAll passes false instead.
        /// </summary>
        protected override BattleCheckKind GetCheckKind()
        {
            bool isWin = args.QueryBoolean("isWin", false);
            if (!isWin)
            {
                return BattleCheckKind.None;
            }

            int storey = player.TrialTowerInfo.GetStorey(true);
            if (storey == 0 || storey % 3 != 0)
            {
                return BattleCheckKind.None;
            }

            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            // Storey comes from player state; only the wave comes from args.
            int storey = player.TrialTowerInfo.GetStorey(true);
            int wave = args.QueryInt("PvpEnmeyWave");
            // Each storey covers a block of twelve level indices, computed as (storey - 1) * 12 +
            // 1 + wave. For example, storey 3 with wave 2 gives 2 * 12 + 1 + 2 = 27.
            var levelInfo = SingleComponent<LevelHelper>.Instance.GetLevel(125000, (storey - 1) * 12 + 1 + wave);
            var edb = SingleComponent<LevelHelper>.Instance.GetLevelTeam(levelInfo);
            // The enemy team is built from the level looked up above, not copied from args.
            battleDb.SetData("eteam", edb);

            // The returned record echoes 125000 as cpt and the storey as lv. It then copies the
            // wave counters, team caches and Shape from args. The cache keys are set whatever
            // QueryData yields, unlike the guarded copies in BattleArgs_LegionCup.
            var data = new DData();
            data.SetInt("cpt", 125000);
            data.SetInt("lv", storey);
            data.Set("PvpEnmeyWave", wave);
            data.Set("PvpMyMaxWave", args.QueryInt("PvpMyMaxWave"));
            data.Set("PvpMyWave", args.QueryInt("PvpMyWave"));
            data.Set("teamcache", args.QueryData("teamcache"));
            data.Set("eteamcache", args.QueryData("eteamcache"));
            data.Set("Shape", args.QueryInt("Shape"));

            return data;
        }
    }

    /// <summary>
    /// 天塔战斗-结算
    /// </summary>
    public class BattleArgs_TrialTowerAll : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        /// <summary>
        /// Uses the same rule as the single-tower class: Direct only on a win at a non-zero storey
        /// that is a multiple of three, here read through GetStorey(false).
        /// </summary>
        protected override BattleCheckKind GetCheckKind()
        {
            bool isWin = args.QueryBoolean("isWin", false);
            if (!isWin)
            {
                return BattleCheckKind.None;
            }

            int storey = player.TrialTowerInfo.GetStorey(false);
            if (storey == 0 || storey % 3 != 0)
            {
                return BattleCheckKind.None;
            }

            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            int storey = player.TrialTowerInfo.GetStorey(false);
            int wave = args.QueryInt("PvpEnmeyWave");
            // Uses the same (storey - 1) * 12 + 1 + wave indexing, with 180000 as the first
            // GetLevel argument and the cpt value. For example, storey 1 with wave 0 gives index
            // 1.
            var levelInfo = SingleComponent<LevelHelper>.Instance.GetLevel(180000, (storey - 1) * 12 + 1 + wave);
            var edb = SingleComponent<LevelHelper>.Instance.GetLevelTeam(levelInfo);
            battleDb.SetData("eteam", edb);

            var data = new DData();
            data.SetInt("cpt", 180000);
            data.SetInt("lv", storey);
            data.Set("PvpEnmeyWave", wave);
            data.Set("PvpMyMaxWave", args.QueryInt("PvpMyMaxWave"));
            data.Set("PvpMyWave", args.QueryInt("PvpMyWave"));
            data.Set("teamcache", args.QueryData("teamcache"));
            data.Set("eteamcache", args.QueryData("eteamcache"));
            data.Set("Shape", args.QueryInt("Shape"));

            return data;
        }
    }

    /// <summary>
    /// 赏金战斗-结算
    /// </summary>
    public class BattleArgs_ZoneCup : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        /// <summary>
        /// Battle is returned here and in BattleArgs_LegionCup and BattleArgs_GodFall, the three
        /// modes whose enemy team is copied from args rather than built from player state or a
        /// level.
        /// </summary>
        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Battle;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            // Returns null instead of a record; BattleArgs_GodFall does the same, so a null
            // FillData result has to be expected.
            battleDb.SetData("eteam", args.QueryData("eteam"));
            return null;
        }
    }

    /// <summary>
    /// 降临boss战斗-结算
    /// </summary>
    public class BattleArgs_ThemeBoss : BaseBattleArgs
    {
        public override bool NeedLog
        {
            get { return false; }
        }

        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            // The limit of 90 is shared with BattleArgs_BossRise. BattleArgs_BossRelay uses 50,
            // and every other class here uses 180.
            return 90;
        }

        protected override DData FillData(DData battleDb)
        {
            // The theme is looked up by the id in args. Step and damage are then taken from the
            // theme's stored BossStep and BossDamage rather than from args, while day is copied
            // from args. No enemy team is written to battleDb.
            var theme = player.Role.GetTheme<ThemeBoss>(args.QueryInt("id"));

            var data = new DData();
            data.SetInt("tId", theme.ID);
            data.SetInt("tDay", args.QueryInt("day"));
            data.SetInt("boss", theme.GetConfig().RefConfig);
            data.SetInt("step", theme.BossStep);
            data.SetLong("damage", theme.BossDamage);
            return data;
        }
    }

    /// <summary>
    /// 荣耀之旅-战斗结算
    /// </summary>
    public class BattleArgs_GloryJourney : BaseBattleArgs
    {
        public override bool NeedLog
        {
            get { return false; }
        }

        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            // Difficulty comes from player state. The node number from args selects the node whose
            // team becomes the enemy and whose IsSneak flag is recorded.
            int diff = player.GloryJourneyInfo.Diff;
            int no = args.QueryInt("no");
            var gloryJourneyNodeEns = player.GloryJourneyNodeContainer.GetNode(no);
            battleDb.SetData("eteam", gloryJourneyNodeEns.GetTeamDb());

            DData data = new DData();
            data.SetInt("diff", diff);
            data.SetInt("no", no);
            data.SetBoolean("isSneak", gloryJourneyNodeEns.IsSneak);

            return data;
        }
    }

    /// <summary>
    /// 深渊战斗-结算
    /// </summary>
    public class BattleArgs_Abyss : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            // Only a reported win leads to a check. A loss, or a missing isWin, returns None
            // without reading any abyss state.
            bool isWin = args.QueryBoolean("isWin", false);
            if (!isWin)
            {
                return BattleCheckKind.None;
            }
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            int no = args.QueryInt("no");
            var abyss = player.AbyssInfo;
            // The enemy team comes from the player's abyss data for node no. The record adds the
            // current abyss level, attribute list and spell.
            battleDb.SetData("eteam", abyss.GetTeamDb(no));

            var data = new DData();
            data.SetInt("lv", abyss.Level);
            data.SetInt("no", no);
            data.Set("attrs", abyss.AttrList);
            data.SetInt("spell", abyss.Spell);

            return data;
        }
    }

    /// <summary>
    /// 光柱战斗-结算
    /// </summary>
    public class BattleArgs_Rift : BaseBattleArgs
    {
        public override bool NeedLog
        {
            get { return false; }
        }

        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var data = new DData();
            data.SetInt("riftlv", args.QueryInt("riftlv"));
            data.SetInt("cpt", 270000);
            // Stores step + 1 as lv, so step 0 becomes lv 1. The cpt value is fixed at 270000, and
            // no enemy team is written.
            data.SetInt("lv", args.QueryInt("step") + 1);
            return data;
        }
    }

    /// <summary>
    /// 冲关boss结算
    /// </summary>
    public class BattleArgs_BossRise : BaseBattleArgs
    {
        public override bool NeedLog
        {
            get { return false; }
        }

        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 90;
        }

        protected override DData FillData(DData battleDb)
        {
            var data = new DData();
            data.SetInt("level", args.QueryInt("level"));
            data.SetInt("boss", args.QueryInt("boss"));
            data.SetInt("burdensBit", args.QueryInt("burdensBit"));
            // Reads the args key "Damage" with a capital D but writes it as "damage"; renaming
            // either key changes what reaches the record.
            data.SetLong("damage", args.QueryLong("Damage"));

            return data;
        }
    }

    /// <summary>
    /// 轮回boss结算
    /// </summary>
    public class BattleArgs_BossRelay : BaseBattleArgs
    {
        public override bool NeedLog
        {
            get { return false; }
        }

        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 50;
        }

        protected override DData FillData(DData battleDb)
        {
            // Every field is copied from args under the same key; nothing is read from player
            // state and battleDb is left untouched.
            var data = new DData();
            data.SetInt("level", args.QueryInt("level"));
            data.SetInt("boss", args.QueryInt("boss"));
            data.SetInt("theme", args.QueryInt("theme"));
            data.SetInt("step", args.QueryInt("step"));

            return data;
        }
    }

    /// <summary>
    /// 诗词大会战斗结算
    /// </summary>
    public class BattleArgs_HeroPoetry
         : BaseBattleArgs
    {
        public override bool NeedLog
        {
            get { return false; }
        }

        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var data = new DData();
            int level = args.QueryInt("level");
            data.SetInt("level", level);
            // The args key id is stored as cid.
            data.SetInt("cid", args.QueryInt("id"));
            // The same args level both selects the enemy level, with 280000 as the first argument,
            // and is recorded in the result.
            var ecfg = SingleComponent<LevelHelper>.Instance.GetLevel(280000, level);

            var edb = SingleComponent<LevelHelper>.Instance.GetLevelTeam(ecfg);
            battleDb.SetData("eteam", edb);
            return data;
        }
    }

    /// <summary>
    /// 不夜城-战斗-结算
    /// </summary>
    public class BattleArgs_LegionCup : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Battle;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            // Unlike the tower classes, the enemy team here is taken as given from args.
            battleDb.SetData("eteam", args.QueryData("eteam"));

            var data = new DData();
            data.SetInt("win1", args.QueryInt("win1"));
            data.SetInt("win2", args.QueryInt("win2"));
            // Cache entries are copied only when args has the key, so an absent cache leaves the
            // key out of the record rather than setting it.
            if (args.ContainsKey("teamcache"))
            {
                data.Set("teamcache", args.QueryData("teamcache"));
            }
            if (args.ContainsKey("eteamcache"))
            {
                data.Set("eteamcache", args.QueryData("eteamcache"));
            }
            return data;
        }
    }

    /// <summary>
    /// 极限挑战-战斗-结算
    /// </summary>
    public class BattleArgs_Challenge : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var data = new DData();
            // Renames the args keys chapter and level to cpt and lv; BattleArgs_ChallengeSingle
            // does exactly the same.
            data.SetInt("cpt", args.QueryInt("chapter"));
            data.SetInt("lv", args.QueryInt("level"));
            return data;
        }
    }

    /// <summary>
    /// 极限挑战单人-战斗-结算
    /// </summary>
    public class BattleArgs_ChallengeSingle : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var data = new DData();
            data.SetInt("cpt", args.QueryInt("chapter"));
            data.SetInt("lv", args.QueryInt("level"));
            return data;
        }
    }

    /// <summary>
    /// 圣域试炼-战斗-结算
    /// </summary>
    public class BattleArgs_HolyVault : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var data = new DData();
            // Difficulty and level come from the player's stored HolyVault state, not from args.
            data.SetInt("diff", player.Role.HolyVaultInfo.Difficulty);
            data.SetInt("lv", player.Role.HolyVaultInfo.Level);
            int p1 = args.QueryInt("p1");
            int p2 = args.QueryInt("p2");
            int p3 = args.QueryInt("p3");
            // The three star values p1, p2 and p3 are stored in order as a list under star.
            data.Set("star", new System.Collections.Generic.List<int>() { p1, p2, p3 });

            data.SetInt("day", args.QueryInt("day"));

            // The level index is Difficulty * 100 + Level, so difficulty 2 with level 5 gives 205.
            // Distinct pairs map to distinct indices only while Level stays under 100.
            var ecfg = SingleComponent<LevelHelper>.Instance.GetLevel(290000, player.Role.HolyVaultInfo.Difficulty * 100 + player.Role.HolyVaultInfo.Level);

            var edb = SingleComponent<LevelHelper>.Instance.GetLevelTeam(ecfg);
            var evcfg = HolyVaultConfigCategory.Instance.GetConfig(player.Role.HolyVaultInfo.Difficulty, player.Role.HolyVaultInfo.Level);
            // The enemy team is marked as a robot before the optional buff is attached.
            edb.SetBoolean("IsRobot", true);
            // The third star value picks a buff from StarBuff3 by one-based position, so p3 = 2
            // uses StarBuff3[1]. Values of 0, negatives or values past the array length add no
            // buff, and the bounds test keeps the index in range.
            if (p3 >= 1 && p3 <= evcfg.StarBuff3.Length)
            {
                // The buff entry is keyed by the config's TargetUnit converted to a string.
                edb.Set("HolyVault", new DData(evcfg.TargetUnit.ToString(), evcfg.StarBuff3[p3 - 1]));
            }
            battleDb.SetData("eteam", edb);
            return data;
        }
    }

    /// <summary>
    /// 神陨战.结算
    /// </summary>
    public class BattleArgs_GodFall : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Battle;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            // Same pattern as BattleArgs_ZoneCup: the enemy team comes from args and no record is
            // returned.
            battleDb.SetData("eteam", args.QueryData("eteam"));
            return null;
        }
    }

    /// <summary>
    /// 迷宫-战斗-结算
    /// </summary>
    public class BattleArgs_Maze : BaseBattleArgs
    {
        public override bool NeedLog
        {
            get { return false; }
        }

        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            // The node is found by a string id from args, unlike the integer no used by the
            // glory-journey and abyss modes.
            var node = player.MazeNodeContainer.GetNode(args.QueryString("id"));
            battleDb.SetData("eteam", node.GetTeamDb());

            var data = new DData();
            // The two buff flags are copied from args as they stand, and the enemy team comes from
            // the looked-up node.
            data.SetBoolean("mbuff", args.QueryBoolean("mbuff"));
            data.SetBoolean("ebuff", args.QueryBoolean("ebuff"));
            return data;
        }
    }

    /// <summary>
    /// 竞技场职业赛-战斗-结算
    /// </summary>
    public class BattleArgs_JobTrial : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var data = new DData();
            // The args key jt is stored as jobtype and chapter as cpt; no enemy team is written.
            data.SetInt("jobtype", args.QueryInt("jt"));
            data.SetInt("jconfigid", args.QueryInt("jconfigid"));
            data.SetInt("cpt", args.QueryInt("chapter"));
            data.SetInt("lv", args.QueryInt("lv"));
            return data;
        }
    }

    /// <summary>
    /// 虚空战场--战斗-结算
    /// </summary>
    public class BattleArgs_VoidClash : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var data = new DData();
            // Copies the boss and base indices, Theme, chapter (as cpt) and lv straight from args;
            // battleDb is not touched.
            data.SetInt("bossIndex", args.QueryInt("bossIndex"));
            data.SetInt("baseIndex", args.QueryInt("baseIndex"));
            data.SetInt("Theme", args.QueryInt("Theme"));
            data.SetInt("cpt", args.QueryInt("chapter"));
            data.SetInt("lv", args.QueryInt("lv"));
            return data;
        }
    }
}
