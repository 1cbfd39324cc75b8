/*
 * Runs a mine boss stage on the normal battle flow with a single config id. The id comes from
 * OnConfig or FillData, and the chapter is set after the base fill. The result screen is shown
 * before the fight ends only when Diviner is unlocked.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 贤者矿脉挑战副本
    /// </summary>
    public class LodeBossBattleField : NormalBattleField
    {
        public int ConfigId;

        public override BattleType BattleType => BattleType.LodeBoss;

        public override TeamType TeamType => TeamType.BossBoos;
        
        /// <summary>
        /// False when BattleInfo or Player is null.
        /// </summary>
        public override bool BeforeBattleResult => BattleInfo?.Player?.IsUnlock(UnlockKind.Diviner) == true;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            BattleTime = 180;
            FillLogDb.SetInt("cid",ConfigId);
        }

        public override void FillData(DData data)
        {
            base.FillData(data); 
            // Set after base.FillData so this chapter replaces any chapter the base code filled
            // in.
            BattleInfo.Chapter = 90000;
            ConfigId = data.QueryInt("cid");
        }

        protected override void OnConfig(object args)
        {
            if (args != null)
            {
                var arr = (int[]) args;
                ConfigId = arr[0];
            }
        }
    }
}
