/*
 * Protobuf reader and writer for RankRecord's four fields: rank, score, guid and payload.
 */
namespace ETModel {
	public class RankRecordSerializer : ProtoBaseSerializer, ProtoBuf.Serializers.ISerializer<RankRecord> {
		public RankRecord Read(ref ProtoBuf.ProtoReader.State state, RankRecord value) {
			if (value == null)
				value = state.CreateInstance<RankRecord>();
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
					default:
						// Anything past field 4 is skipped, so RankMember data reads here as just
						// its first four fields.
						state.SkipField();
						break;
				}
			return value;
		}

		public void Write(ref ProtoBuf.ProtoWriter.State state, RankRecord value) {
			// Writes fields 1 to 4 in order, each with the same number that RankMemberSerializer
			// uses.
			WriteInt32(ref state, 1, value.Rank);
			WriteInt64(ref state, 2, value.Score);
			WriteString(ref state, 3, value.Guid);
			WriteInt32(ref state, 4, value.Payload);
		}
	}
}
