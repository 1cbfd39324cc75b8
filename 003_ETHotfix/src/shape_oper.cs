/*
 * Resets or sets the role's shape guide state: "shapeguide_reset" zeroes level and time,
 * "shapeguide_time" stamps the current game time, and "shapeguide_lv" sets the level from "lv" and
 * clears the time. Unknown types change nothing and still succeed.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 设置引导
    /// </summary>
    public class shape_oper : IGMCommand
    {
        public override ETModel.ETTask<ETModel.DData> Handle(ETModel.Player player, ETModel.DData args)
        {
            string type = args.QueryString("type");
            switch (type)
            {
                case "shapeguide_reset":
                    player.Role.Profile.ShapeGuideLv = 0;
                    player.Role.Profile.ShapeGuideTime = 0;
                    break;
                case "shapeguide_time":
                    player.Role.Profile.ShapeGuideTime = DateMgr.Game.Now;
                    break;
                case "shapeguide_lv":
                    int lv = args.QueryInt("lv", 0);
                    player.Role.Profile.ShapeGuideLv = lv;
                    player.Role.Profile.ShapeGuideTime = 0;
                    break;
            }
            return ResponseUtil.SuccessTask();
        }
    }
}
