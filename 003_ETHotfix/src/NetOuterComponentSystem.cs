using System.Net;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Listens for clients at the endpoint, with 2-byte packet lengths; the packer, dispatcher and
	/// multi-packet handler are those of the WebSocket outer network.
	/// </summary>
	[ObjectSystem]
	public class NetOuterComponentAwakeSystem : AwakeSystem<NetOuterComponent, IPEndPoint>
	{
		public override void Awake(NetOuterComponent self, IPEndPoint iPEndPoint)
		{
			self.Awake(self.Protocol, iPEndPoint, 2);
			self.MessagePacker = new ProtobufPacker();
			self.MessageDispatcher = new OuterMessageDispatcher();
			self.MultiPacketHandler = new ProtobufMultiPacket();
		}
	}

	[ObjectSystem]
	public class NetOuterComponentLoadSystem : LoadSystem<NetOuterComponent>
	{
		public override void Load(NetOuterComponent self)
		{
			self.MessagePacker = new ProtobufPacker();
			self.MessageDispatcher = new OuterMessageDispatcher();
			self.MultiPacketHandler = new ProtobufMultiPacket();
		}
	}

	[ObjectSystem]
	public class NetOuterComponentUpdateSystem : UpdateSystem<NetOuterComponent>
	{
		public override void Update(NetOuterComponent self)
		{
			self.Update();
		}
	}
}
