/*
 * Represents one chain-gift row as a ChainGiftConfig whose columns load lazily. Every public
 * getter calls Initialize first. The first run reads each column by name through the inherited
 * Query helpers into the protected setters, then returns base.Initialize. Later runs return false
 * at once while m_Initialized is true. The common members Group through Custom override the base
 * type, while the five BonusId/BonusNum pairs exist only on this class.
 */
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	public class ChainGiftConfig_4000 : ChainGiftConfig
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
		protected int[] m_Custom;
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
		public override int[] Custom { get { Initialize(); return m_Custom; } protected set { m_Custom = value; } }
		/// <summary>
		/// These are not overrides, so they are only visible through a ChainGiftConfig_4000
		/// reference. Slot n pairs BonusIdn with BonusNumn, for n from 1 to 5.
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

		public ChainGiftConfig_4000()
		{
			// Set to true here and in every other config in this set that has BonusId/BonusNum
			// columns, and to false in those without.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// Values go through the setters, which write fields directly. Reading a getter inside
			// this method would call Initialize again while m_Initialized is still false, and
			// recurse without end.
			Group = QueryInt("Group");
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Cond = QueryInt("Cond");
			UnlockType = QueryInt("UnlockType");
			Product = QueryString("Product");
			Price = QueryInt("Price");
			Icon = QueryString("Icon");
			// Custom is read as an integer array. The 4000 and 6000 rows override it, while the
			// 510 and 520 rows do not.
			Custom = QueryIntArrayS("Custom");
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
			
			// m_Initialized is inherited and is not set in this method, so on a first run the
			// result is whatever base.Initialize returns.
			return base.Initialize();
		}
	}
}
