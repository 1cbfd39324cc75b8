/*
 * Hand-written protobuf reader and writer for BulletChat, chosen by its ProtoContract; each case
 * number matches a ProtoMember on the class.
 */
namespace ETModel {
	public class BulletChatSerializer : ProtoBaseSerializer, ProtoBuf.Serializers.ISerializer<BulletChat> {
		public BulletChat Read(ref ProtoBuf.ProtoReader.State state, BulletChat value) {
			// A null value gets a fresh object; otherwise the data is merged into the given
			// instance, and absent fields stay unchanged.
			if (value == null)
				value = state.CreateInstance<BulletChat>();
			// Loops over field headers until the message ends; unknown numbers, including the
			// unused 8 and 9, are skipped so the reader stays aligned on the next header.
			while (state.ReadFieldHeader() > 0)
				switch (state.FieldNumber) {
					case 1:
						value.Id = ReadInt64(ref state);
						break;
					case 2:
						value.Room = ReadInt32(ref state);
						break;
					case 3:
						value.Screen = ReadInt32(ref state);
						break;
					case 4:
						value.Type = ReadInt32(ref state);
						break;
					case 5:
						value.State = ReadInt32(ref state);
						break;
					case 6:
						value.Message = ReadString(ref state);
						break;
					case 7:
						value.Payload = ReadInt32(ref state);
						break;
					case 10:
						value.Dist = ReadInt32(ref state);
						break;
					case 11:
						value.ActorId = ReadInt64(ref state);
						break;
					case 12:
						value.Name = ReadString(ref state);
						break;
					default:
						state.SkipField();
						break;
				}
			return value;
		}

		public void Write(ref ProtoBuf.ProtoWriter.State state, BulletChat value) {
			// Fields are written in ascending number order; a new member needs both a Write call
			// here and a Read case above.
			WriteInt64(ref state, 1, value.Id);
			WriteInt32(ref state, 2, value.Room);
			WriteInt32(ref state, 3, value.Screen);
			WriteInt32(ref state, 4, value.Type);
			WriteInt32(ref state, 5, value.State);
			WriteString(ref state, 6, value.Message);
			WriteInt32(ref state, 7, value.Payload);
			WriteInt32(ref state, 10, value.Dist);
			WriteInt64(ref state, 11, value.ActorId);
			WriteString(ref state, 12, value.Name);
		}
	}
}
