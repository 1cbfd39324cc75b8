namespace ETModel
{
    /// <summary>
    /// One stored battle: the replay id, the player, when and with what power. Client caches the
    /// payload built for clients.
    /// </summary>
    public class BattleRecord
    {
        public string ID;
        public string Guid;
        public long Time;
        public long Power;
        public DData Client;

        public static BattleRecord Create(string id, string guid, long time, long power)
        {
            return new BattleRecord { ID = id, Guid = guid, Time = time, Power = power };
        }

        public static BattleRecord Restore(DData data)
        {
            return new BattleRecord
            {
                ID = data.QueryString("id"),
                Guid = data.QueryString("guid"),
                Time = data.QueryLong("time"),
                Power = data.QueryLong("power"),
            };
        }

        public DData Export()
        {
            DData data = new DData(4);
            data.Set("id", ID);
            data.Set("guid", Guid);
            data.Set("time", Time);
            data.Set("power", Power);
            return data;
        }
    }
}
