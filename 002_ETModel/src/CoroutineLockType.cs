namespace ETModel
{
    public enum CoroutineLockType
    {
        None,

        Location, // location server 分布式读写锁
        ActorLocationSender,
        Mailbox,

        DB, // 访问同一个db collection

        Account, // 账号注册，token验证

        Login, // 登录队列，相同帐号如果重复登录，会顶下线，为了避免存档冲突，依次排队登录

        Player, // 同一个玩家说话，邮件之类的，需要依次排队

        Order, // 订单

        Admin, // GM操作

        Legion, // 军团数据

        Gameplay, // 游戏系统的锁

        Resources, // 资源共享，共享连接hhttpclient/阿里存储服等
        ResourcesLoader, // 图标加载

        /// <summary>
        /// This stays last as a count or upper bound; new lock types belong before it.
        /// </summary>
        Max,
    }
}
