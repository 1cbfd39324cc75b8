/*
 * Runs a PvP practice battle against a preloaded opponent team. FillData sets chapter 81000, the
 * level and a config id. OnEnterBattle logs them, gives both camps the same two camp buffs,
 * applies practice special data to player units, and gives enemy units the Other data configured
 * for their unit id in this level's detail list.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [BattleField(typeof(ExercisePvpBattleField), BattleType.ExercisePvp)]
    public class ExercisePvpBattleField : PlayerBattleField
    {
        public override BattleType BattleType => BattleType.ExercisePvp;
        public override TeamType TeamType => (TeamType)105;
        public int ConfigId;

        /// <summary>
        /// 敌方强制先手
        /// </summary>
        public bool GoTeam;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();

            // The battle length is set before logging and buffs.
            BattleTime = 3 * 60;
            FillLogDb.SetInt("level", BattleInfo.Level);
            FillLogDb.SetInt("cid", ConfigId);

            // The same 400 and 438 camp buffs go to both sides, as in the PvE practice battle.
            AddCampBuff(BattleCamp.Player, Fix64.zero, false, 400);
            AddCampBuff(BattleCamp.Player, Fix64.zero, false, 438);
            AddCampBuff(BattleCamp.Enemy, Fix64.zero, false, 400);
            AddCampBuff(BattleCamp.Enemy, Fix64.zero, false, 438);

            //记录pve猎场全玩家已经获得的魂灵
            var other = SingleComponent<LevelHelper>.Instance.GetLevel(81000, BattleInfo.Level);
            // Unit id mapped to the Other data of the first matching detail among this level's
            // Detail ids in chapter 81000; missing details are skipped.
            var alreadyExistSpirMap = new Dictionary<int, DData>();
            for (var index = 0; index < other.Detail.Length; index++)
            {
                var configId = other.Detail[index];
                var detail = SingleComponent<LevelHelper>.Instance.GetDetail(81000, configId);
                if (null != detail && !alreadyExistSpirMap.ContainsKey(detail.UnitID))
                    alreadyExistSpirMap.Add(detail.UnitID, detail.Other);
            }

            //加己方练习赛专属buff
            var camp = BattleCamp.Player;
            var teams = GetCampTeams(camp);
            if (teams != null)
            {
                for (int i = 0; i < teams.Count; i++)
                {
                    var v = teams[i];
                    if (v == null)
                        continue;
                    var units = v.GetUnitDatas();
                    for (int j = 0; j < units.Count; j++)
                    {
                        // Player units are looked up by ConfigId and their own unit id, as in the
                        // PvE practice battle.
                        units[j].SetSpecialValue(ExerciseUnitConfigCategory.Instance.GetSpecialData(ConfigId, units[j].UnitId), isBuffZero: true);
                    }
                }
            }

            //加对方练习赛专属buff
            camp = BattleCamp.Enemy;
            teams = GetCampTeams(camp);
            if (teams != null)
            {
                for (int i = 0; i < teams.Count; i++)
                {
                    var v = teams[i];
                    if (v == null)
                        continue;
                    var units = v.GetUnitDatas();
                    for (int j = 0; j < units.Count; j++)
                    {
                        // Only enemy units whose id appears in the level details get special data;
                        // all others are left unchanged.
                        if (alreadyExistSpirMap.ContainsKey(units[j].UnitId))
                            units[j].SetSpecialValue(alreadyExistSpirMap[units[j].UnitId], isBuffZero: true);
                    }
                }
            }
        }

        public override void FillData(DData data)
        {
            // Chapter 81000 matches the chapter OnEnterBattle uses to read the level's detail
            // list.
            BattleInfo.Chapter = 81000;
            BattleInfo.Level = data.QueryInt("level");
            ConfigId = data.QueryInt("cid");
        }
    }
}
