/*
 * Maps wild roar inner ids 7400–7415 to two systems. Join, game data, item use, reset and exit go
 * to ZoneWildRoarComponentSystem on the single ZoneWildRoarComponent. Client push, join-all,
 * inherit, join/exit dates and item log go to WildRoarComponentSystem on the single
 * WildRoarComponent. Most are AInnerCommand handlers that return DData. Only 7413 and 7415 are
 * one-way AInnerMessage handlers, and 7415 is the only one that unpacks args itself.
 */
using System.Security.Cryptography;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 荒野乱斗join
    /// </summary>
	public class CMD_G2CS_ZONE_WILDROAR_JOIN : AInnerCommand
    {
        /// <summary>
        /// Join (7400) and exit (7407) both use the zone component, so their state lives on one
        /// instance.
        /// </summary>
        public override ushort MsgID => 7400;

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneWildRoarComponentSystem.CMD_G2CS_ZONE_WILDROAR_JOIN(SingleComponent<ZoneWildRoarComponent>.Instance, args);
        }
    }

    /// <summary>
	/// 荒野乱斗开始计时
	/// </summary>
    public class CMD_G2CS_WILDROAR_GAME_DATA : AInnerCommand
    {
        public override ushort MsgID => 7401;

        public override ETTask<DData> Handle(DData args)
        {
            // Game data and item use hand args unchanged to the zone system and return its DData.
            return ZoneWildRoarComponentSystem.CMD_G2CS_WILDROAR_GAME_DATA(SingleComponent<ZoneWildRoarComponent>.Instance, args);
        }
    }

    /// <summary>
	/// 道具使用处理
	/// </summary>
    public class CMD_G2CS_WILDROAR_USE_ITEM : AInnerCommand
    {
        public override ushort MsgID => 7402;

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneWildRoarComponentSystem.CMD_G2CS_WILDROAR_USE_ITEM(SingleComponent<ZoneWildRoarComponent>.Instance, args);
        }
    }

    /// <summary>
	/// 跨服重置
	/// </summary>
    public class CMD_G2CS_WILDROAR_RESET : AInnerCommand
    {
        public override ushort MsgID => 7403;

        public override ETTask<DData> Handle(DData args)
        {
            // This reset is a command, so the caller receives DData back from the zone system.
            return ZoneWildRoarComponentSystem.CMD_G2CS_WILDROAR_RESET(SingleComponent<ZoneWildRoarComponent>.Instance, args);
        }
    }

    /// <summary>
    /// 推送课客户端消息
    /// </summary>
	public class MSG_CS2G_WILDROAR_CLIENT : AInnerCommand
    {
        /// <summary>
        /// Despite the MSG prefix, this class derives from AInnerCommand, so the client push
        /// returns a DData reply.
        /// </summary>
        public override ushort MsgID => 7406;

        public override ETTask<DData> Handle(DData args)
        {
            return WildRoarComponentSystem.MSG_CS2G_WILDROAR_CLIENT(SingleComponent<WildRoarComponent>.Instance, args);
        }
    }

    /// <summary>
    /// 荒野乱斗exit
    /// </summary>
    public class CMD_G2CS_ZONE_WILDROAR_EXIT : AInnerCommand
    {
	    public override ushort MsgID => 7407;

	    public override ETTask<DData> Handle(DData args)
	    {
		    return ZoneWildRoarComponentSystem.CMD_G2CS_ZONE_WILDROAR_EXIT(SingleComponent<ZoneWildRoarComponent>.Instance, args);
	    }
    }

    /// <summary>
	/// 全服join
	/// </summary>
    public class CMD_CS2G_WILDROAR_JOIN_ALL : AInnerCommand
    {
	    public override ushort MsgID => 7409;

	    public override ETTask<DData> Handle(DData args)
	    {
		    // Join-all uses WildRoarComponent rather than the zone component used by the per-zone
		    // join at 7400.
		    return WildRoarComponentSystem.CMD_CS2G_WILDROAR_JOIN_ALL(SingleComponent<WildRoarComponent>.Instance, args);
	    }
    }

    /// <summary>
    /// 后续的服的中转逻辑
    /// </summary>
	public class CMD_CS2G_WILDROAR_INHERIT : AInnerCommand
    {
	    public override ushort MsgID => 7410;

        public override ETTask<DData> Handle(DData args)
        {
            // Inherit passes args through WildRoarComponentSystem and returns its DData.
            return WildRoarComponentSystem.CMD_CS2G_WILDROAR_INHERIT(SingleComponent<WildRoarComponent>.Instance, args);
        }
    }

    /// <summary>
	/// 通知KF 自己记录join的时间
	/// </summary>
    public class CMD_G2G_WILDROAR_SET_JOIN_DATE : AInnerCommand
    {
        /// <summary>
        /// 7411 and 7412 record join and exit times on WildRoarComponent and return DData.
        /// </summary>
        public override ushort MsgID => 7411;

        public override ETTask<DData> Handle(DData args)
        {
            return WildRoarComponentSystem.CMD_G2G_WILDROAR_SET_JOIN_DATE(SingleComponent<WildRoarComponent>.Instance, args);
        }
    }

    /// <summary>
	/// 通知KF 自己记录exit的时间
	/// </summary>
    public class CMD_G2G_WILDROAR_SET_EXIT_DATE : AInnerCommand
    {
        public override ushort MsgID => 7412;

        public override ETTask<DData> Handle(DData args)
        {
            return WildRoarComponentSystem.CMD_G2G_WILDROAR_SET_EXIT_DATE(SingleComponent<WildRoarComponent>.Instance, args);
        }
    }

    /// <summary>
    /// 中转join
    /// </summary>
    public class MSG_CS2G_WILDROAR_SET_JOIN_DATE : AInnerMessage
    {
	    /// <summary>
	    /// The one-way counterpart of 7411: the join date is passed on with no reply.
	    /// </summary>
	    public override ushort MsgID => 7413;

	    protected override ETTask Process(DData args)
	    {
		    return WildRoarComponentSystem.MSG_CS2G_WILDROAR_SET_JOIN_DATE(SingleComponent<WildRoarComponent>.Instance, args);
	    }
    }

    /// <summary>
    /// 荒野乱斗全服日志
    /// </summary>
	public class MSG_CS2G_WILD_ROAR_ITEM_LOG : AInnerMessage
    {
	    public override ushort MsgID => 7415;

	    protected override ETTask Process(DData args)
	    {
		    // Unpacks three fields before the call: strings "legion" and "des" and int "i".
		    // Senders must use these exact keys, and no reply is sent.
		    return WildRoarComponentSystem.AddWildRoarItemLog(SingleComponent<WildRoarComponent>.Instance,args.QueryString("legion"),args.QueryString("des"),args.QueryInt("i"));
	    }
    }
}
