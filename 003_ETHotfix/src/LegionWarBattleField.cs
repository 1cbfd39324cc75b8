/*
 * Runs a guild war PvP battle on a map point. Star and point id pick a config that shifts enemy
 * stats. A mop-up level picks a config that shifts player stats, with the highest config used when
 * the level is above the table. Both run after base entry, with the values also written to the
 * fight log.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 军团战战场
    /// </summary>
    public class LegionWarBattleField : PlayerBattleField
    {
        /// <summary>
        /// Not read or written in this class.
        /// </summary>
        public string PointGuid;
        public int PointId;
        /// <summary>
        /// Star, PointId and MopUpLv are filled only by FillData; a field with no data stays 0.
        /// </summary>
        public int Star;
        public int MopUpLv;

        public override BattleType BattleType => BattleType.LegionWar;

        public override TeamType TeamType => TeamType.Colosseum;

        public override bool CloseTacticsSet => true;

        public override bool ExitJump => true;


        public override bool BeforeBattleResult => true;
        public override bool PreJumpBeforeFight => true;
        public override bool CantExit => true;
        public override bool IsRealPvp => true;

        protected override void OnAwake()
        {
            base.OnAwake();
        }


        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            FillLogDb.SetInt("star", Star);
            FillLogDb.SetInt("pointId", PointId);
            FillLogDb.SetInt("mopuplv", MopUpLv);
            // Player bonuses go on before enemy ones. Both run after base entry, so the camp teams
            // already exist.
            AddPlayerAttr();
            AddEnemyAttr();
            BattleTime = 180;
        }

        public override void FillData(DData data)
        {
            // Unlike the other PvP fields here, base.FillData is not called.
            Star = data.QueryInt("star");
            PointId = data.QueryInt("pointId");
            MopUpLv = data.QueryInt("mopuplv");
        }

        private void AddEnemyAttr()
        {
            // A zero Star or PointId is logged as an error and adds no enemy change, even when a
            // config comes back.
            var config = LegionWarStarConfigCategory.Instance.GetConfig(PointId, Star);
            if (config == null || Star == 0 || PointId == 0)
            {
                Log.Error($"不存在的军团战星级{PointId}{Star}");
                return;
            }

            Fix64 atk = config.Atk;
            Fix64 hp = config.Hp;
            Fix64 def = config.Def;
            Fix64 res = config.Res;

            var teams = GetCampTeams(BattleCamp.Enemy);
            if (teams != null)
            {
                for (int i = 0; i < teams.Count; i++)
                {
                    var team = teams[i];
                    if (team == null)
                    {
                        continue;
                    }

                    // Each stat's sign picks the key: positive goes to the "Percent" key as is,
                    // negative to the "Dec" key as its absolute value, and zero adds nothing. An
                    // Atk of -15 gives AtkDec 15.
                    if (atk > 0)
                    {
                        team.Groups.Refresh(29L, "AtkPercent", atk);
                    }
                    else if (atk < 0)
                    {
                        // The multiplication by -1 keeps the value passed to the "Dec" keys
                        // positive.
                        team.Groups.Refresh(29L, "AtkDec", atk * -1);
                    }
                    if (hp > 0)
                    {
                        team.Groups.Refresh(29L, "HpPercent", hp);
                    }
                    else if (hp < 0)
                    {
                        team.Groups.Refresh(29L, "HpDec", hp * -1);
                    }
                    if (def > 0)
                    {
                        team.Groups.Refresh(29L, "DefPercent", def);
                    }
                    else if (def < 0)
                    {
                        team.Groups.Refresh(29L, "DefDec", def * -1);
                    }
                    if (res > 0)
                    {
                        team.Groups.Refresh(29L, "ResPercent", res);
                    }
                    else if (res < 0)
                    {
                        team.Groups.Refresh(29L, "ResDec", res * -1);
                    }
                }
            }
        }

        private void AddPlayerAttr()
        {
            // Level 0 means no mop-up bonus.
            if (MopUpLv == 0) return;
            var config = LegionWarMopUpLvConfigCategory.Instance.Get(MopUpLv);
            // Levels past the highest config id use the highest config; a missing id at or below
            // MaxId is logged as an error.
            if (config == null && MopUpLv > LegionWarMopUpLvConfigCategory.Instance.MaxId)
            {
                config = LegionWarMopUpLvConfigCategory.Instance.GetMax();
            }

            if (config == null)
            {
                Log.Error($"不存在的军团战扫荡等级{MopUpLv}");
                return;
            }

            Fix64 atk = config.Atk;
            Fix64 hp = config.Hp;
            Fix64 def = config.Def;
            Fix64 res = config.Res;

            var teams = GetCampTeams(BattleCamp.Player);
            if (teams != null)
            {
                for (int i = 0; i < teams.Count; i++)
                {
                    var team = teams[i];
                    if (team == null)
                    {
                        continue;
                    }

                    // The same sign split as AddEnemyAttr, but applied to the player camp's teams.
                    if (atk > 0)
                    {
                        team.Groups.Refresh(29L, "AtkPercent", atk);
                    }
                    else if (atk < 0)
                    {
                        team.Groups.Refresh(29L, "AtkDec", atk * -1);
                    }
                    if (hp > 0)
                    {
                        team.Groups.Refresh(29L, "HpPercent", hp);
                    }
                    else if (hp < 0)
                    {
                        team.Groups.Refresh(29L, "HpDec", hp * -1);
                    }
                    if (def > 0)
                    {
                        team.Groups.Refresh(29L, "DefPercent", def);
                    }
                    else if (def < 0)
                    {
                        team.Groups.Refresh(29L, "DefDec", def * -1);
                    }
                    if (res > 0)
                    {
                        team.Groups.Refresh(29L, "ResPercent", res);
                    }
                    else if (res < 0)
                    {
                        team.Groups.Refresh(29L, "ResDec", res * -1);
                    }
                }
            }
        }
    }
}
