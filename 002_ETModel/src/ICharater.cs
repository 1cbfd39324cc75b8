namespace ETModel
{
    /// <summary>
    /// A holder of a hero's stats.
    /// </summary>
    public interface ICharater
    {
    }
}
