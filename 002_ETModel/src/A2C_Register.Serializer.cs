namespace ETModel {
	public class A2C_RegisterSerializer : ProtoBaseSerializer, ProtoBuf.Serializers.ISerializer<A2C_Register> {
		/// <summary>
		/// Reads A2C_Register by tag; absent fields keep the instance's current values.
		/// </summary>
		public A2C_Register Read(ref ProtoBuf.ProtoReader.State state, A2C_Register value) {
			if (value == null)
				value = state.CreateInstance<A2C_Register>();
			while (state.ReadFieldHeader() > 0)
				switch (state.FieldNumber) {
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
		/// Tag numbers here must stay equal to the ProtoMember numbers on A2C_Register.
		/// </summary>
		public void Write(ref ProtoBuf.ProtoWriter.State state, A2C_Register value) {
			WriteString(ref state, 13, value.Message);
			WriteInt32(ref state, 14, value.Error);
			WriteInt32(ref state, 15, value.RpcId);
		}
	}
}
