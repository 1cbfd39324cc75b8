/*
 * A protobuf reply whose tags 15, 14, 13 and 1 match the layout that G2C_LoginSerializer reads and
 * writes for G2C_Login.
 */
namespace ETModel
{
	/// <summary>
	/// Reply to C2G_Common: the command's result as protobuf DData.
	/// </summary>
	[Message(20012)]
	[ProtoBuf.ProtoContract]
	public class G2C_Common : IResponse, IMessage
	{
		[ProtoBuf.ProtoMember(15)]
		public int RpcId { get; set; }

		[ProtoBuf.ProtoMember(14)]
		public int Error { get; set; }

		[ProtoBuf.ProtoMember(13, IsRequired = false)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Message { get; set; } = "";

		/// <summary>
		/// With OverwriteList, a read replaces any bytes Data already holds instead of appending to
		/// them.
		/// </summary>
		[ProtoBuf.ProtoMember(1, IsRequired = false, DataFormat = ProtoBuf.DataFormat.Default, OverwriteList = true)]
		public byte[] Data { get; set; }
	}
}
