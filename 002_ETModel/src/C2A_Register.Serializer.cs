namespace ETModel {
	public class C2A_RegisterSerializer : ProtoBaseSerializer, ProtoBuf.Serializers.ISerializer<C2A_Register> {
		/// <summary>
		/// Reads C2A_Register by tag; absent fields keep the instance's current values.
		/// </summary>
		public C2A_Register Read(ref ProtoBuf.ProtoReader.State state, C2A_Register value) {
			if (value == null)
				value = state.CreateInstance<C2A_Register>();
			while (state.ReadFieldHeader() > 0)
				switch (state.FieldNumber) {
					case 1:
						value.Account = ReadString(ref state);
						break;
					case 2:
						value.Password = ReadString(ref state);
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
		/// Tag numbers here must stay equal to the ProtoMember numbers on C2A_Register.
		/// </summary>
		public void Write(ref ProtoBuf.ProtoWriter.State state, C2A_Register value) {
			WriteString(ref state, 1, value.Account);
			WriteString(ref state, 2, value.Password);
			WriteInt32(ref state, 15, value.RpcId);
		}
	}
}
