namespace ETModel
{
    /// <summary>
    /// One entry of a team's "SlotInfos" list; its field names are the entry's keys.
    /// </summary>
    public class TeamSlotInfo
    {
        public long IID;
    }
}
