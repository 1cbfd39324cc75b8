namespace ETModel
{
    /// <summary>
    /// Where an equip log entry comes from (the fromType of the resource log, 0 being no source).
    /// The values are not fixed by any file.
    /// </summary>
    public enum EquipFromType
    {
        Gain = 1,
        Combine = 2,
    }
}
