/*
 * Binds inner ids 17001–17005 to red-packet systems. AInnerMessage subclasses implement Process
 * and send no reply; AInnerCommand subclasses implement Handle and return DData. Every handler
 * hands args unchanged to one system method, along with the single instance of its component. Id
 * 17001 targets RedPacketComponent and the rest target ZoneRedPacketComponent.
 */
using System.Security.Cryptography;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 同步红包
	/// </summary>
	public class MSG_CS2G_ZONE_RED_PACKET_SYNC : AInnerMessage
	{
		public override ushort MsgID => 17001;

        protected override ETTask Process(DData args)
        {
			// This sync message uses RedPacketComponentSystem, the only handler here that does not
			// use the zone component.
			return RedPacketComponentSystem.MSG_CS2G_ZONE_RED_PACKET_SYNC(SingleComponent<RedPacketComponent>.Instance, args);
        }
	}

	/// <summary>
	/// 玩家发送红包自己处理
	/// </summary>
	public class MSG_G2CS_ZONE_RED_PACKET_SEND : AInnerMessage
	{
		public override ushort MsgID => 17002;

		protected override ETTask Process(DData args)
		{
			// A one-way message: whatever the system method does, no data returns to the sender.
			return ZoneRedPacketComponentSystem.MSG_G2CS_ZONE_RED_PACKET_SEND(SingleComponent<ZoneRedPacketComponent>.Instance, args);
		}
	}

	/// <summary>
	/// 玩家领红包
	/// </summary>
	public class CMD_G2CS_ZONE_RED_PACKET_REWARD : AInnerCommand
	{
		public override ushort MsgID => 17003;

		public override ETTask<DData> Handle(DData args)
		{
			// The system's task is returned directly with no try/catch, so any failure is left to
			// the caller of Handle.
			return ZoneRedPacketComponentSystem.CMD_G2CS_ZONE_RED_PACKET_REWARD(SingleComponent<ZoneRedPacketComponent>.Instance, args);
		}
	}

	/// <summary>
	/// 获取红包领取详情
	/// </summary>
	public class CMD_G2CS_ZONE_RED_PACKET_GET_LIST : AInnerCommand
	{
		public override ushort MsgID => 17004;

		public override ETTask<DData> Handle(DData args)
		{
			return ZoneRedPacketComponentSystem.CMD_G2CS_ZONE_RED_PACKET_GET_LIST(SingleComponent<ZoneRedPacketComponent>.Instance, args);
		}
	}

	/// <summary>
	/// Removal is one-way like the send at 17002, while reward and list queries at 17003 and 17004
	/// return data.
	/// </summary>
	public class MSG_CS2G_ZONE_RED_PACKET_REMOVE : AInnerMessage
	{
		public override ushort MsgID => 17005;

		protected override ETTask Process(DData args)
		{
			return ZoneRedPacketComponentSystem.MSG_CS2G_ZONE_RED_PACKET_REMOVE(SingleComponent<ZoneRedPacketComponent>.Instance, args);
		}
	}
}
