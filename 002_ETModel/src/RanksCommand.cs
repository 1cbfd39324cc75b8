namespace ETModel
{
    /// <summary>
    /// Server commands to game servers about the leaderboards.
    /// </summary>
    public enum RanksCommand : ushort
    {
        Insert = 7037,
        BatchInsert = 7038,
        Balance = 7039,
        BalanceDist = 7040,
    }
}
