/*
 * Request numbered 20001 with an RPC id, a DistId, account and version strings, a client number, a
 * reconnect flag and an optional byte payload, encoded by C2L_LoginSerializer.
 */
namespace ETModel
{
	[Message(20001)]
	[ProtoBuf.ProtoContract(Serializer = typeof(C2L_LoginSerializer))]
	public class C2L_Login : IRequest, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		[ProtoBuf.ProtoMember(1)]
		public int DistId { get; set; }

		[ProtoBuf.ProtoMember(2, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Account { get; set; } = "";
		[ProtoBuf.ProtoMember(3, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Version { get; set; } = "";
		[ProtoBuf.ProtoMember(4)]
		public int Client { get; set; }

		[ProtoBuf.ProtoMember(5)]
		public bool Reconnect { get; set; }

		/// <summary>
		/// Data has no initializer, so it stays null until set; OverwriteList asks that incoming
		/// bytes replace it rather than extend it.
		/// </summary>
		[ProtoBuf.ProtoMember(6, IsRequired = false, DataFormat = ProtoBuf.DataFormat.Default, OverwriteList = true)]
		public byte[] Data { get; set; }
	}
}
