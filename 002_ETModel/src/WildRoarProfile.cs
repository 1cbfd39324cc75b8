/*
 * Stores a version and a state number for the race under "p1" and "p2" of the record saved at
 * "p1"; both read as 0 until set.
 */
using System;

namespace ETModel
{
    /// <summary>
    /// 星球大冲刺数据
    /// </summary>
    public class WildRoarProfile : AGameplayObject
    {
        public override string DataKey => "p1";

        // 活动版本
        public long Version
        {
            get => GetLong("p1", 0L);
            set => SetLong("p1", value);
        }

        // 活动状态
        public int State
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        public WildRoarProfile(DDomain domain, DData db=null) : base(domain, db)
        {

        }
    }
}
