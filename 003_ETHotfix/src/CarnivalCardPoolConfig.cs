/*
 * One card pool row: a pool type, compared against the Normal, Super, Festival and Timing
 * constants, and a score, both parsed from the row's columns on first access.
 */
namespace ETHotfix
{
	public class CarnivalCardPoolConfig : ETModel.IConfig
	{
		public const int Normal = 0;

		public const int Super = 1;

		public const int Festival = 2;

		public const int Timing = 3;

		protected int m_Type;

		protected int m_Score;

		/// <summary>
		/// Reads through Type, so it also triggers Initialize.
		/// </summary>
		public bool IsTiming { get => Type == Timing; }

		public int Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }
		public int Score { get { Initialize(); return m_Score; } protected set { m_Score = value; } }
		public CarnivalCardPoolConfig() { m_HasBonus = false; }
		public override bool Initialize()
		{
			if (m_Initialized) { return false; }
			Type = QueryInt("Type");
			Score = QueryInt("Score");
			return base.Initialize();
		}
	}
}
