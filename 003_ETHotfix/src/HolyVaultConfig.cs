/*
 * Holds one row of the holy vault configuration and turns its star data into lookups. Every public
 * getter calls Initialize first, so the columns are read through the inherited Query helpers the
 * first time any property is touched. Later calls return early while m_Initialized is set.
 * GetStarBuff pairs a buff-name array with a flat value array to give the values for one star
 * level. The three reward getters pass the star reward id arrays to BonusInfos.ToBonusList.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
	public class HolyVaultConfig: IConfig
	{
		protected int m_Group;
		protected int m_Level;
		/// <summary>
		/// Names for the first buff set. StarValue1 holds three values per name, one for each star
		/// level, in the same order.
		/// </summary>
		protected string[] m_StarBuff1;
		protected Fix64[] m_StarValue1;
		protected string[] m_StarBuff2;
		protected Fix64[] m_StarValue2;
		protected int[] m_StarBuff3;
		protected int m_TargetUnit;
		protected int[] m_StarReward3;
		protected int[] m_StarReward6;
		protected int[] m_StarReward9;
		protected int m_AchieveId;
		protected int m_AchieveBonus;
		protected int m_AchiveCost;
		protected int m_AchievePrice;

        /// <summary>
        /// Builds a name-to-value map for buff set index at the given star. Only index 1 and 2 are
        /// handled, so any other index returns an empty map, including 3, which would match
        /// StarBuff3. Values are read at i * 3 + star - 1, so star must be 1 to 3 and the value
        /// array must be three times as long as the name array. Example: the second name (i = 1) at
        /// star 2 reads value index 4.
        /// </summary>
        public Dictionary<string, Fix64> GetStarBuff(int index, int star)
        {
            Dictionary<string, Fix64> propDict = new Dictionary<string, Fix64>();
            string[] tempArray;
            Fix64[] valueArray;
            switch (index)
            {
                case 1:
                    tempArray = this.StarBuff1;
                    valueArray = this.StarValue1;
                    break;
                case 2:
                    tempArray = this.StarBuff2;
                    valueArray = this.StarValue2;
                    break;
                default:
                    return propDict;
            }

            int total = tempArray.Length;
            for (int i = 0; i < total; i++)
                propDict.AddValue(tempArray[i], valueArray[i * 3 + star - 1]);
            return propDict;
        }

        /// <summary>
        /// Converts the star-3 reward id array to bonus entries. The star-6 and star-9 getters
        /// below do the same with their own arrays.
        /// </summary>
        public List<BonusInfo> GetStar3Bonus() => BonusInfos.ToBonusList(this.StarReward3);

        public List<BonusInfo> GetStar6Bonus() => BonusInfos.ToBonusList(this.StarReward6);

        public List<BonusInfo> GetStar9Bonus() => BonusInfos.ToBonusList(this.StarReward9);

		/// <summary>
		/// Getters trigger the lazy load. Setters write the field directly, so Initialize can
		/// assign through them without calling itself again.
		/// </summary>
		public int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public int Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }
		public string[] StarBuff1 { get { Initialize(); return m_StarBuff1; } protected set { m_StarBuff1 = value; } }
		public Fix64[] StarValue1 { get { Initialize(); return m_StarValue1; } protected set { m_StarValue1 = value; } }
		public string[] StarBuff2 { get { Initialize(); return m_StarBuff2; } protected set { m_StarBuff2 = value; } }
		public Fix64[] StarValue2 { get { Initialize(); return m_StarValue2; } protected set { m_StarValue2 = value; } }
		public int[] StarBuff3 { get { Initialize(); return m_StarBuff3; } protected set { m_StarBuff3 = value; } }
		public int TargetUnit { get { Initialize(); return m_TargetUnit; } protected set { m_TargetUnit = value; } }
		public int[] StarReward3 { get { Initialize(); return m_StarReward3; } protected set { m_StarReward3 = value; } }
		public int[] StarReward6 { get { Initialize(); return m_StarReward6; } protected set { m_StarReward6 = value; } }
		public int[] StarReward9 { get { Initialize(); return m_StarReward9; } protected set { m_StarReward9 = value; } }
		public int AchieveId { get { Initialize(); return m_AchieveId; } protected set { m_AchieveId = value; } }
		public int AchieveBonus { get { Initialize(); return m_AchieveBonus; } protected set { m_AchieveBonus = value; } }
		public int AchiveCost { get { Initialize(); return m_AchiveCost; } protected set { m_AchiveCost = value; } }
		public int AchievePrice { get { Initialize(); return m_AchievePrice; } protected set { m_AchievePrice = value; } }

		
		public HolyVaultConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized ) 
			{
				return false;
			}
			
			// Only setters are used here, because reading a getter inside Initialize would call
			// Initialize again.
			this.Group = QueryInt("Group");
			this.Level = QueryInt("Level");
			this.StarBuff1 = QueryStringArrayS("StarBuff1");
			this.StarValue1 = QueryFix64ArrayS("StarValue1");
			this.StarBuff2 = QueryStringArrayS("StarBuff2");
			this.StarValue2 = QueryFix64ArrayS("StarValue2");
			this.StarBuff3 = QueryIntArrayS("StarBuff3");
			this.TargetUnit = QueryInt("TargetUnit");
			this.StarReward3 = QueryIntArrayS("StarReward3");
			this.StarReward6 = QueryIntArrayS("StarReward6");
			this.StarReward9 = QueryIntArrayS("StarReward9");
			this.AchieveId = QueryInt("AchieveId");
			this.AchieveBonus = QueryInt("AchieveBonus");
			this.AchiveCost = QueryInt("AchiveCost");
			this.AchievePrice = QueryInt("AchievePrice");
			
			return base.Initialize();
		}
	}
}
