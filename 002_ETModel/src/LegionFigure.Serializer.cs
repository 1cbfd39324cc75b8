/*
 * Protobuf reader and writer for LegionFigure, whose case numbers mirror the class's ProtoMember
 * numbers 1 through 11.
 */
namespace ETModel {
	public class LegionFigureSerializer : ProtoBaseSerializer, ProtoBuf.Serializers.ISerializer<LegionFigure> {
		public LegionFigure Read(ref ProtoBuf.ProtoReader.State state, LegionFigure value) {
			// A supplied instance is filled in place, so fields missing from the data keep their
			// current values.
			if (value == null)
				value = state.CreateInstance<LegionFigure>();
			while (state.ReadFieldHeader() > 0)
				switch (state.FieldNumber) {
					case 1:
						value.Guid = ReadString(ref state);
						break;
					case 2:
						value.Name = ReadString(ref state);
						break;
					case 3:
						value.Icon = ReadInt32(ref state);
						break;
					case 4:
						value.Level = ReadInt32(ref state);
						break;
					case 5:
						value.Exp = ReadInt32(ref state);
						break;
					case 6:
						value.Count = ReadInt32(ref state);
						break;
					case 7:
						value.Slogan = ReadString(ref state);
						break;
					case 8:
						// Field 8 is the only bool and uses ReadBoolean; changing its type means
						// changing this case and the WriteBoolean call together.
						value.NeedAuth = ReadBoolean(ref state);
						break;
					case 9:
						value.AuthPower = ReadInt32(ref state);
						break;
					case 10:
						value.State = ReadInt32(ref state);
						break;
					case 11:
						value.Dist = ReadInt32(ref state);
						break;
					default:
						// Numbers outside 1 to 11 are skipped, which keeps the reader positioned
						// at the next field header.
						state.SkipField();
						break;
				}
			return value;
		}

		public void Write(ref ProtoBuf.ProtoWriter.State state, LegionFigure value) {
			// Writes fields in ascending number order, matching the cases in Read.
			WriteString(ref state, 1, value.Guid);
			WriteString(ref state, 2, value.Name);
			WriteInt32(ref state, 3, value.Icon);
			WriteInt32(ref state, 4, value.Level);
			WriteInt32(ref state, 5, value.Exp);
			WriteInt32(ref state, 6, value.Count);
			WriteString(ref state, 7, value.Slogan);
			WriteBoolean(ref state, 8, value.NeedAuth);
			WriteInt32(ref state, 9, value.AuthPower);
			WriteInt32(ref state, 10, value.State);
			WriteInt32(ref state, 11, value.Dist);
		}
	}
}
