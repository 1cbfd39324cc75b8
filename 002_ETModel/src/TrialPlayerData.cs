namespace ETModel
{
    /// <summary>
    /// One unit's entry in the trial's player data; its field names are the entry's keys.
    /// </summary>
    public class TrialPlayerData
    {
        public int HpP;
    }
}
