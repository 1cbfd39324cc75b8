/*
 * Holds one role's maze run: random seed, refresh time, kill count, best power, current chapter,
 * storey and node, enemy and player data, remaining heroes, borrowed public shard values,
 * equipment qualities, battle counters and reward records. Values sit on keys "p1" to "p27". Ints,
 * longs and strings use typed getters and setters, while nested DData and int lists are written
 * with the generic Set. Bonus flags are kept by one private static BitFlagValue32 under "0a",
 * shared by all instances, and ClearBoxRecord passes three numbers to its Reset.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class MazeInfo : IRoleObject
    {
        public const int SEASONTIME = 172800;

        /// <summary>
        /// 奖励
        /// </summary>
        private static readonly BitFlagValue32 s_BonusFlags = new BitFlagValue32("0a", 1);

        public override string DataKey => "maze";

        /// <summary>
        /// 随机种子
        /// </summary>
        public long RandomSeed
        {
            get => GetLong("p1", 0);
            set => SetLong("p1", value);
        }


        /// <summary>
        /// 挑战重置数据
        /// </summary>
        public int RefreshTime
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }


        /// <summary>
        /// 击杀数量
        /// </summary>
        public int BeatCount
        {
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }


        /// <summary>
        /// 最高战力
        /// </summary>
        public long MaxPower
        {
            get => GetLong("p4", 0);
            set => SetLong("p4", value);
        }

        /// <summary>
        /// 当前章节
        /// </summary>
        public int InChapter
        {
            // InChapter, InStorey and InNode together give the current position on "p5", "p6" and
            // "p7". Each is set separately, and nothing here keeps them consistent.
            get => GetInt("p5", 0);
            set => SetInt("p5", value);
        }


        /// <summary>
        /// 当前层
        /// </summary>
        public int InStorey
        {
            get => GetInt("p6", 0);
            set => SetInt("p6", value);
        }


        /// <summary>
        /// 当前节点
        /// </summary>
        public int InNode
        {
            get => GetInt("p7", 0);
            set => SetInt("p7", value);
        }

        /// <summary>
        /// 敌人数据
        /// </summary>
        public DData EnemyData
        {
            // EnemyData writes with SetData. PlayerData and the other nested records below write
            // with the generic Set instead.
            get => GetData("p8");
            set => SetData("p8", value);
        }

        /// <summary>
        /// 已选英雄数据
        /// p9 = DData(p1 = p1~p6(zone), p2=key,p3=job, p4=uid, p7=team,p8 = buff, p13=g)
        /// </summary>
        public DData PlayerData
        {
            get => GetData("p9");
            // The getter reads with GetData while the setter uses Set, so the value passed in must
            // be one that GetData can read back from "p9".
            set => Set("p9", value);
        }

        /// <summary>
        /// 是否过了一层
        /// </summary>
        public bool IsWin
        {
            get => GetBoolean("p10", false);
            set => SetBoolean("p10", value);
        }

        /// <summary>
        /// 剩余英雄
        /// </summary>
        public List<int> Remains
        {
            // The list is read with GetIntList and stored by assigning a list through this setter,
            // which calls Set on "p11".
            get => GetIntList("p11");
            set => Set("p11", value);
        }

        /// <summary>
        /// 清除buff后的剩余英雄
        /// </summary>
        public List<int> WinCureRemains
        {
            // Kept on its own key, "p12". Nothing in this class copies between it and Remains.
            get => GetIntList("p12");
            set => Set("p12", value);
        }

        /// <summary>
        /// 借来的公共碎片融合等级
        /// </summary>
        public int PubLevel
        {
            get => GetInt("p13", 0);
            set => SetInt("p13", value);
        }

        /// <summary>
        /// 借来的公共碎片品质
        /// </summary>
        public int PubQulity
        {
            get => GetInt("p14", 0);
            set => SetInt("p14", value);
        }

        /// <summary>
        /// 每个爬塔英雄装备品质
        /// </summary>
        public List<int> EquipQulity
        {
            // EquipQulity is an int list on "p15". HolyItemLv below is a single int on "p16", not
            // a list.
            get => GetIntList("p15");
            set => Set("p15", value);
        }

        /// <summary>
        /// 每个爬塔英雄圣器等级
        /// </summary>
        public int HolyItemLv
        {
            get => GetInt("p16", 0);
            set => SetInt("p16", value);
        }

        /// <summary>
        /// 战斗概率
        /// </summary>
        public int BattleProb
        {
            get => GetInt("p17", 0);
            set => SetInt("p17", value);
        }

        /// <summary>
        /// 野怪宝箱数量
        /// </summary>
        public int BoxCount
        {
            get => GetInt("p18", 0);
            set => SetInt("p18", value);
        }

        /// <summary>
        /// 单位数据
        /// </summary>
        public DData UnitData
        {
            get => GetData("p19");
            set => Set("p19", value);
        }

        /// <summary>
        /// 阵位key
        /// </summary>
        public string BaseTeamIndex
        {
            get => GetString("p20", null);
            set => SetString("p20", value);
        }

        /// <summary>
        /// 每节点战斗次数总和
        /// </summary>
        public int BattleCount1
        {
            // BattleCount1 on "p21" and BattleCount2 on "p22" are separate stored counters.
            // Neither is derived from the other.
            get => GetInt("p21", 0);
            set => SetInt("p21", value);
        }

        /// <summary>
        /// 每层战斗次数总和
        /// </summary>
        public int BattleCount2
        {
            get => GetInt("p22", 0);
            set => SetInt("p22", value);
        }

        /// <summary>
        /// 本层给的主角奖励
        /// </summary>
        public DData RewardData
        {
            get => GetData("p23");
            set => Set("p23", value);
        }

        /// <summary>
        /// 每层战斗次数总和
        /// </summary>
        public int BattleBuffCount
        {
            // Stored on "p24", apart from BattleCount2 on "p22", even though both carry the same
            // summary. The two values are not linked.
            get => GetInt("p24", 0);
            set => SetInt("p24", value);
        }

        /// <summary>
        /// 不需要战斗的数据数据
        /// </summary>
        public DData NoBattleData
        {
            get => GetData("p25");
            set => Set("p25", value);
        }

        /// <summary>
        /// 公共英雄潜能等级
        /// </summary>
        public int PubAwakenLevel
        {
            get => GetInt("p26", 0);
            set => SetInt("p26", value);
        }

        /// <summary>
        /// DieData
        /// </summary>
        public DData DieData
        {
            get => GetData("p27");
            set => Set("p27", value);
        }

        /// <summary>
        /// SetBonusFlags and GetBonusFlags use the same s_BonusFlags helper, so both must use one
        /// index numbering.
        /// </summary>
        public void SetBonusFlags(int index) => s_BonusFlags.Set(this, index);

        public bool GetBonusFlags(int index) => s_BonusFlags.Check(this, index);

        public void ClearBoxRecord()
        {
            // Calls Reset on the bonus flag helper three times, with 1, 2 and 3. This is the same
            // helper that SetBonusFlags writes and GetBonusFlags reads.
            s_BonusFlags.Reset(this, 1);
            s_BonusFlags.Reset(this, 2);
            s_BonusFlags.Reset(this, 3);
        }

        /// <summary>
        /// Like the other role records here, it passes the domain, the DData and true for both base
        /// flags.
        /// </summary>
        public MazeInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }
    }
}
