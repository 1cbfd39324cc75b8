namespace ETModel
{
    public enum GameChannel
    {
        None = 0,

        YS = 1, //1-ios应用商店 2-安卓官方渠道 3-QQ渠道 4-360渠道 5-百度渠道  6-腾讯应用宝渠道
        
        Official = 2, // 安卓官方渠道, the number the comment on YS gives it

        DorneTra = 3,
        
        Hive = 4,

        ZK = 5,
        
        DorneTra2 = 6,//新签名下的2区

        Union = 7,

        ChannelTest = 8,

        RenmeDor = 9,

        Qian = 10,

        Qian2 = 11,

        QianQuick = 12,

        KRMall = 13,

        QQMall = 14,

        Dian = 15, // 点金; not fixed by any file: the next free value
        
        /// <summary>
        /// Values from 101 to 999 are reserved for custom channels, and these numbers are stored,
        /// so existing values must not be renumbered.
        /// </summary>
        Custom_1 = 101, //定制渠道(编号101~999) --接入第三方的渠道
        Custom_2 = 102,
        Custom_3 = 103,
        Custom_4 = 104,
        Custom_5 = 105,
    }
}
