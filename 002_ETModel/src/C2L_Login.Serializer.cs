namespace ETModel {
	public class C2L_LoginSerializer : ProtoBaseSerializer, ProtoBuf.Serializers.ISerializer<C2L_Login> {
		/// <summary>
		/// Reads C2L_Login by tag; absent fields keep the instance's current values.
		/// Data replaces what the instance held, as its OverwriteList asks.
		/// </summary>
		public C2L_Login Read(ref ProtoBuf.ProtoReader.State state, C2L_Login value) {
			if (value == null)
				value = state.CreateInstance<C2L_Login>();
			while (state.ReadFieldHeader() > 0)
				switch (state.FieldNumber) {
					case 1:
						value.DistId = ReadInt32(ref state);
						break;
					case 2:
						value.Account = ReadString(ref state);
						break;
					case 3:
						value.Version = ReadString(ref state);
						break;
					case 4:
						value.Client = ReadInt32(ref state);
						break;
					case 5:
						value.Reconnect = ReadBoolean(ref state);
						break;
					case 6:
						value.Data = ReadBytes(ref state, null);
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
		/// Tag numbers here must stay equal to the ProtoMember numbers on C2L_Login.
		/// </summary>
		public void Write(ref ProtoBuf.ProtoWriter.State state, C2L_Login value) {
			WriteInt32(ref state, 1, value.DistId);
			WriteString(ref state, 2, value.Account);
			WriteString(ref state, 3, value.Version);
			WriteInt32(ref state, 4, value.Client);
			WriteBoolean(ref state, 5, value.Reconnect);
			WriteBytes(ref state, 6, value.Data);
			WriteInt32(ref state, 15, value.RpcId);
		}
	}
}
