/*
 * Renames a player after a chain of checks: the new name must differ from the current one, pass
 * the word filter, be affordable, and be reserved through the name component. Only when every
 * check passes is the figure's name changed and the rename logged.
 */
using ETModel;

namespace ETHotfix
{
    //改名
    public class CMD_NAME_CHANGE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1008;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var newName = args.QueryString("name");
            if(player.Name == newName )
            {
                return ResponseUtil.CommonError("Name_Same");
            }
            var code = await WordFilterSystem.VerifyRoleName(WordFilterComponent.Instance, player, newName);
            if (code != null)
            {
                return ResponseUtil.CommonError(code);
            }
            // The diamond check applies only once a NameChange record exists, so a first rename
            // needs no diamonds.
            if (player.HasRecord(RecordType.NameChange) && !player.CheckDiamond(200))
            {
                return ResponseUtil.CommonError("Name_NotEnough_Diamond");
            }
            if (!await NameComponentSystem.TrySetName(NameComponent.Instance, player.Guid, newName, false))
                return ResponseUtil.CommonError("Name_Repeat");
            var oldName = player.Name;
            player.Figure.Name = newName;
            // When SetRecord returns false, the 200 diamonds checked above are spent and the old
            // name goes to the log; otherwise only the rename is logged.
            if (!player.SetRecord(RecordType.NameChange))
            {
                player.UseDiamond(200, "改名");
                TA.LogRename(player, oldName);
            }
            else
            {
                TA.LogRename(player);
            }
            return ResponseUtil.Success;
        }
    }
}
