namespace ETModel
{
    public static partial class Serializer
    {
        /// <summary>
        /// Formatter codes of the IBufferFormatter types that take theirs from here ([JsonBinary]); the
        /// other types give theirs as numbers (1, 95-103, 106-108), so a code here is one none of them uses.
        /// </summary>
        public enum IBufferFormatterPort
        {
            Chat = 104,
        }
    }
}
