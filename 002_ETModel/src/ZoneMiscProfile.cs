/*
 * Zone-wide miscellaneous values stored as one syncable server object under data key "p6". Each
 * property reads its field with a zero default and writes through the typed setters. Examples are
 * the data version, the luck-balance record time, and the daily boss record day, step and version.
 */
namespace ETModel
{
    /// <summary>
    /// 区服杂项
    /// </summary>
    public class ZoneMiscProfile : AServerObject
    {
        public override string DataKey
        {
            get { return "p6"; }
        }
        
        /// <summary>
        /// 数据版本
        /// </summary>
        public int DataVersion
        {
            // A field that was never set reads as 0, so a new zone starts at data version 0.
            get { return GetInt("p1", 0); }
            set { SetInt("p1", value); }
        }
        
        
        
        /// <summary>
        /// 命运天平记录时间
        /// </summary>
        public long DrawLuckBalanceTime
        {
            // Stored as a long, unlike the int day field below.
            get { return GetLong("p2", 0L); }
            set { SetLong("p2", value); }
        }
        
        /// <summary>
        /// 每日首领数据记录日
        /// </summary>
        public int DailyBossRecordDay
        {
            get { return GetInt("p3", 0); }
            set { SetInt("p3", value); }
        }
        
        /// <summary>
        /// 每日首领阶段
        /// </summary>
        public int DailyBossStep
        {
            get { return GetInt("p4", 0); }
            set { SetInt("p4", value); }
        }
        
        /// <summary>
        /// 每日首领版本
        /// </summary>
        public long DailyBossVersion
        {
            get { return GetLong("p5", 0L); }
            set { SetLong("p5", value); }
        }

        /// <summary>
        /// Always built as a non-replica, so its changes are exported for saving.
        /// </summary>
        public ZoneMiscProfile(DDomain domain, DData db) : base(domain, db, false)
        {
            
        }
    }
}
