/*
 * Holds one row of a legion boss buff table: a Fix64 buff value and an integer array of races,
 * both loaded through Initialize on the first property read.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class LegionBossBuffConfig: IConfig
	{
		protected Fix64 m_BuffValue;
		protected Int32[] m_RaceArray;

		public Fix64 BuffValue
		{
			get
			{
				this.Initialize();
				return this.m_BuffValue;
			}
			protected set
			{
				this.m_BuffValue = value;
			}
		}
		public Int32[] RaceArray
		{
			get
			{
				this.Initialize();
				return this.m_RaceArray;
			}
			protected set
			{
				this.m_RaceArray = value;
			}
		}
		public LegionBossBuffConfig()
		{
			this.m_HasBonus = false;
		}
		public override Boolean Initialize()
		{
			if (this.m_Initialized)
				return false;

			BuffValue = this.QueryFix64("BuffValue");
			// RaceArray is parsed with QueryIntArrayS, the same array reader used for the boss
			// reward columns.
			RaceArray = this.QueryIntArrayS("RaceArray");

			return base.Initialize();
		}
	}
}
