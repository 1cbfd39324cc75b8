/*
 * Maps the Theme/KuroshioJoyTaskConfig table onto the theme-task framework. Its category reports
 * the row type and file and stores itself in Instance once EndInit completes. Each row holds No,
 * TaskId, Cond, TaskArg and Reset, plus two bonus id and count pairs. Values load lazily: the
 * first getter call runs Initialize, which fills all nine fields and then defers to the base
 * class.
 */
using global::System;
using ETModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace ETHotfix
{
	[Config(-1073741568)]
   	public class KuroshioJoyTaskConfigCategory : ThemeTaskConfigCategory
   	{
   		public static KuroshioJoyTaskConfigCategory Instance;
   	
   		public override Type ConfigType { get { return  typeof(KuroshioJoyTaskConfig); } }
   		public override string ConfigFile { get { return  "Theme/KuroshioJoyTaskConfig"; } }
   		/// <summary>
   		/// Setting Instance after base.EndInit means the static reference only ever points at a
   		/// category whose base loading step has run.
   		/// </summary>
   		public override void EndInit()
   		{
   			base.EndInit();
   			Instance = this;
   		}
   	}
   	
   	public class KuroshioJoyTaskConfig: ThemeTaskConfig
	{	
		protected int m_No;
		/// <summary>
		/// No, TaskId, Cond, TaskArg and Reset override ThemeTaskConfig properties, so generic task
		/// handling reads them through the same lazy path.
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
		public KuroshioJoyTaskConfig( ){m_HasBonus=true;}
		public override bool Initialize()
		{
			// Repeat calls return false at once, so reading many properties costs only one pass
			// over the columns.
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
