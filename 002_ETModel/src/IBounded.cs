// ReSharper disable InterfaceWithSuperfluousKeyword

namespace ETModel
{
    /// <summary>
    /// Gives a lower and an upper bound as fixed-point Fix64 values from the global namespace.
    /// </summary>
    public interface IBounded
    {
        global::Fix64 MinValue { get; }
        global::Fix64 MaxValue { get; }
    }
}
