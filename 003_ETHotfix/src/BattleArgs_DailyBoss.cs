/*
 * Daily boss battles use Direct verification with a 90-second limit and NeedLog false.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 日常挑战BOSS
    /// </summary>
    public class BattleArgs_DailyBoss : BaseBattleArgs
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
            // The boss id comes from the server-side profile. step and damage are read from the
            // request keys Step and Damage, which are capitalised, unlike most keys.
            data.SetInt("boss", player.Role.SerProfile.DailyBossID);
            data.SetInt("step", args.QueryInt("Step"));
            data.SetLong("damage", args.QueryLong("Damage"));
            return data;
        }
    }
}
