using System;

namespace ETModel
{
    /// <summary>
    /// A view of another DData that refuses writes through Set; it shares the other's entries, so
    /// it always shows the current data.
    /// </summary>
    public class ReadOnlyDData : DData
    {
        public ReadOnlyDData(DData db) : base(0)
        {
            Import(db);
        }

        public override DData Set(string key, object value)
        {
            throw new NotSupportedException($"Read-only data, cannot set {key}.");
        }
    }
}
