namespace ETModel {
	public class L2C_LoginSerializer : ProtoBaseSerializer, ProtoBuf.Serializers.ISerializer<L2C_Login> {
		/// <summary>
		/// Reads L2C_Login by tag; absent fields keep the instance's current values.
		/// Data replaces what the instance held, as its OverwriteList asks.
		/// </summary>
		public L2C_Login Read(ref ProtoBuf.ProtoReader.State state, L2C_Login value) {
			if (value == null)
				value = state.CreateInstance<L2C_Login>();
			while (state.ReadFieldHeader() > 0)
				switch (state.FieldNumber) {
					case 1:
						value.Address = ReadString(ref state);
						break;
					case 2:
						value.Data = ReadBytes(ref state, null);
						break;
					case 13:
						value.Message = ReadString(ref state);
						break;
					case 14:
						value.Error = ReadInt32(ref state);
						break;
					case 15:
						value.RpcId = ReadInt32(ref state);
						break;
					// Unknown tags are skipped.
					default:
						state.SkipField();
						break;
				}
			return value;
		}

		/// <summary>
		/// Tag numbers here must stay equal to the ProtoMember numbers on L2C_Login.
		/// </summary>
		public void Write(ref ProtoBuf.ProtoWriter.State state, L2C_Login value) {
			WriteString(ref state, 1, value.Address);
			WriteBytes(ref state, 2, value.Data);
			WriteString(ref state, 13, value.Message);
			WriteInt32(ref state, 14, value.Error);
			WriteInt32(ref state, 15, value.RpcId);
		}
	}
}
