/*
 * Runs a tower battle with the chapter fixed at 50000, the level read from "lv" and a 180-second
 * limit. The level is logged before base.OnEnterBattle, so it has to be filled in first by
 * FillData.
 */
using ETModel;

namespace ETHotfix
{
    public class TowerBattleField : PlayerBattleField
    {
        public override BattleType BattleType => BattleType.Tower;
        public override TeamType TeamType => TeamType.Tower;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            FillLogDb.SetInt("lv", BattleInfo.Level);
            base.OnEnterBattle();
            // Set after the base call so this limit replaces whatever the base class sets.
            BattleTime = 180;
        }

        public override void FillData(DData data)
        {
            base.FillData(data);
            BattleInfo.Chapter = 50000;
            BattleInfo.Level = data.QueryInt("lv");
        }
    }
}
