/*
 * Defines a puzzle table whose rows hold only No and a single BonusId/BonusNum pair. Its category
 * points at Theme/MarketPuzzleConfig and publishes itself in Instance after base.EndInit().
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class MarketPuzzleConfigCategory : ThemeConfigCategory
	{
		public static MarketPuzzleConfigCategory Instance;
		public override Type ConfigType {get {return typeof(MarketPuzzleConfig);}}
		public override string ConfigFile {get {return "Theme/MarketPuzzleConfig";}}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class MarketPuzzleConfig : ThemeConfig
	{
		protected int m_No;
		public override int No { get {Initialize();return m_No;} protected set {m_No = value;}}
		protected int m_BonusId1;
		public int BonusId1 { get {Initialize();return m_BonusId1;} protected set {m_BonusId1 = value;}}
		protected int m_BonusNum1;
		public int BonusNum1 { get {Initialize();return m_BonusNum1;} protected set {m_BonusNum1 = value;}}
	
		public MarketPuzzleConfig(){m_HasBonus = true;}

		public override bool Initialize()
		{
			if (m_Initialized) return false;

			// These three queries run only on the first Initialize call; later calls return false
			// at the guard above.
			No = QueryInt("No");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");

			return base.Initialize();
		}
	}
}
