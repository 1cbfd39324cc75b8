namespace ETModel
{
    /// <summary>
    /// A modifier whose operand is a value of type T.
    /// </summary>
    public interface IModifier<out T> : IModifier where T : IReadOnlyValue
    {
    }
}
