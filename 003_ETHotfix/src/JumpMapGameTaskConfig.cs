/*
 * Binds the Theme/JumpMapGameTaskConfig table to the theme-task framework. The category names the
 * row type and file and exposes itself as Instance after loading. Each row carries a group, a task
 * id, a condition and three bonus id and count pairs. Rows load on demand: every getter calls
 * Initialize, which reads all nine columns with QueryInt the first time and skips the work
 * afterwards.
 */
using global::System;
using ETModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace ETHotfix
{
	[Config(-1073741568)]
   	public class JumpMapGameTaskConfigCategory : ThemeTaskConfigCategory
   	{
   		public static JumpMapGameTaskConfigCategory Instance;
   	
   		public override Type ConfigType { get { return  typeof(JumpMapGameTaskConfig); } }
   		public override string ConfigFile { get { return  "Theme/JumpMapGameTaskConfig"; } }
   		/// <summary>
   		/// Instance is assigned only after base.EndInit returns, so any code reading it sees a
   		/// category whose base setup has finished.
   		/// </summary>
   		public override void EndInit()
   		{
   			base.EndInit();
   			Instance = this;
   		}
   	}
   	
   	public class JumpMapGameTaskConfig: ThemeTaskConfig
	{	
		protected int m_Group;
		/// <summary>
		/// Group, TaskId and Cond override ThemeTaskConfig members. Shared task code can read them
		/// without knowing this concrete row type.
		/// </summary>
		public override int Group{ get{Initialize();  return m_Group; } protected set{ m_Group = value;} }
		protected int m_TaskId;
		public override int TaskId{ get{Initialize();  return m_TaskId; } protected set{ m_TaskId = value;} }
		protected int m_Cond;
		public override int Cond{ get{Initialize();  return m_Cond; } protected set{ m_Cond = value;} }
		protected int m_BonusId1;
		public int BonusId1{ get{Initialize();  return m_BonusId1; } protected set{ m_BonusId1 = value;} }
		protected int m_BonusNum1;
		public int BonusNum1{ get{Initialize();  return m_BonusNum1; } protected set{ m_BonusNum1 = value;} }
		protected int m_BonusId2;
		public int BonusId2{ get{Initialize();  return m_BonusId2; } protected set{ m_BonusId2 = value;} }
		protected int m_BonusNum2;
		public int BonusNum2{ get{Initialize();  return m_BonusNum2; } protected set{ m_BonusNum2 = value;} }
		protected int m_BonusId3;
		public int BonusId3{ get{Initialize();  return m_BonusId3; } protected set{ m_BonusId3 = value;} }
		protected int m_BonusNum3;
		public int BonusNum3{ get{Initialize();  return m_BonusNum3; } protected set{ m_BonusNum3 = value;} }
		public JumpMapGameTaskConfig( ){m_HasBonus=true;}
		public override bool Initialize()
		{
			if (this.m_Initialized) { return false; }
			// Each column is stored through a property setter rather than a getter. This keeps
			// Initialize from calling itself.
			Group = base.QueryInt("Group");
			TaskId = base.QueryInt("TaskId");
			Cond = base.QueryInt("Cond");
			BonusId1 = base.QueryInt("BonusId1");
			BonusNum1 = base.QueryInt("BonusNum1");
			BonusId2 = base.QueryInt("BonusId2");
			BonusNum2 = base.QueryInt("BonusNum2");
			BonusId3 = base.QueryInt("BonusId3");
			BonusNum3 = base.QueryInt("BonusNum3");
            return base.Initialize();
		}
	}
}
