namespace ETModel
{
    /// <summary>
    /// Where a unit log entry comes from (the fromType of the resource log). 0 is no source and
    /// the unit removal logs pass 1, so Gain, which no file fixes, takes the next free value.
    /// </summary>
    public enum UnitFromType
    {
        Gain = 2,
    }
}
