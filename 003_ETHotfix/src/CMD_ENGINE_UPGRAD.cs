/*
 * Handles message 6800 by raising the player's engine level by one. GetUpConfig for the current
 * level supplies the cost in item 1052, and a null config ends the request with Data_Error. After
 * charging, it recomputes engine attributes, queues a cultivate update and adds one EngineUpgrade
 * task record.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 堡垒引擎升级
    /// </summary>
    public class CMD_ENGINE_UPGRAD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6800;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int level = player.Profile.EngineLevel;
            EngineLevelConfig config = EngineLevelConfigCategory.Instance.GetUpConfig(level);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (player.GetItemNum(1052) < config.Cost)
            {
                return ResponseUtil.CommonError("NotEnough_Material");
            }

            player.CostItem(1052, config.Cost, "堡垒引擎", true);
            player.Profile.EngineLevel = level + 1;
            player.Role.CultivateData.RefreshEngineAttr();
            player.AddExtraMessage(Extra.Cultivate, (long) Module.Engine);
            player.Role.AddTaskRecord(TaskType.EngineUpgrade, 1);
            return ResponseUtil.Success;
        }
    }
}
