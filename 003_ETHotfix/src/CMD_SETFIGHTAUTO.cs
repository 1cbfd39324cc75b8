/*
 * Handles request 1017, which applies a batch of in-battle tactic switches to the player's
 * profile. The types and values lists are parallel and paired by index; afterwards a
 * tactics-change message is queued and an empty result is returned.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    //战斗内自动
    public class CMD_SETFIGHTAUTO : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1017;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData resDb = new DData();
            List<int> types = args.QueryIntList("types");   
            List<bool> values = args.QueryBooleanList("values");

            if (types.Count != values.Count)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            
            for (int i = 0; i < types.Count; i++)
            {
                // Only entries whose stored value differs are written, but the change message is
                // queued even when nothing changed.
                if (player.Role.Profile.GetTactics(types[i]) != values[i])
                {
                    player.Role.Profile.SetTactics(types[i], values[i]);
                }
            }
            player.AddExtraMessage(ExtraMessageType.OnTacticsChange);
            return resDb;
        }
    }
}
