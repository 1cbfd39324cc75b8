namespace ETModel
{
    public static partial class Serializer
    {
        /// <summary>
        /// A protobuf contract that writes itself into the project's buffers; the serializer
        /// stores it as its type's formatter code followed by these bytes.
        /// </summary>
        public interface IProtobuf
        {
            void Serialize(BufferWriter writer);
            void Deserialize(BufferReader reader);
        }
    }
}
