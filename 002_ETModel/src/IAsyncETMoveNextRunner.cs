/*
 * Internal contract with a MoveNext delegate and Dispose, visible only inside this assembly.
 */
namespace ETModel
{
    internal interface IAsyncETMoveNextRunner
    {
        System.Action MoveNext { get; }
        void Dispose();
    }
}
