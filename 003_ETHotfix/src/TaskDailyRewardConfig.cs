/*
 * Reads a daily-task reward row into typed properties and turns its numbered
 * Condition/CondValue/Bonus/Num columns into extra rewards that a player unlocks. BuildBonus fills
 * m_AppendBonus from the row data through TaskAppendBonus.BuildMulti. The private GetAppendBonus
 * picks either that list or, while game time is before a fixed cutoff, a cached substitute list.
 * Both public queries read through that selector. TaskAppendBonus tests each entry against the
 * player's server day, either directly or through a day stored in a player record keyed by
 * condition and value.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class TaskDailyRewardConfig : IConfig
    {
        /// <summary>
        /// Built from this row's own columns in BuildBonus and stays null until BuildBonus has run.
        /// </summary>
        private List<TaskAppendBonus> m_AppendBonus;
        /// <summary>
        /// Built on the first call before the cutoff and then reused. For Id 1005 it holds one
        /// hard-coded entry; for any other Id it is built from an empty DData.
        /// </summary>
        private List<TaskAppendBonus> m_LastAppendBonus;

        protected override void BuildBonus()
        {
            base.BuildBonus();

            // The base bonus setup runs first. The class name is passed only as a label for
            // BuildMulti's error logs.
            m_AppendBonus = TaskAppendBonus.BuildMulti(DB, GetType().Name);
        }
        
        /// <summary>
        /// Collects the Bonus of every active entry whose condition the player meets, in list
        /// order. Entries that fail add nothing, so the caller may get an empty list.
        /// </summary>
        public List<BonusInfo> GetAppendBonus(Player player)
        {
            var result = new List<BonusInfo>();
            foreach (var config in GetAppendBonus())
            {
                if (config.CkeckConditon(player))
                {
                    result.Add(config.Bonus);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true only when some active entry has exactly this condition and value. Matching
        /// entries count whether or not the player meets them.
        /// </summary>
        public bool CheckConditonAndValue(int condition,int value)
        {
            var appendBonusConfigs = GetAppendBonus();
            // A null list counts as zero entries here, so it returns false instead of being
            // enumerated.
            if ((appendBonusConfigs?.Count ?? 0) <= 0) return false;
            foreach (var config in appendBonusConfigs)
            {
                if (config.Condition == condition && config.CondintonValue == value)
                {
                    return true; 
                }
            }

            return false;
        }
        private List<TaskAppendBonus> GetAppendBonus()
        {
            // Before the cutoff in game time, the substitute list replaces the row-built one. From
            // the cutoff onward, m_AppendBonus is returned directly.
            if (DateMgr.Game.Now < 1706544000)
            {
                if (m_LastAppendBonus == null)
                {   
                    DData data = DData.Empty;
                    if (Id == 1005)
                    {
                        // BuildMulti reads index 1 of this data, giving one entry: condition 3,
                        // value 38, bonus id 1015, amount 1.
                        data = new DData("Condition1", 3, "CondValue1", 38, "Bonus1", 1015, "Num1", 1);
                    }
                    
                    m_LastAppendBonus = TaskAppendBonus.BuildMulti(data, GetType().Name);
                }
                return m_LastAppendBonus;
            }
            else
            {   
                return m_AppendBonus;
            }      
           
        }

        


        #region 自动生成部分 勿修改

        /// <summary>
        /// Each getter calls Initialize first, so reading any property loads the row on demand.
        /// Setters write the field directly, so the assignments inside Initialize do not call back
        /// into it.
        /// </summary>
        public int Require { get { Initialize(); return m_Require; } protected set { m_Require = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { m_BonusNum4 = value; } }
        public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set { m_BonusId4 = value; } }
        public bool IsLast { get { Initialize(); return m_IsLast; } protected set { m_IsLast = value; } }
        public string BonusAttr { get { Initialize(); return m_BonusAttr; } protected set { m_BonusAttr = value; } }
        public int Condition1 { get { Initialize(); return m_Condition1; } protected set { m_Condition1 = value; } }
        public int CondValue1 { get { Initialize(); return m_CondValue1; } protected set { m_CondValue1 = value; } }
        public int Bonus1 { get { Initialize(); return m_Bonus1; } protected set { m_Bonus1 = value; } }
        public int Num1 { get { Initialize(); return m_Num1; } protected set { m_Num1 = value; } }
        public int Condition2 { get { Initialize(); return m_Condition2; } protected set { m_Condition2 = value; } }
        public int CondValue2 { get { Initialize(); return m_CondValue2; } protected set { m_CondValue2 = value; } }
        public int Bonus2 { get { Initialize(); return m_Bonus2; } protected set { m_Bonus2 = value; } }
        public int Num2 { get { Initialize(); return m_Num2; } protected set { m_Num2 = value; } }

        protected int m_Require;
        protected int m_BonusNum1;
        protected int m_BonusId1;
        protected int m_BonusNum2;
        protected int m_BonusId2;
        protected int m_BonusNum3;
        protected int m_BonusId3;
        protected int m_BonusNum4;
        protected int m_BonusId4;
        protected bool m_IsLast;
        protected string m_BonusAttr;
        protected int m_Condition1;
        protected int m_CondValue1;
        protected int m_Bonus1;
        protected int m_Num1;
        protected int m_Condition2;
        protected int m_CondValue2;
        protected int m_Bonus2;
        protected int m_Num2;


        public TaskDailyRewardConfig()
        {
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Once initialized, this returns false without re-reading. Otherwise it loads every
            // column and returns whatever the base Initialize returns.
            if (m_Initialized) return false;

            Require = QueryInt("Require");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId1 = QueryInt("BonusId1");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId2 = QueryInt("BonusId2");
            BonusNum3 = QueryInt("BonusNum3");
            BonusId3 = QueryInt("BonusId3");
            BonusNum4 = QueryInt("BonusNum4");
            BonusId4 = QueryInt("BonusId4");
            IsLast = QueryBoolean("IsLast");
            BonusAttr = QueryString("BonusAttr");
            Condition1 = QueryInt("Condition1");
            CondValue1 = QueryInt("CondValue1");
            Bonus1 = QueryInt("Bonus1");
            Num1 = QueryInt("Num1");
            Condition2 = QueryInt("Condition2");
            CondValue2 = QueryInt("CondValue2");
            Bonus2 = QueryInt("Bonus2");
            Num2 = QueryInt("Num2");


            return base.Initialize();
        }
        #endregion
    }

    /// <summary>
    /// Pairs one reward with the condition that unlocks it and the value that condition is compared
    /// against.
    /// </summary>
    public class TaskAppendBonus
    {
        public BonusInfo Bonus;
        public int Condition;
        public int CondintonValue;

        public TaskAppendBonus(BonusInfo bonus, int condition, int value)
        {
            Bonus = bonus;
            Condition = condition;
            CondintonValue = value;
        }

        /// <summary>
        /// For the ServerDay condition, the check passes only when the player's server day is
        /// strictly greater than the value; for example, value 7 passes on day 8 but not on day 7.
        /// </summary>
        public bool CkeckConditon(Player player)
        {
            if (Condition == TaskAppendRewardType.ServerDay)
            {
                return CondintonValue < player.Daily.ServerDay;
            }

            // Every other condition looks up a day stored in player record 1534 under the combined
            // key. It passes only if that day is positive and earlier than the current server day,
            // so a day recorded today does not count yet.
            var key = BuildKey(Condition, CondintonValue);
            var recordDay = player.GetRecord(1534, key);
            return recordDay > 0 && recordDay < player.Daily.ServerDay;
        }

        /// <summary>
        /// The condition goes above the low six decimal digits; for example, condition 3 and value
        /// 38 give 3000038. Keys stay distinct for values from 0 to 999999.
        /// </summary>
        public static int BuildKey(int condition, int value)
        {
            return condition * 1000000 + value;
        }

        public static TaskAppendBonus Build(BonusInfo bonus, int condition, int value)
        {
            return new TaskAppendBonus(bonus, condition, value);
        }

        /// <summary>
        /// Scans Condition1, Condition2 and so on, and stops at the first missing ConditionN key.
        /// An index whose condition or bonus id is zero or negative is logged and skipped, but
        /// scanning goes on to the next index.
        /// </summary>
        public static List<TaskAppendBonus> BuildMulti(DData data, string name)
        {
            var result = new List<TaskAppendBonus>();
            string conditionKey = "Condition";
            string valueKey = "CondValue";
            string bonusKey = "Bonus";
            string numKey = "Num";
            int index = 0;
            while (true)
            {
                index++;
                string key = conditionKey + index.ToString();
                if (!data.ContainsKey(key))
                {
                    break;
                }

                int condition = data.QueryInt(key, 0);
                if (condition <= 0)
                {
                    Log.Error($"【{name}】奖励必须配置条件：{data}");
                    continue;
                }

                int bonusId = data.QueryInt(bonusKey + index.ToString(), 0);
                if (bonusId <= 0)
                {
                    Log.Error($"【{name}】奖励ID不能为空：{data}");
                    continue;
                }

                int num = data.QueryInt(numKey + index.ToString(), 0);
                // A missing Num or CondValue column reads as 0 and is still accepted.
                int value = data.QueryInt(valueKey + index.ToString(), 0);
                var bonus = BonusInfo.Build(bonusId, num, 0L);
                result.Add(Build(bonus, condition, value));
            }
            return result;
        }
    }
}
