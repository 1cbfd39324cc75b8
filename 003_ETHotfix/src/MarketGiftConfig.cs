/*
 * Defines a gift table. MarketGiftConfigCategory names MarketGiftConfig as its row type and
 * Theme/MarketGiftConfig as its path, and publishes itself in Instance after base.EndInit(). Each
 * row combines integer fields (Loops, No, Reset, Cond, Price), string fields (Name, Product, Icon)
 * and five BonusId/BonusNum pairs. Every getter calls Initialize first, so the row is queried
 * field by field on its first read and left untouched afterwards.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class MarketGiftConfigCategory : ThemeConfigCategory
	{
		public static MarketGiftConfigCategory Instance;
		public override Type ConfigType {get {return typeof(MarketGiftConfig);}}
		public override string ConfigFile {get {return "Theme/MarketGiftConfig";}}

		/// <summary>
		/// The order matters: Instance is published only after the base class has finished its own
		/// initialization.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class MarketGiftConfig : ThemeConfig
	{
		protected int m_Loops;
		public override int Loops { get {Initialize();return m_Loops;} protected set {m_Loops = value;}}
		protected int m_No;
		public override int No { get {Initialize();return m_No;} protected set {m_No = value;}}
		/// <summary>
		/// Name, Product and Icon are strings read with QueryString, while every other field here
		/// goes through QueryInt.
		/// </summary>
		protected string m_Name;
		public override string Name { get {Initialize();return m_Name;} protected set {m_Name = value;}}
		protected int m_Reset;
		public override int Reset { get {Initialize();return m_Reset;} protected set {m_Reset = value;}}
		protected int m_Cond;
		public override int Cond { get {Initialize();return m_Cond;} protected set {m_Cond = value;}}
		protected string m_Product;
		public override string Product { get {Initialize();return m_Product;} protected set {m_Product = value;}}
		protected int m_Price;
		public override int Price { get {Initialize();return m_Price;} protected set {m_Price = value;}}
		protected string m_Icon;
		public override string Icon { get {Initialize();return m_Icon;} protected set {m_Icon = value;}}
		protected int m_BonusId1;
		public int BonusId1 { get {Initialize();return m_BonusId1;} protected set {m_BonusId1 = value;}}
		protected int m_BonusNum1;
		public int BonusNum1 { get {Initialize();return m_BonusNum1;} protected set {m_BonusNum1 = value;}}
		protected int m_BonusId2;
		public int BonusId2 { get {Initialize();return m_BonusId2;} protected set {m_BonusId2 = value;}}
		protected int m_BonusNum2;
		public int BonusNum2 { get {Initialize();return m_BonusNum2;} protected set {m_BonusNum2 = value;}}
		protected int m_BonusId3;
		public int BonusId3 { get {Initialize();return m_BonusId3;} protected set {m_BonusId3 = value;}}
		protected int m_BonusNum3;
		public int BonusNum3 { get {Initialize();return m_BonusNum3;} protected set {m_BonusNum3 = value;}}
		protected int m_BonusId4;
		public int BonusId4 { get {Initialize();return m_BonusId4;} protected set {m_BonusId4 = value;}}
		protected int m_BonusNum4;
		public int BonusNum4 { get {Initialize();return m_BonusNum4;} protected set {m_BonusNum4 = value;}}
		protected int m_BonusId5;
		public int BonusId5 { get {Initialize();return m_BonusId5;} protected set {m_BonusId5 = value;}}
		protected int m_BonusNum5;
		public int BonusNum5 { get {Initialize();return m_BonusNum5;} protected set {m_BonusNum5 = value;}}
	
		/// <summary>
		/// m_HasBonus is set to true before any query, so it holds even for a row whose bonus slots
		/// have not been loaded yet.
		/// </summary>
		public MarketGiftConfig(){m_HasBonus = true;}

		public override bool Initialize()
		{
			// Once m_Initialized is true, this returns false and leaves the cached fields as they
			// are. Only the first call reaches the queries below.
			if (m_Initialized) return false;

			// The values are written through the protected setters, which bypass the getters'
			// Initialize call and so cannot recurse.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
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

			// The base class runs after all derived fields are set, and its return value is passed
			// straight back to the caller.
			return base.Initialize();
		}
	}
}
