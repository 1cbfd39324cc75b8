/*
 * Four thin market handlers, each binding one protocol ID to the ThemeComponentSystem method of
 * the same name on the singleton ThemeComponent. Their ProcessCommand overloads take the Role
 * directly, where the mail handlers take a Player and pass player.Role. Each returns that method's
 * task as is, so all validation and results come from ThemeComponentSystem.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_MARKET_DRAW : RoleCommand
    {
        public override ushort GetMsgID() => (int)Command_Protocol.CMD_MARKET_DRAW;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_MARKET_DRAW(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_MARKET_CHANGETOKEN : RoleCommand
    {
        public override ushort GetMsgID() => (int)Command_Protocol.CMD_MARKET_CHANGETOKEN;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_MARKET_CHANGETOKEN(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_MARKET_EXCHANGE : RoleCommand
    {
        public override ushort GetMsgID() => (int)Command_Protocol.CMD_MARKET_EXCHANGE;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_MARKET_EXCHANGE(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
    
    public class CMD_MARKET_STARDRAW : RoleCommand
    {
        public override ushort GetMsgID() => (int)Command_Protocol.CMD_MARKET_STARDRAW;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ThemeComponentSystem.CMD_MARKET_STARDRAW(SingleComponent<ThemeComponent>.Instance, role, args);
        }
    }
}
