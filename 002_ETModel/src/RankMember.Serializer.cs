/*
 * Protobuf reader and writer for RankMember over fields 1 to 11. Fields 1 to 4 use the same
 * numbers and read calls as RankRecordSerializer, so RankRecord bytes decode here with fields 5 to
 * 11 left untouched.
 */
namespace ETModel {
	public class RankMemberSerializer : ProtoBaseSerializer, ProtoBuf.Serializers.ISerializer<RankMember> {
		public RankMember Read(ref ProtoBuf.ProtoReader.State state, RankMember value) {
			if (value == null)
				value = state.CreateInstance<RankMember>();
			// A given instance is updated in place rather than replaced, so absent fields keep
			// their earlier values.
			while (state.ReadFieldHeader() > 0)
				switch (state.FieldNumber) {
					case 1:
						value.Rank = ReadInt32(ref state);
						break;
					case 2:
						value.Score = ReadInt64(ref state);
						break;
					case 3:
						value.Guid = ReadString(ref state);
						break;
					case 4:
						value.Payload = ReadInt32(ref state);
						break;
					case 5:
						value.Name = ReadString(ref state);
						break;
					case 6:
						value.Icon = ReadInt32(ref state);
						break;
					case 7:
						value.Title = ReadInt64(ref state);
						break;
					case 8:
						value.Frame = ReadInt64(ref state);
						break;
					case 9:
						value.Dist = ReadInt32(ref state);
						break;
					case 10:
						// Payloads is passed to the generic Read along with the state, and the
						// returned value replaces the property.
						value.Payloads = Read(ref state, value.Payloads);
						break;
					case 11:
						value.Power = ReadInt64(ref state);
						break;
					default:
						state.SkipField();
						break;
				}
			return value;
		}

		public void Write(ref ProtoBuf.ProtoWriter.State state, RankMember value) {
			// Emits fields in ascending order, with Payloads going through the generic Write
			// overload.
			WriteInt32(ref state, 1, value.Rank);
			WriteInt64(ref state, 2, value.Score);
			WriteString(ref state, 3, value.Guid);
			WriteInt32(ref state, 4, value.Payload);
			WriteString(ref state, 5, value.Name);
			WriteInt32(ref state, 6, value.Icon);
			WriteInt64(ref state, 7, value.Title);
			WriteInt64(ref state, 8, value.Frame);
			WriteInt32(ref state, 9, value.Dist);
			Write(ref state, 10, value.Payloads);
			WriteInt64(ref state, 11, value.Power);
		}
	}
}
