namespace ETModel
{
    /// <summary>
    /// A watched number that can also be written.
    /// </summary>
    public interface IValue : IReadOnlyValue
    {
        new Fix64 Value { get; set; }
    }
}
