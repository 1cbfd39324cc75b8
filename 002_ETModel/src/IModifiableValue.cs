using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// A value made of an initial value and the modifiers applied to it in order.
    /// </summary>
    public interface IModifiableValue : IReadOnlyValue
    {
        IReadOnlyValue Initial { get; }

        ICollection<IModifier> Modifiers { get; }
    }
}
