/*
 * Binds abyss message ids to role commands. Each class returns a fixed id from GetMsgID, and its
 * ProcessCommand hands the player and the raw arguments straight to the method of the same name on
 * player.AbyssInfo, returning that task unchanged. No checks or state changes happen in these
 * classes, so validation and the response content come from AbyssInfo. The ids used here are 8870
 * to 8874 and 8876 to 8880.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_ABYSS_INIT : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8870;
        }

        /// <summary>
        /// Not async: the AbyssInfo task is returned as is, so an exception thrown by that call
        /// propagates directly to the caller of ProcessCommand.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.AbyssInfo.CMD_ABYSS_INIT(player, args);
        }
    }

    public class CMD_ABYSS_START : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8871;
        }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.AbyssInfo.CMD_ABYSS_START(player, args);
        }
    }

    public class CMD_ABYSS_JUMP : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8872;
        }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.AbyssInfo.CMD_ABYSS_JUMP(player, args);
        }
    }

    public class CMD_ABYSS_BALANCE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8873;
        }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.AbyssInfo.CMD_ABYSS_BALANCE(player, args);
        }
    }

    public class CMD_ABYSS_LEVELBOX : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8874;
        }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.AbyssInfo.CMD_ABYSS_LEVELBOX(player, args);
        }
    }

    /// <summary>
    /// 8875 is skipped in this file; the spell-use command takes 8876, directly after the level-box
    /// command's 8874.
    /// </summary>
    public class CMD_ABYSS_SPELL_USE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8876;
        }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.AbyssInfo.CMD_ABYSS_SPELL_USE(player, args);
        }
    }

    public class CMD_ABYSS_RESET : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8877;
        }

        /// <summary>
        /// Arguments are passed through untouched, so any reset limits or costs are enforced inside
        /// AbyssInfo.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.AbyssInfo.CMD_ABYSS_RESET(player, args);
        }
    }

    public class CMD_ABYSS_REFRESH : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8878;
        }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.AbyssInfo.CMD_ABYSS_REFRESH(player, args);
        }
    }

    public class CMD_ABYSS_SELECT : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8879;
        }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.AbyssInfo.CMD_ABYSS_SELECT(player, args);
        }
    }

    /// <summary>
    /// Holds the highest id in this file, 8880.
    /// </summary>
    public class CMD_ABYSS_OPENSTAR : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8880;
        }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.AbyssInfo.CMD_ABYSS_OPENSTAR(player, args);
        }
    }
}
