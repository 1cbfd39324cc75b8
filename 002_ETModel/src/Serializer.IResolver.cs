namespace ETModel
{
    public static partial class Serializer
    {
        /// <summary>
        /// A resolver of one element type: reads and writes T, and through IResolver any value.
        /// </summary>
        internal interface IResolver<T> : IResolver, IReadResolver<T>, IWriteResolver<T>
        {
        }
    }
}
