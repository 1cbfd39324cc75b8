namespace ETModel
{
    /// <summary>
    /// Marks an IMailboxHandler for the mailbox type it serves, on the app types given.
    /// </summary>
    public class MailboxHandlerAttribute : BaseAttribute
    {
        public AppType Type { get; }

        public string MailboxType { get; }

        public MailboxHandlerAttribute(AppType appType, string mailboxType)
        {
            this.Type = appType;
            this.MailboxType = mailboxType;
        }
    }
}
