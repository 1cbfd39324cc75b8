/*
 * Handles message 8407. For every achievement group, it advances at most one level per call, when
 * the record for the next level's Type reaches that level's Args. It then grants that level's
 * bonus.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_GET_ACHIEVE_REWARD : RoleCommand
    {
        public override ushort GetMsgID() => 8407;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var groups = DiceMapAchieveConfigCategory.Instance.GetGroups();
            foreach (int group in groups)
            {
                int curLevel = player.DiceMapInfo.GetAchieveRecord(group);
                int maxLevel = DiceMapAchieveConfigCategory.Instance.GetMaxLevel(group);
                // Groups already at their max level are skipped. A group that is several levels
                // behind needs one call per level.
                if (curLevel < maxLevel)
                {
                    var config = DiceMapAchieveConfigCategory.Instance.GetConfig(group, curLevel + 1);
                    if (config != null)
                    {
                        if (player.GetRecord(config.Type) >= config.Args)
                        {
                            player.DiceMapInfo.SetAchieveRecord(group, config.Level);
                            player.Role.GiveBonus(config.GetBonusInfos(), "骰子成就");
                        }
                    }
                }
            }
            return ResponseUtil.Success;
        }
    }
}
