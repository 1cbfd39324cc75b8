namespace ETModel
{
    /// <summary>
    /// Server commands between game servers about a player's team.
    /// </summary>
    public enum TeamCommand : ushort
    {
        G2G_RoleTeam = 7026,
        G2G_RoleTeamPower = 7027,
    }
}
