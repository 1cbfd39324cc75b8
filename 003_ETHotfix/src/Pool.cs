using System;

namespace Model
{
    /// <summary>
    /// Gives a pooled object back, for lists a deployer may or may not have been handed (null is
    /// skipped).
    /// </summary>
    public static class Pool
    {
        public static void Dispose(IDisposable pooled)
        {
            pooled?.Dispose();
        }
    }
}
