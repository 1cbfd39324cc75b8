/*
 * Carnival dungeon boss battles use Direct verification with a 90-second limit and NeedLog false.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 新副本玩法副本boss
    /// </summary>
    public class BattleArgs_CarnivalDungeonBoss : BaseBattleArgs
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
            // Reports the theme's ID, its ProgValue as degree, ProgValue2 as lv and the config's
            // RefConfig as boss. damage is passed through from the request as sent.
            var c = player.Role.GetTheme<CarnivalDungeon>(args.QueryInt("id"));
            var data = new DData();
            data.SetInt("tId", c.ID);
            data.SetInt("degree", c.ProgValue);
            data.SetInt("lv", c.ProgValue2);
            data.SetInt("boss", c.GetConfig().RefConfig);
            data.SetLong("damage", args.QueryLong("damage"));
            return data;
        }
    }
}
