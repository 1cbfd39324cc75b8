namespace ETModel
{
    public enum GameChannel
    {
        None = 0,

        YS = 1, //1-ios应用商店 2-安卓官方渠道 3-QQ渠道 4-360渠道 5-百度渠道  6-腾讯应用宝渠道
        
        DorneTra = 3,
        
        Hive = 4,

        ZK = 5,
        
        DorneTra2 = 6,//新签名下的2区
        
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
