/*
 * Stores the rank match's version and state under "p1" and "p2" in the profile record saved at
 * "p1"; both read as 0 until set.
 */
using System;

namespace ETModel
{
    /// <summary>
    /// 段位赛数据
    /// </summary>
    public class ZoneDanProfile : AGameplayObject
    {
        public override string DataKey => "p1";

        /// <summary>
        /// 活动版本
        /// </summary>
        public long Version
        {
            get => GetLong("p1", 0L);
            set => SetLong("p1", value);
        }

        /// <summary>
        /// 活动状态
        /// </summary>
        public int State
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        public ZoneDanProfile(DDomain domain, DData db=null) : base(domain, db)
        {
        }
    }
}
