/*
 * Stores a handful of server-wide counters and timestamps as a profile object saved under data key
 * "p6", the same value as WorldSaveKeys.MiscProfile. Each property reads and writes its own short
 * field key through the base class's typed get and set helpers. Any field that has never been
 * written reads back as 0.
 */
namespace ETModel
{
    public class GameMiscProfile : AServerObject
    {
        public override string DataKey => "p6";

        // Presist
        public int DataVersion 
        { 
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }

        public int TotalRegister  // 注册数
        { 
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        public long OpenServerTime  // 开服时间
        { 
            get => GetLong("p3", 0);
            set => SetLong("p3", value);
        }

        public int FirstChargeVersion  // 首冲版本
        { 
            get => GetInt("p4", 0);
            set => SetInt("p4", value);
        }

        public long DrawLuckBalanceTime  // 最近一次扭蛋平衡时间
        {
            get => GetLong("p5", 0);
            set => SetLong("p5", value);
        }

        public GameMiscProfile(DDomain domain, DData db) : base(domain, db, false)
        {
        }

        // 爬塔刷新
        public static readonly BitFlagValue32 TohnoPassState = new BitFlagValue32("0a", 1);
    }
}
