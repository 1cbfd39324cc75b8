/*
 * Describes the carnival shop table. The category maps the Theme/CarnivalShopConfig file to
 * CarnivalShopConfig rows and exposes itself through Instance after EndInit. Each row lazily reads
 * its columns the first time any property is read: loop, number, group, reset, condition, icon,
 * the cost item and cost count arrays, one bonus pair and a worth value.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(CacheSceneType.Realm)]
	public class CarnivalShopConfigCategory : ThemeConfigCategory
	{
		public static CarnivalShopConfigCategory Instance;

		public override Type ConfigType => typeof(CarnivalShopConfig);

		public override string ConfigFile => "Theme/CarnivalShopConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class CarnivalShopConfig : ThemeConfig
	{
		protected int m_Loops;
		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set { m_Loops = value; }
		}
		protected int m_No;
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set { m_No = value; }
		}
		protected int m_Group;
		public override int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set { m_Group = value; }
		}
		protected int m_Reset;
		public override int Reset
		{
			get
			{
				Initialize();
				return m_Reset;
			}
			protected set { m_Reset = value; }
		}
		protected int m_Cond;
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set { m_Cond = value; }
		}
		protected string m_Icon;
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set { m_Icon = value; }
		}
		/// <summary>
		/// The two cost arrays are read independently and returned as stored, without copying. Code
		/// that pairs CostItems[i] with CostNums[i] relies on the table giving them equal lengths.
		/// </summary>
		protected int[] m_CostItems;
		public override int[] CostItems
		{
			get
			{
				Initialize();
				return m_CostItems;
			}
			protected set { m_CostItems = value; }
		}
		protected int[] m_CostNums;
		public override int[] CostNums
		{
			get
			{
				Initialize();
				return m_CostNums;
			}
			protected set { m_CostNums = value; }
		}
		protected int m_BonusId1;
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set { m_BonusId1 = value; }
		}
		protected int m_BonusNum1;
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}
		protected int m_Worth;
		public override int Worth
		{
			get
			{
				Initialize();
				return m_Worth;
			}
			protected set { m_Worth = value; }
		}
		
		public CarnivalShopConfig()
		{
			// Set to true because each row carries the BonusId1/BonusNum1 pair.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// The early exit keeps repeated getter calls from re-reading columns once the row is
			// marked initialized.
			if (m_Initialized)
			{
				return false;
			}
			
			// Every column goes through its setter; reading a getter here would call Initialize
			// again from inside itself.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Group = QueryInt("Group");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Icon = QueryString("Icon");
			CostItems = QueryIntArrayS("CostItems");
			CostNums = QueryIntArrayS("CostNums");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			Worth = QueryInt("Worth");
			
			return base.Initialize();
		}
	}
}
