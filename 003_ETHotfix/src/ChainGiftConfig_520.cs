/*
 * Registers the 520 chain-gift table and defines its row type, with the same layout as the 510
 * variant. That is nine shared ChainGiftConfig columns and five BonusId/BonusNum pairs, with no
 * Custom override. The category reports ChainGiftConfig_520 as its row type and a path under
 * Theme, and sets the static Instance to itself once base.EndInit returns. Rows fill their fields
 * lazily: the first getter call runs Initialize, which queries each column by name and then
 * delegates to base.Initialize.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ChainGiftConfig_520Category : ChainGiftConfigCategory
	{
		/// <summary>
		/// Holds null until EndInit has run on an instance, and each later EndInit call replaces
		/// it.
		/// </summary>
		public static ChainGiftConfig_520Category Instance;

		public override System.Type ConfigType { get { return typeof (ChainGiftConfig_520);} }

		/// <summary>
		/// Only the suffix of this path and the row type differ from the other ChainGift
		/// categories.
		/// </summary>
		public override string ConfigFile { get { return "Theme/ChainGiftConfig_520";} }

		public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit, so a failure there leaves Instance unset.
			Instance = this;
		}
	}

	public class ChainGiftConfig_520 : ChainGiftConfig
	{
		protected int m_Group;
		protected int m_Loops;
		protected int m_No;
		protected string m_Name;
		protected int m_Cond;
		protected int m_UnlockType;
		protected string m_Product;
		protected int m_Price;
		protected string m_Icon;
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

		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public override int UnlockType { get { Initialize(); return m_UnlockType; } protected set { m_UnlockType = value; } }
		public override string Product { get { Initialize(); return m_Product; } protected set { m_Product = value; } }
		public override int Price { get { Initialize(); return m_Price; } protected set { m_Price = value; } }
		public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
		/// <summary>
		/// These are extra members beyond ChainGiftConfig. Bonus slot n, for n from 1 to 5, is the
		/// pair BonusIdn and BonusNumn.
		/// </summary>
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

		public ChainGiftConfig_520()
		{
			// True for this table because its rows carry bonus columns. The configs here without
			// such columns set it to false.
			m_HasBonus = true;
		}
		
		/// <summary>
		/// Returns false when already loaded. Otherwise it reads every column and returns the
		/// result of base.Initialize. The flag it checks is inherited state that this method does
		/// not set.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Cond = QueryInt("Cond");
			UnlockType = QueryInt("UnlockType");
			Product = QueryString("Product");
			Price = QueryInt("Price");
			Icon = QueryString("Icon");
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
