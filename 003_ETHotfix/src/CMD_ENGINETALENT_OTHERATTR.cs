/*
 * Handles message 8981 by activating the extra attribute bonus named by the request's "id", at
 * most once. It checks that the bonus is not already active, that the config exists and that the
 * player's level reaches the config's Cond.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 激活堡垒引擎天赋的额外属性
    /// </summary>
    public class CMD_ENGINETALENT_OTHERATTR : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8981;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int id = args.QueryInt("id");
            if (player.EngineTalentInfo.CheckEngineTalentBonus(id))
            {
                return ResponseUtil.CommonError("Collection_Attr_Actived");
            }

            EngineTalentAttrConfig config = EngineTalentAttrConfigCategory.Instance.Get(id) as EngineTalentAttrConfig;
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // Example: with Cond 30, a level-29 player is refused and nothing is changed.
            if (player.Level < config.Cond)
            {
                return ResponseUtil.CommonError("Unlock_NotEnough_Level");
            }

            // The flag is set before RefreshEngineTalent so that the recomputed attributes include
            // this bonus.
            player.EngineTalentInfo.SetEngineTalentBonus(id, true);
            player.Role.CultivateData.RefreshEngineTalent();
            player.AddExtraMessage(Extra.Cultivate, (long) Module.EngineTalent);
            return ResponseUtil.Success;
        }
    }
}
