/*
 * Runs a maze PvP battle. Two flags, from OnConfig or FillData, raise the player camp's base
 * values or lower the enemy's. Remains configs stored on the player team add attributes or castle
 * behaviours. Unit caches are keyed by the unit's instance id, and armor units are left out.
 * OverBattle always logs the player cache and logs the enemy cache as well on a loss.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 迷宫战场
    /// </summary>
    public class MazeBattleField : PlayerBattleField
    {
        public bool BattleBuff;
        public bool EnemyBuff;

        public override BattleType BattleType => BattleType.Maze;

        public override TeamType TeamType => TeamType.Maze;
        
        /// <summary>
        /// Tied to BeforeBattleResult, which is true here, so the field always waits to jump.
        /// </summary>
        public override bool IsWaitJump => BeforeBattleResult;


        public override bool BeforeBattleResult => true;

        public override bool CloseTacticsSet => true;

        public override bool CantExit => false;

        public override bool AutoPlayerTeam => false;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            FillLogDb.SetBoolean("mbuff", BattleBuff);
            FillLogDb.SetBoolean("ebuff", EnemyBuff);
            if (BattleBuff)
            {
                // 130 for the player and 75 for the enemy go through the same call that LegionCup
                // feeds with hundred minus Attr.
                RefreshCampBasePlus(BattleCamp.Player,  130, 37L);
            }

            if (EnemyBuff)
            {
                RefreshCampBasePlus(BattleCamp.Enemy,  75, 37L);
            }

            // Ids come from the player team's "team" data under "Remains"; a null list adds
            // nothing.
            var remains = PlayerTeam.Data.QueryData("team").QueryIntList("Remains");
            if (remains != null)
            {
                foreach (var configId in remains)
                {
                    RefreshAttr(configId);
                }
            }

            BattleTime = 180;
        }

        void RefreshAttr(int configId)
        {
            var config = MazeRemainsConfigCategory.Instance.Get(configId);
            if (config == null) return;
            // Achieve 1 adds team attributes and 2 adds a castle behaviour; other values and
            // missing configs are ignored.
            switch (config.Achieve)
            {
                case 1:
                    RefreshTeamAttr(BattleCamp.Player, config);
                    break;
                case 2:
                    PlayerTeam.Castle.RefreshBehave(config.Behave, true);
                    break;
            }
        }

        void RefreshTeamAttr(BattleCamp battleCamp, MazeRemainsConfig config, Fix64 value = default(Fix64),
            int multiple = 1)
        {
            // With the default value, each attribute uses its own AttrValue entry; otherwise every
            // attribute gets the given value. RefreshAttr uses only the defaults, so multiple
            // stays 1.
            var isSingle = value == default(Fix64);
            var teams = GetCampTeams(battleCamp);
            if (teams != null)
            {
                for (int i = 0; i < teams.Count; i++)
                {
                    var team = teams[i];
                    if (team == null)
                    {
                        continue;
                    }

                    for (int j = 0; j < config.Attr.Length; j++)
                    {
                        // Attr and AttrValue are read by the same index, so AttrValue needs at
                        // least as many entries as Attr.
                        var aValue = isSingle ? config.AttrValue[j] : value;
                        SingleComponent<GlobalAttrHelper>.Instance.Invoke(team.BattleData, config.Attr[j], aValue * multiple, 35L);
                    }
                }
            }
        }
        
        public override void OverBattle()
        {
            if (!IsWin)
            {
                // The enemy cache is written only on a loss, but the player cache below is written
                // every time.
                FillLogDb.SetData("eteamcacheEnd", GetTeamCache(true));
            }
            FillLogDb.SetData("teamcacheEnd", GetTeamCache());
            base.OverBattle();
        }

        protected override string GetCacheUnitKey(UnitData unitData)
        {
            // Units are keyed by the string form of UnitIID instead of the base key.
            return SingleComponent<BattleValueComponent>.Instance.Long2Str(unitData.UnitIID);
        }


        protected override DData GetTeamUnitCache(SubUnit unit)
        {
            if (unit == null)
            {
                return null;
            }

            // Armor units get no cache entry.
            if (unit.IsArmor)
            {
                return null;
            }

            return base.GetTeamUnitCache(unit);
        }
        
        protected override void OnConfig(object args)
        {
            if (args == null) return;
            // Expects at least two bools: player buff, then enemy buff.
            var arr = (bool[]) args;
            BattleBuff = arr[0];
            EnemyBuff = arr[1];
        }
        
        public override void FillData(DData data)
        {
            // Base data is read first; the two flags then come from "mbuff" and "ebuff", the same
            // keys OnEnterBattle logs.
            base.FillData(data);
            BattleBuff = data.QueryBoolean("mbuff");
            EnemyBuff = data.QueryBoolean("ebuff");
        }
    }
}
