/*
 * Configures rank-range bonus rows and the category that exposes them. The category returns the
 * row type and data name to its base and stores itself in a static Instance after EndInit. Each
 * row populates itself lazily: reading any property calls Initialize, which copies Group, Max, Min
 * and five bonus id/count pairs from their keys, then hands off to the base Initialize.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(1073742080)]
	public class SpringOutingDrawRankConfigCategory: RankGroupBonusConfigCategory
	{
		public SpringOutingDrawRankConfigCategory(){}
		
		public static SpringOutingDrawRankConfigCategory Instance;
		
		public override Type ConfigType => typeof(SpringOutingDrawRankConfig);
		public override string ConfigFile => "Theme/SpringOutingDrawRankConfig";
		public override void EndInit()
		{
		    base.EndInit();
		    Instance = this;
		}
	}
	
	public class SpringOutingDrawRankConfig : RankBonusConfig
	{
		protected int m_Group;
		protected int m_Max;
		protected int m_Min;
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
		
		/// <summary>
		/// Group, Max and Min override base members, so code holding a RankBonusConfig can reach
		/// them; the bonus pairs below are new members visible only through this type.
		/// </summary>
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public override int Max { get { Initialize(); return m_Max; } protected set { m_Max = value; } }
		public override int Min { get { Initialize(); return m_Min; } protected set { m_Min = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set { m_BonusId4 = value; } }
		public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { m_BonusNum4 = value; } }
		public int BonusId5 { get { Initialize(); return m_BonusId5; } protected set { m_BonusId5 = value; } }
		public int BonusNum5 { get { Initialize(); return m_BonusNum5; } protected set { m_BonusNum5 = value; } }
		
		public SpringOutingDrawRankConfig() { m_HasBonus = true; }

		public override bool Initialize()
		{
		    // Already-loaded rows return false without re-querying; this class never sets
		    // m_Initialized itself, so stopping repeat queries depends on the base Initialize
		    // setting it.
		    if (m_Initialized)
		    {
		        return false;
		    }

		    // Values go through the protected setters, not the getters: a getter here would call
		    // Initialize again before the flag is set and recurse without end.
		    Group = QueryInt("Group");
		    Max = QueryInt("Max");
		    Min = QueryInt("Min");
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

		    return base.Initialize();
		}

	}
}
