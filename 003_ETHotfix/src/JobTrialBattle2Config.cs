/*
 * Loads the JobTrial/JobTrialBattle2Config table with the same row shape as the other battle
 * tables: battle ids as an int array, powers as a long array, and three bonus id/amount pairs. The
 * category exposes itself through the static Instance once EndInit has run. Each row parses every
 * column on its first property access and caches the results.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class JobTrialBattle2ConfigCategory : ETModel.ACategory<JobTrialBattle2Config>
	{
		/// <summary>
		/// Stays null until this category's EndInit runs.
		/// </summary>
		public static JobTrialBattle2ConfigCategory Instance;
		
		public override Type ConfigType
		{
			get { return typeof(JobTrialBattle2Config); }
		}
		
		public override string ConfigFile
		{
			get { return "JobTrial/JobTrialBattle2Config"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit, so the table is set up before it becomes globally
			// reachable.
			Instance = this;
		}
	}
	
	public class JobTrialBattle2Config : ETModel.IConfig
	{
		protected int[] m_Battles;
		/// <summary>
		/// Callers receive the cached array reference, and writes to its elements change the row's
		/// data.
		/// </summary>
		public int[] Battles { get { Initialize (); return m_Battles; } protected set { m_Battles = value; } }
		
		protected long[] m_Powers;
		/// <summary>
		/// The long array is shared by reference in the same way as Battles.
		/// </summary>
		public long[] Powers { get { Initialize (); return m_Powers; } protected set { m_Powers = value; } }
		
		protected int m_BonusId1;
		public int BonusId1 { get { Initialize (); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		
		protected int m_BonusNum1;
		public int BonusNum1 { get { Initialize (); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		protected int m_BonusId2;
		public int BonusId2 { get { Initialize (); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		
		protected int m_BonusNum2;
		public int BonusNum2 { get { Initialize (); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		
		protected int m_BonusId3;
		public int BonusId3 { get { Initialize (); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		
		protected int m_BonusNum3;
		public int BonusNum3 { get { Initialize (); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		
		public JobTrialBattle2Config()
		{
			// Sets the inherited m_HasBonus flag on each row.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Repeat calls return false and do not re-read any column.
			if (m_Initialized)
			{
				return false;
			}
			// Loading uses only setters; reading a property here would re-enter this method.
			Battles = QueryIntArrayS("Battles");
			Powers = QueryLongArrayS("Powers");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
		}
	}
}
