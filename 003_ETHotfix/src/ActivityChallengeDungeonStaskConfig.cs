/*
 * Lists task rows for the challenge-dungeon activity, read from
 * "Activity/ActivityChallengeDungeonStaskConfig" by a category that extends
 * ActivityTaskConfigCategory and stores itself in Instance after base.EndInit. Each row overrides
 * the task properties Group, No and Cond and adds two reward id/count pairs. Getters call
 * Initialize, which fills all seven fields in one pass on first access.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ActivityChallengeDungeonStaskConfigCategory : ActivityTaskConfigCategory
	{
		public static ActivityChallengeDungeonStaskConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(ActivityChallengeDungeonStaskConfig);

		public override string ConfigFile => "Activity/ActivityChallengeDungeonStaskConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class ActivityChallengeDungeonStaskConfig: ActivityTaskConfig
	{
		/// <summary>
		/// 组编号
		/// </summary>
		protected System.Int32 m_Group;
	
		/// <summary>
		/// 条件编号
		/// </summary>
		protected System.Int32 m_No;
	
		/// <summary>
		/// Cond also overrides a member of ActivityTaskConfig, and it is read right after No.
		/// </summary>
		protected System.Int32 m_Cond;
	
		protected System.Int32 m_BonusId1;
	
		protected System.Int32 m_BonusNum1;
	
		protected System.Int32 m_BonusId2;
	
		protected System.Int32 m_BonusNum2;
	
	
		/// <summary>
		/// 组编号
		/// </summary>
		public override System.Int32 Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
	
		/// <summary>
		/// 条件编号
		/// </summary>
		public override System.Int32 No { get { Initialize(); return m_No; } protected set { m_No = value; } }
	
		public override System.Int32 Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
	
		public System.Int32 BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
	
		public System.Int32 BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
	
		public System.Int32 BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
	
		public System.Int32 BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
	

		public ActivityChallengeDungeonStaskConfig()
		{
			// True because two reward pairs follow the task columns.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
		
			Group = QueryInt("Group");
		
			No = QueryInt("No");
		
			Cond = QueryInt("Cond");
		
			BonusId1 = QueryInt("BonusId1");
		
			BonusNum1 = QueryInt("BonusNum1");
		
			BonusId2 = QueryInt("BonusId2");
		
			BonusNum2 = QueryInt("BonusNum2");
		
			// Passes base.Initialize's result straight back to the caller.
			return base.Initialize();
		}

	}
}
