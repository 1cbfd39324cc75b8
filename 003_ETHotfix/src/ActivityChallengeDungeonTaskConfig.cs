/*
 * Supplies the task table of the challenge-dungeon activity from
 * "Activity/ActivityChallengeDungeonTaskConfig". Its category extends ActivityTaskConfigCategory
 * and exposes itself through Instance once base.EndInit is done. A row overrides Group, No, TaskId
 * and Cond from the task base and adds three reward id/count pairs. Initialize parses these ten
 * columns together on the first getter call, and the check on m_Initialized makes later calls
 * return false at once.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ActivityChallengeDungeonTaskConfigCategory : ActivityTaskConfigCategory
	{
		public static ActivityChallengeDungeonTaskConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(ActivityChallengeDungeonTaskConfig);

		public override string ConfigFile => "Activity/ActivityChallengeDungeonTaskConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class ActivityChallengeDungeonTaskConfig: ActivityTaskConfig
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
		/// 任务编号
		/// </summary>
		protected System.Int32 m_TaskId;
	
		/// <summary>
		/// An override like Group, No and TaskId, so code that reads Cond through the task base
		/// gets this row's parsed value.
		/// </summary>
		protected System.Int32 m_Cond;
	
		protected System.Int32 m_BonusId1;
	
		protected System.Int32 m_BonusNum1;
	
		protected System.Int32 m_BonusId2;
	
		protected System.Int32 m_BonusNum2;
	
		protected System.Int32 m_BonusId3;
	
		protected System.Int32 m_BonusNum3;
	
	
		/// <summary>
		/// 组编号
		/// </summary>
		public override System.Int32 Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
	
		/// <summary>
		/// 条件编号
		/// </summary>
		public override System.Int32 No { get { Initialize(); return m_No; } protected set { m_No = value; } }
	
		/// <summary>
		/// 任务编号
		/// </summary>
		public override System.Int32 TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
	
		public override System.Int32 Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
	
		public System.Int32 BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
	
		public System.Int32 BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
	
		public System.Int32 BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
	
		public System.Int32 BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
	
		public System.Int32 BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
	
		public System.Int32 BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
	

		public ActivityChallengeDungeonTaskConfig()
		{
			// True because three reward pairs are read.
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
		
			// TaskId is read between No and Cond. Together with the third reward pair, it is what
			// this row has beyond the Stask row.
			TaskId = QueryInt("TaskId");
		
			Cond = QueryInt("Cond");
		
			BonusId1 = QueryInt("BonusId1");
		
			BonusNum1 = QueryInt("BonusNum1");
		
			BonusId2 = QueryInt("BonusId2");
		
			BonusNum2 = QueryInt("BonusNum2");
		
			// The third reward pair, which the Stask table does not have.
			BonusId3 = QueryInt("BonusId3");
		
			BonusNum3 = QueryInt("BonusNum3");
		
			return base.Initialize();
		}

	}
}
