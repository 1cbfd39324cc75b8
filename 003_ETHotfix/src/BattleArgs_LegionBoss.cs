/*
 * Legion boss battles use Direct verification with a 90-second limit, with boss state read from
 * the legion that LegionSystem.GetZoneLegion returns.
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// 公会BOSS
    /// </summary>
    public class BattleArgs_LegionBoss : BaseBattleArgs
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
            return 90;
        }

        protected override DData FillData(DData battleDb)
        {
            // The player's legion must resolve through GetZoneLegion, and its boss difficulty also
            // selects the config row.
            var legion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, player.Legion.Guid);
            LegionBossConfig config = LegionBossConfigCategory.Instance.GetConfig(legion.Boss.Difficulty);

            var data = new DData();
            data.SetInt("difficulty", legion.Boss.Difficulty);
            data.SetInt("donatebuff", legion.Boss.DonateBuff);
            // bosshp is the config Hp minus the legion's BossHp value; for example, Hp 1000 and
            // BossHp 400 give 600.
            data.SetLong("bosshp", config.Hp - legion.Boss.BossHp);
            data.SetLong("damage", args.QueryLong("Damage"));
            return data;
        }
    }
}
