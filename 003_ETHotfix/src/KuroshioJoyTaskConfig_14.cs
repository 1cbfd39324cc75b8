/*
 * Loads Theme/KuroshioJoyTaskConfig_14 into a dedicated ThemeTaskConfigCategory with its own
 * static Instance. The row layout matches the other KuroshioJoyTaskConfig tables: No, TaskId,
 * Cond, TaskArg and Reset overriding ThemeTaskConfig properties, plus two bonus id and count
 * pairs. The first getter call triggers Initialize, which reads all nine columns and then calls
 * base.Initialize.
 */
using global::System;
using ETModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace ETHotfix
{
	[Config(-1073741568)]
   	public class KuroshioJoyTaskConfig_14Category : ThemeTaskConfigCategory
   	{
   		public static KuroshioJoyTaskConfig_14Category Instance;
   	
   		public override Type ConfigType { get { return  typeof(KuroshioJoyTaskConfig_14); } }
   		public override string ConfigFile { get { return  "Theme/KuroshioJoyTaskConfig_14"; } }
   		/// <summary>
   		/// Instance is set after base.EndInit, so any reader of the static field finds a category
   		/// that has completed its base initialisation.
   		/// </summary>
   		public override void EndInit()
   		{
   			base.EndInit();
   			Instance = this;
   		}
   	}
   	
   	public class KuroshioJoyTaskConfig_14: ThemeTaskConfig
	{	
		protected int m_No;
		/// <summary>
		/// The override lets generic task code read these fields through ThemeTaskConfig while
		/// still loading the row lazily.
		/// </summary>
		public override int No{ get{Initialize();  return m_No; } protected set{ m_No = value;} }
		protected int m_TaskId;
		public override int TaskId{ get{Initialize();  return m_TaskId; } protected set{ m_TaskId = value;} }
		protected int m_Cond;
		public override int Cond{ get{Initialize();  return m_Cond; } protected set{ m_Cond = value;} }
		protected int m_TaskArg;
		public override int TaskArg{ get{Initialize();  return m_TaskArg; } protected set{ m_TaskArg = value;} }
		protected int m_Reset;
		public override int Reset{ get{Initialize();  return m_Reset; } protected set{ m_Reset = value;} }
		protected int m_BonusId1;
		public int BonusId1{ get{Initialize();  return m_BonusId1; } protected set{ m_BonusId1 = value;} }
		protected int m_BonusNum1;
		public int BonusNum1{ get{Initialize();  return m_BonusNum1; } protected set{ m_BonusNum1 = value;} }
		protected int m_BonusId2;
		public int BonusId2{ get{Initialize();  return m_BonusId2; } protected set{ m_BonusId2 = value;} }
		protected int m_BonusNum2;
		public int BonusNum2{ get{Initialize();  return m_BonusNum2; } protected set{ m_BonusNum2 = value;} }
		public KuroshioJoyTaskConfig_14( ){m_HasBonus=true;}
		public override bool Initialize()
		{
			// This check lets every getter call Initialize cheaply. Only the first call queries
			// the columns.
			if (this.m_Initialized) { return false; }
			No = base.QueryInt("No");
			TaskId = base.QueryInt("TaskId");
			Cond = base.QueryInt("Cond");
			TaskArg = base.QueryInt("TaskArg");
			Reset = base.QueryInt("Reset");
			BonusId1 = base.QueryInt("BonusId1");
			BonusNum1 = base.QueryInt("BonusNum1");
			BonusId2 = base.QueryInt("BonusId2");
			BonusNum2 = base.QueryInt("BonusNum2");
            return base.Initialize();
		}
	}
}
