/*
 * Protobuf reader and writer for Chat covering field numbers 1 through 17 with no gaps. Scalars
 * and strings go through typed helpers such as ReadInt32 and WriteString, while Payloads, Legion
 * and Relics go through the generic Read and Write overloads.
 */
namespace ETModel {
	public class ChatSerializer : ProtoBaseSerializer, ProtoBuf.Serializers.ISerializer<Chat> {
		public Chat Read(ref ProtoBuf.ProtoReader.State state, Chat value) {
			// A null value gets a fresh instance; a given one is updated in place, and fields the
			// data omits are kept.
			if (value == null)
				value = state.CreateInstance<Chat>();
			while (state.ReadFieldHeader() > 0)
				switch (state.FieldNumber) {
					case 1:
						value.Id = ReadInt64(ref state);
						break;
					case 2:
						value.Channel = ReadInt32(ref state);
						break;
					case 3:
						value.Type = ReadInt32(ref state);
						break;
					case 4:
						value.State = ReadInt32(ref state);
						break;
					case 5:
						value.Time = ReadInt32(ref state);
						break;
					case 6:
						value.Message = ReadString(ref state);
						break;
					case 7:
						value.Payload = ReadInt32(ref state);
						break;
					case 8:
						// Unlike the scalar cases, the current Payloads is handed to Read and the
						// returned value replaces it; Legion and Relics follow the same pattern.
						value.Payloads = Read(ref state, value.Payloads);
						break;
					case 9:
						value.ActorId = ReadInt64(ref state);
						break;
					case 10:
						value.Name = ReadString(ref state);
						break;
					case 11:
						value.Icon = ReadInt32(ref state);
						break;
					case 12:
						value.HeadFrame = ReadInt64(ref state);
						break;
					case 13:
						value.Title = ReadInt64(ref state);
						break;
					case 14:
						value.ChatFrame = ReadInt64(ref state);
						break;
					case 15:
						value.Dist = ReadInt32(ref state);
						break;
					case 16:
						value.Legion = Read(ref state, value.Legion);
						break;
					case 17:
						value.Relics = Read(ref state, value.Relics);
						break;
					default:
						// Skipping unknown numbers keeps the reader aligned, so data that carries
						// fields above 17 still decodes.
						state.SkipField();
						break;
				}
			return value;
		}

		public void Write(ref ProtoBuf.ProtoWriter.State state, Chat value) {
			// Writes in field-number order; adding a member means a new case in Read and a
			// matching call here, or the member is dropped.
			WriteInt64(ref state, 1, value.Id);
			WriteInt32(ref state, 2, value.Channel);
			WriteInt32(ref state, 3, value.Type);
			WriteInt32(ref state, 4, value.State);
			WriteInt32(ref state, 5, value.Time);
			WriteString(ref state, 6, value.Message);
			WriteInt32(ref state, 7, value.Payload);
			Write(ref state, 8, value.Payloads);
			WriteInt64(ref state, 9, value.ActorId);
			WriteString(ref state, 10, value.Name);
			WriteInt32(ref state, 11, value.Icon);
			WriteInt64(ref state, 12, value.HeadFrame);
			WriteInt64(ref state, 13, value.Title);
			WriteInt64(ref state, 14, value.ChatFrame);
			WriteInt32(ref state, 15, value.Dist);
			Write(ref state, 16, value.Legion);
			Write(ref state, 17, value.Relics);
		}
	}
}
