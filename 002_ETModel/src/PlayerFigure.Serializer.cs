/*
 * Protobuf reader and writer for PlayerFigure, mapping field numbers 1 to 9 to its properties in
 * both directions.
 */
namespace ETModel {
	public class PlayerFigureSerializer : ProtoBaseSerializer, ProtoBuf.Serializers.ISerializer<PlayerFigure> {
		public PlayerFigure Read(ref ProtoBuf.ProtoReader.State state, PlayerFigure value) {
			// When no instance is passed in, the state creates one; otherwise fields are set on
			// the given object.
			if (value == null)
				value = state.CreateInstance<PlayerFigure>();
			// Ends when ReadFieldHeader returns zero at the end of the message; each case must
			// consume exactly its own field's value.
			while (state.ReadFieldHeader() > 0)
				switch (state.FieldNumber) {
					case 1:
						value.Guid = ReadString(ref state);
						break;
					case 2:
						value.Name = ReadString(ref state);
						break;
					case 3:
						value.Dist = ReadInt32(ref state);
						break;
					case 4:
						value.Icon = ReadInt32(ref state);
						break;
					case 5:
						value.Frame = ReadInt64(ref state);
						break;
					case 6:
						value.Title = ReadInt64(ref state);
						break;
					case 7:
						value.Level = ReadInt32(ref state);
						break;
					case 8:
						value.Power = ReadInt64(ref state);
						break;
					case 9:
						value.Payload = ReadInt32(ref state);
						break;
					default:
						// Unknown numbers are skipped rather than rejected, so extra fields in the
						// data are ignored.
						state.SkipField();
						break;
				}
			return value;
		}

		public void Write(ref ProtoBuf.ProtoWriter.State state, PlayerFigure value) {
			WriteString(ref state, 1, value.Guid);
			WriteString(ref state, 2, value.Name);
			WriteInt32(ref state, 3, value.Dist);
			WriteInt32(ref state, 4, value.Icon);
			WriteInt64(ref state, 5, value.Frame);
			WriteInt64(ref state, 6, value.Title);
			WriteInt32(ref state, 7, value.Level);
			WriteInt64(ref state, 8, value.Power);
			WriteInt32(ref state, 9, value.Payload);
		}
	}
}
