/*
 * One streak row carrying a Win and a Lose int array, read from their columns on the first getter
 * access. The category picks a row by streak length.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public class GodFallStreakConfig: IConfig
    {
		/// <summary>
		/// A fixed streak value exposed as a public constant.
		/// </summary>
		public const int BaseStreak = 3;
	    protected Int32[] m_Win;
	    protected Int32[] m_Lose;

        /// <summary>
    	/// 这个类的配置数据必
    	/// </summary>
        public Int32[] Win
		{
			get{ Initialize(); return this.m_Win; }
			protected set{ this.m_Win = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32[] Lose
		{
			get{ Initialize(); return this.m_Lose; }
			protected set{ this.m_Lose = value; }
		}

		public GodFallStreakConfig()
		{
			m_HasBonus = false;
		}

        public override Boolean Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			this.Win = QueryIntArrayS("Win");
			this.Lose = QueryIntArrayS("Lose");

			return base.Initialize();
		}
	}
}
