namespace ETModel
{
    /// <summary>
    /// Server commands between game servers about mail.
    /// </summary>
    public enum MailsCommand : ushort
    {
        G2G_SendMail = 7033,
    }
}
