namespace ETModel
{
    /// <summary>
    /// The charge values a team carries into battle; its field names are the team data's keys.
    /// </summary>
    public class ChargeContainer
    {
        public Fix64 ChargeBuff2;
    }
}
