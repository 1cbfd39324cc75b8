namespace ETModel
{
    public static class Const
    {
        /// <summary>
        /// 7 days × 86400 seconds = 604800.
        /// </summary>
        public const int MailMessageOverTime = 604800; //邮件内容保存时间,超过时间清理  --7天

        /// <summary>
        /// 30 days × 86400 seconds = 2592000, the same span as MailAttachOverDay.
        /// </summary>
        public const int MailAttachOverTime = 2592000; //邮件附件保存时间,超期自动领取 --30天

        /// <summary>
        /// This must be kept in step with MailAttachOverTime, which gives the same span in seconds.
        /// </summary>
        public const int MailAttachOverDay = 30; //邮件附件保存时间,超期自动领取 --30天

        public const string System = "sysrole"; //系统类型玩家,不消耗体力领取
    }
}
