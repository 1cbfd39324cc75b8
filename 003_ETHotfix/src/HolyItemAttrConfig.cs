/*
 * Holds one row of holy item attribute data, loaded on demand. Any getter calls Initialize(),
 * which on the first pass reads two int arrays, a skill string and two float arrays from named
 * columns, then defers to the base Initialize().
 */
using ETModel;
namespace ETHotfix
{
	public class HolyItemAttrConfig : IConfig
	{
				/// <summary>
				/// UpgradeItem and UpgradeItemCount come from separate columns and are stored as
				/// independent arrays.
				/// </summary>
				protected int[] m_UpgradeItem;
		protected int[] m_UpgradeItemCount;
		protected string m_Skill;
		protected float[] m_BaseAttr;
		protected float[] m_StageAttr;
		public int[] UpgradeItem
		{
				get
				{
						Initialize();
						return m_UpgradeItem;
				}
				protected set
				{
						m_UpgradeItem = value;
				}
		}
		public int[] UpgradeItemCount
		{
				get
				{
						Initialize();
						return m_UpgradeItemCount;
				}
				protected set
				{
						m_UpgradeItemCount = value;
				}
		}
		public string Skill
		{
				get
				{
						Initialize();
						return m_Skill;
				}
				protected set
				{
						m_Skill = value;
				}
		}
		public float[] BaseAttr
		{
				get
				{
						Initialize();
						return m_BaseAttr;
				}
				protected set
				{
						m_BaseAttr = value;
				}
		}
		public float[] StageAttr
		{
				get
				{
						Initialize();
						return m_StageAttr;
				}
				protected set
				{
						m_StageAttr = value;
				}
		}

		public HolyItemAttrConfig()
		{
			// False: the row has no BonusId/BonusNum columns.
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
				if (m_Initialized)
				{
						return false;
				}
				UpgradeItem = QueryIntArrayS("UpgradeItem");
		UpgradeItemCount = QueryIntArrayS("UpgradeItemCount");
		Skill = QueryString("Skill");
		BaseAttr = QueryFloatArrayS("BaseAttr");
		StageAttr = QueryFloatArrayS("StageAttr");

				return base.Initialize();
		}
		
	}
}
