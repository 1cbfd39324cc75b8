/*
 * Builds the outward web listener for a WebOuterComponent: Awake opens it two ports above the
 * given endpoint and attaches the protobuf packer, the outer dispatcher and the multi-packet
 * handler. Load attaches fresh instances of these three again, and Update forwards every tick to
 * the component.
 */
using System.Net;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class WebOuterComponentAwakeSystem2 : AwakeSystem<WebOuterComponent, IPEndPoint>
    {
        public override void Awake(WebOuterComponent self, IPEndPoint iPEndPoint)
        {
            self.Awake(self.Protocol,$"http://*:{iPEndPoint.Port+2}/", 2);
            self.MessagePacker = new ProtobufPacker();
            self.MessageDispatcher = new OuterMessageDispatcher();
            self.MultiPacketHandler = new ProtobufMultiPacket();
        }
    }

    [ObjectSystem]
    public class WebOuterComponentLoadSystem : LoadSystem<WebOuterComponent>
    {
        public override void Load(WebOuterComponent self)
        {
            self.MessagePacker = new ProtobufPacker();
            self.MessageDispatcher = new OuterMessageDispatcher();
            self.MultiPacketHandler = new ProtobufMultiPacket();
        }
    }

    [ObjectSystem]
    public class WebOuterComponentUpdateSystem : UpdateSystem<WebOuterComponent>
    {
        public override void Update(WebOuterComponent self)
        {
            self.Update();
        }
    }
}
