/*
 * Handles a GM command: when type is "normal" it awaits forwarding the arguments to the battle
 * server as command 8002. It then returns success for every type.
 */
using ETModel;

namespace ETHotfix
{
    public class heroBattleTest_oper : IGMCommand
    {
        public override async ETTask<DData> Handle(Player player, DData args)
        {
            var type = args.QueryString("type");
            if (type == "normal")
            {
                await InnerCommand.Send(AppType.BattleServer, 8002, args);
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
