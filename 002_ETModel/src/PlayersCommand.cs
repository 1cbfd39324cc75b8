namespace ETModel
{
    /// <summary>
    /// Server commands between game servers about one player; the ids are those the senders use.
    /// </summary>
    public enum PlayersCommand : ushort
    {
        G2G_QueryPlayer = 7010,
        G2G_PlayersPush = 7016,
        G2G_RoleMessage = 7019,
        G2G_PlayerHorn = 7020,
        G2G_ServerHorn = 7021,
        G2G_RoleNotice = 7023,
        G2G_RoleConfirm = 7024,
        G2G_RoleOption = 7025,
        G2G_RoleAttrib = 7028,
    }
}
