/*
 * Runs a mine challenge stage on the normal battle flow. Lode id and level come from OnConfig as
 * an int array or from FillData. The result screen is shown before the fight ends only when the
 * player has unlocked the Diviner feature. The chapter and ids are set up for the fight log.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 贤者矿脉挑战副本
    /// </summary>
    public class LodeBattleField : NormalBattleField
    {
        public int LodeId;
        public int LodeLevel;

        public override BattleType BattleType => BattleType.Lode;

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
            FillLogDb.SetInt("lid",LodeId);
            FillLogDb.SetInt("llv",LodeLevel);
        }

        public override void FillData(DData data)
        {
            base.FillData(data); 
            // Set after base.FillData so it replaces any chapter the base code filled in.
            BattleInfo.Chapter = 70000;
            LodeId = data.QueryInt("lid");
            LodeLevel = data.QueryInt("llv");
        }
        
        protected override void OnConfig(object args)
        {
            if (args != null)
            {
                // Expects at least two ints; null args keeps the current values.
                var arr = (int[]) args;
                LodeId = arr[0];
                LodeLevel = arr[1];
            }
        }
    }
}
