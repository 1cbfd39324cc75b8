/*
 * Registers the 510 chain-gift table and describes its rows. ChainGiftConfig_510Category names the
 * row type and a file path under Theme, and publishes itself through the static Instance after its
 * base EndInit finishes. Each ChainGiftConfig_510 row loads its columns lazily: any getter calls
 * Initialize, which on its first run queries every column by name into the protected setters and
 * then defers to base.Initialize. Unlike the 4000 and 6000 rows, this one does not override
 * Custom.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ChainGiftConfig_510Category : ChainGiftConfigCategory
	{
		/// <summary>
		/// Static and unset until EndInit runs, so reads made before loading see null. If several
		/// instances finish EndInit, the last one wins.
		/// </summary>
		public static ChainGiftConfig_510Category Instance;

		/// <summary>
		/// Ties this category to ChainGiftConfig_510 rows.
		/// </summary>
		public override System.Type ConfigType { get { return typeof (ChainGiftConfig_510);} }

		public override string ConfigFile { get { return "Theme/ChainGiftConfig_510";} }

		public override void EndInit()
		{
			// The base runs first, so Instance is only published after base.EndInit has completed
			// without throwing.
			base.EndInit();
			Instance = this;
		}
	}

	public class ChainGiftConfig_510 : ChainGiftConfig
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
		/// The five BonusId/BonusNum pairs are declared only here and not in ChainGiftConfig, so
		/// callers need a ChainGiftConfig_510 reference to read them.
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

		public ChainGiftConfig_510()
		{
			// Flags this row type as having bonus columns, matching the BonusId/BonusNum pairs
			// read in Initialize.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Returns false at once on repeat calls, so after the first load each getter costs
			// only one flag check.
			if (m_Initialized)
			{
				return false;
			}
			// The setters write fields directly. Calling a getter here would re-enter Initialize
			// while m_Initialized is still false.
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
