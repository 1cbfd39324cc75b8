/*
 * Holds one gift code row: name, code, amount, open and close times, usage counts, channel,
 * allowed groups and up to eight bonus item id and count pairs. The properties load all columns
 * through Initialize on first access. The time and group helpers parse their source strings once
 * and cache the results. A row with a non-empty Code is a share code, and GiftCodeConfigCategory
 * indexes it by that code.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public partial class GiftCodeConfig : IConfig
    {
        /// <summary>
        /// Length constants for the two code kinds. IsValidShareCode only checks codes whose length
        /// matches ShareCodeLength.
        /// </summary>
        public const int CodeLength = 12;
        public const int ShareCodeLength = 10;

        /// <summary>
        /// These backing fields are filled once by Initialize and read through the matching
        /// properties.
        /// </summary>
        protected string m_Name;
        protected string m_Code;
        protected int m_Amount;
        protected string m_OpenTime;
        protected string m_CloseTime;
        protected int m_Times;
        protected int m_Limit;
        protected string m_Channel;
        protected string m_Group;
        /// <summary>
        /// The eight BonusId and BonusNum fields form id and count pairs, numbered 1 to 8 to match
        /// the config columns.
        /// </summary>
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;
        protected int m_BonusId5;
        protected int m_BonusNum5;
        protected int m_BonusId6;
        protected int m_BonusNum6;
        protected int m_BonusId7;
        protected int m_BonusNum7;
        protected int m_BonusId8;
        protected int m_BonusNum8;

        /// <summary>
        /// A row is a share code exactly when its Code column is not null or empty.
        /// </summary>
        public bool IsShare => false == string.IsNullOrEmpty(Code);

        public bool IsValidShareCode(string code)
        {
            // A code of any length other than 10 passes without a check. A 10-character code
            // passes only if it equals Code under the ordinal, case-sensitive == comparison.
            return code.Length != ShareCodeLength || code == Code;
        }
        
        /// <summary>
        /// 0 means the start time has not been parsed yet.
        /// </summary>
        private int m_StartTime;
        
        public int GetStartTime()
        {
            // The time is parsed only while the cached value is still 0 and OpenTime is not empty.
            // An empty OpenTime keeps returning 0.
            if (m_StartTime == 0 && false == string.IsNullOrEmpty(OpenTime))
            {
                // OpenTime is parsed as 14 digits: year, month, day, hour, minute and second.
                m_StartTime = DateMgr.Game.GetTime(OpenTime, "yyyyMMddHHmmss");
            }

            return m_StartTime;
        }

        /// <summary>
        /// Cached close time, using the same 0-means-not-parsed rule as m_StartTime.
        /// </summary>
        private int m_EndTime;
        public int GetEndTime()
        {
            // An empty CloseTime returns 0.
            if (m_EndTime == 0 && false == string.IsNullOrEmpty(CloseTime))
            {
                m_EndTime = DateMgr.Game.GetTime(CloseTime, "yyyyMMddHHmmss");
            }

            return m_EndTime;
        }

        /// <summary>
        /// Cached split of the Group column. It stays null until a non-empty Group has been split.
        /// </summary>
        private string[] m_Groups;

        public string[] GetGroups()
        {
            // When Group is null or empty, this returns null rather than an empty array.
            if (m_Groups == null && false == string.IsNullOrEmpty(Group))
            {
                // Splits on commas and drops empty pieces, so "a,,b" gives two entries, "a" and
                // "b".
                m_Groups = Group.Split(',', StringSplitOptions.RemoveEmptyEntries);
            }

            return m_Groups;
        }

        /// <summary>
        /// Each property getter calls Initialize before returning its field, so reading any
        /// property loads the whole row.
        /// </summary>
        public string Name
        {
            get
            {
                Initialize();
                return m_Name;
            }
            protected set { m_Name = value; }
        }

        /// <summary>
        /// Whether Code is empty decides IsShare and whether the category indexes this row by code.
        /// </summary>
        public string Code
        {
            get
            {
                Initialize();
                return m_Code;
            }
            protected set { m_Code = value; }
        }

        public int Amount
        {
            get
            {
                Initialize();
                return m_Amount;
            }
            protected set { m_Amount = value; }
        }

        public string OpenTime
        {
            get
            {
                Initialize();
                return m_OpenTime;
            }
            protected set { m_OpenTime = value; }
        }

        public string CloseTime
        {
            get
            {
                Initialize();
                return m_CloseTime;
            }
            protected set { m_CloseTime = value; }
        }

        public int Times
        {
            get
            {
                Initialize();
                return m_Times;
            }
            protected set { m_Times = value; }
        }

        public int Limit
        {
            get
            {
                Initialize();
                return m_Limit;
            }
            protected set { m_Limit = value; }
        }

        public string Channel
        {
            get
            {
                Initialize();
                return m_Channel;
            }
            protected set { m_Channel = value; }
        }

        public string Group
        {
            get
            {
                Initialize();
                return m_Group;
            }
            protected set { m_Group = value; }
        }

        /// <summary>
        /// BonusId1 and BonusNum1 through BonusId8 and BonusNum8 expose the eight bonus pairs in
        /// column order.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set { m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set { m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set { m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set { m_BonusNum2 = value; }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set { m_BonusId3 = value; }
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set { m_BonusNum3 = value; }
        }

        public int BonusId4
        {
            get
            {
                Initialize();
                return m_BonusId4;
            }
            protected set { m_BonusId4 = value; }
        }

        public int BonusNum4
        {
            get
            {
                Initialize();
                return m_BonusNum4;
            }
            protected set { m_BonusNum4 = value; }
        }

        public int BonusId5
        {
            get
            {
                Initialize();
                return m_BonusId5;
            }
            protected set { m_BonusId5 = value; }
        }

        public int BonusNum5
        {
            get
            {
                Initialize();
                return m_BonusNum5;
            }
            protected set { m_BonusNum5 = value; }
        }

        public int BonusId6
        {
            get
            {
                Initialize();
                return m_BonusId6;
            }
            protected set { m_BonusId6 = value; }
        }

        public int BonusNum6
        {
            get
            {
                Initialize();
                return m_BonusNum6;
            }
            protected set { m_BonusNum6 = value; }
        }

        public int BonusId7
        {
            get
            {
                Initialize();
                return m_BonusId7;
            }
            protected set { m_BonusId7 = value; }
        }

        public int BonusNum7
        {
            get
            {
                Initialize();
                return m_BonusNum7;
            }
            protected set { m_BonusNum7 = value; }
        }

        public int BonusId8
        {
            get
            {
                Initialize();
                return m_BonusId8;
            }
            protected set { m_BonusId8 = value; }
        }

        public int BonusNum8
        {
            get
            {
                Initialize();
                return m_BonusNum8;
            }
            protected set { m_BonusNum8 = value; }
        }

        public GiftCodeConfig()
        {
            // This row sets m_HasBonus to true, unlike the fish config rows, which set it to
            // false.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Once initialized, this returns false without reading the columns again.
            if (m_Initialized) return false;

            // Every column is read in one pass, so one getter call fills all the other properties
            // too.
            Name = QueryString("Name");
            Code = QueryString("Code");
            Amount = QueryInt("Amount");
            OpenTime = QueryString("OpenTime");
            CloseTime = QueryString("CloseTime");
            Times = QueryInt("Times");
            Limit = QueryInt("Limit");
            Channel = QueryString("Channel");
            Group = QueryString("Group");
            // Bonus columns are read in id and count order for slots 1 through 8.
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            BonusId4 = QueryInt("BonusId4");
            BonusNum4 = QueryInt("BonusNum4");
            BonusId5 = QueryInt("BonusId5");
            BonusNum5 = QueryInt("BonusNum5");
            BonusId6 = QueryInt("BonusId6");
            BonusNum6 = QueryInt("BonusNum6");
            BonusId7 = QueryInt("BonusId7");
            BonusNum7 = QueryInt("BonusNum7");
            BonusId8 = QueryInt("BonusId8");
            BonusNum8 = QueryInt("BonusNum8");


            // The caching helpers above read these properties, so they also trigger this load when
            // first called.
            return base.Initialize();
        }
    }
}
