using System;

namespace ETModel
{
    /// <summary>
    /// The shared DData.Empty: it holds nothing and refuses writes through Set, since every user
    /// would see them.
    /// </summary>
    public class EmptyDData : DData
    {
        public override DData Set(string key, object value)
        {
            throw new NotSupportedException($"DData.Empty cannot be written, key {key}.");
        }
    }
}
