/*
 * Carnival dungeon battles always use Direct verification with a 180-second limit, and NeedLog is
 * switched off.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 新副本玩法
    /// </summary>
    public class BattleArgs_CarnivalDungeon : BaseBattleArgs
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
            // The theme is looked up on the player's role by the request id, so a player is
            // required. Its group, ID and ProgValue2 are reported as lv, tId and dNo.
            var c = player.Role.GetTheme<CarnivalDungeon>(args.QueryInt("id"));
            var data = new DData();
            data.SetInt("lv", c.GetGroup());
            data.SetInt("tId", c.ID);
            data.SetInt("dNo", c.ProgValue2);
            return data;
        }
    }
}
