namespace ETModel
{
    /// <summary>
    /// Server commands between game servers about friends.
    /// </summary>
    public enum FriendsCommand : ushort
    {
        G2G_Duel = 7105,
    }
}
