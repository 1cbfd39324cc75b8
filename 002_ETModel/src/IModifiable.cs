using System;

namespace ETModel
{
    /// <summary>
    /// A modifiable value that is handed back with Dispose.
    /// </summary>
    public interface IModifiable : IModifiableValue, IDisposable
    {
    }
}
