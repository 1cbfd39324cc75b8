/*
 * Maps fifteen hero spirit message IDs onto the method of the same name on
 * player.HeroSpiritContainer. IDs 9220 to 9226 cover activation, stars, wishes, skill awakening,
 * resets and drawing, and 9230 to 9237 cover the attribute plans. Every class here only forwards
 * the player and the raw args, so all validation and response building happens in the container.
 * The container is shared by all of these commands.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Each command pairs one message ID with one container method, so changing an ID here changes
    /// which client message reaches that method.
    /// </summary>
    public class CMD_HEROSPIRIT_ACTIVE : RoleCommand
    {
        public override ushort GetMsgID() => 9220;

        /// <summary>
        /// This method is not marked async and returns the container's task as it is, so any error
        /// response comes from the container unchanged.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_ACTIVE(player, args);
        }
    }

    public class CMD_HEROSPIRIT_STAR : RoleCommand
    {
        public override ushort GetMsgID() => 9221;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_STAR(player, args);
        }
    }

    public class CMD_HEROSPIRIT_WISH : RoleCommand
    {
        public override ushort GetMsgID() => 9222;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_WISH(player, args);
        }
    }

    public class CMD_HEROSPIRIT_SKILL_AWAKE : RoleCommand
    {
        public override ushort GetMsgID() => 9223;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_SKILL_AWAKE(player, args);
        }
    }

    public class CMD_HEROSPIRIT_RESET : RoleCommand
    {
        public override ushort GetMsgID() => 9224;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_RESET(player, args);
        }
    }

    /// <summary>
    /// Message 9225 is a chapter-level reset, separate from the general reset on 9224, and it has
    /// its own container method.
    /// </summary>
    public class CMD_HEROSPIRIT_RESET_CHAPTER : RoleCommand
    {
        public override ushort GetMsgID() => 9225;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_RESET_CHAPTER(player, args);
        }
    }

    /// <summary>
    /// 9226 is the last ID in the first group; the plan commands start again at 9230.
    /// </summary>
    public class CMD_HEROSPIRIT_DRAW : RoleCommand
    {
        public override ushort GetMsgID() => 9226;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_DRAW(player, args);
        }
    }

    /// <summary>
    /// The plan commands, 9230 to 9237, all route to methods with the PLAN_ prefix on the same
    /// container as the commands above.
    /// </summary>
    public class CMD_HEROSPIRIT_PLAN_SWITCH : RoleCommand
    {
        public override ushort GetMsgID() => 9230;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_PLAN_SWITCH(player, args);
        }
    }

    public class CMD_HEROSPIRIT_PLAN_RENAME : RoleCommand
    {
        public override ushort GetMsgID() => 9231;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_PLAN_RENAME(player, args);
        }
    }

    public class CMD_HEROSPIRIT_PLAN_ATTR_ORDER : RoleCommand
    {
        public override ushort GetMsgID() => 9232;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_PLAN_ATTR_ORDER(player, args);
        }
    }

    public class CMD_HEROSPIRIT_PLAN_ATTR_DISABLE : RoleCommand
    {
        public override ushort GetMsgID() => 9233;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_PLAN_ATTR_DISABLE(player, args);
        }
    }

    public class CMD_HEROSPIRIT_PLAN_RESET : RoleCommand
    {
        public override ushort GetMsgID() => 9234;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_PLAN_RESET(player, args);
        }
    }

    public class CMD_HEROSPIRIT_PLAN_UPDATE : RoleCommand
    {
        public override ushort GetMsgID() => 9235;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_PLAN_UPDATE(player, args);
        }
    }

    /// <summary>
    /// 9236 goes to a separate container method from the single update on 9235, so the two can be
    /// changed apart.
    /// </summary>
    public class CMD_HEROSPIRIT_PLAN_UPDATEALL : RoleCommand
    {
        public override ushort GetMsgID() => 9236;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_PLAN_UPDATEALL(player, args);
        }
    }

    /// <summary>
    /// 9237 is the last plan command, and like the others it passes args through without reading
    /// them.
    /// </summary>
    public class CMD_HEROSPIRIT_PLAN_CHAPTERCONFIG : RoleCommand
    {
        public override ushort GetMsgID() => 9237;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.HeroSpiritContainer.CMD_HEROSPIRIT_PLAN_CHAPTERCONFIG(player, args);
        }
    }


}
