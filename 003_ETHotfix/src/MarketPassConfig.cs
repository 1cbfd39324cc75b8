/*
 * Defines a pass table. MarketPassConfigCategory points at Theme/MarketPassConfig with
 * MarketPassConfig as its row type, and stores itself in Instance once EndInit has run
 * base.EndInit(). A row holds Loops, No, Cond and four BonusId/BonusNum pairs. Every property
 * getter calls Initialize, which queries all of them by name the first time and returns false
 * afterwards.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class MarketPassConfigCategory : ThemeConfigCategory
	{
		public static MarketPassConfigCategory Instance;
		public override Type ConfigType {get {return typeof(MarketPassConfig);}}
		public override string ConfigFile {get {return "Theme/MarketPassConfig";}}

		/// <summary>
		/// Instance is written after base.EndInit(), so it remains null until this category
		/// finishes initializing.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class MarketPassConfig : ThemeConfig
	{
		protected int m_Loops;
		public override int Loops { get {Initialize();return m_Loops;} protected set {m_Loops = value;}}
		protected int m_No;
		public override int No { get {Initialize();return m_No;} protected set {m_No = value;}}
		protected int m_Cond;
		public override int Cond { get {Initialize();return m_Cond;} protected set {m_Cond = value;}}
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
	
		/// <summary>
		/// This row type always reports m_HasBonus as true from construction onward.
		/// </summary>
		public MarketPassConfig(){m_HasBonus = true;}

		public override bool Initialize()
		{
			if (m_Initialized) return false;

			// Loops, No and Cond override ThemeConfig members. The four bonus pairs are declared
			// only on this class and are read in slot order.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");

			// Every field is filled before base.Initialize() runs, and its result is returned to
			// the caller.
			return base.Initialize();
		}
	}
}
