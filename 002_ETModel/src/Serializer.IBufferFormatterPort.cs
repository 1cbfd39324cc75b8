namespace ETModel
{
    public static partial class Serializer
    {
        /// <summary>
        /// Formatter codes of the IBufferFormatter types that take theirs from here ([JsonBinary]); the
        /// other types give theirs as numbers (1, 2, 4-6, 94-111), so a code here is one none of them uses
        /// (104 is LegionWarData's).
        /// </summary>
        public enum IBufferFormatterPort
        {
            Chat = 3,
        }
    }
}
