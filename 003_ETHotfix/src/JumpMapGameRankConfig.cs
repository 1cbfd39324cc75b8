/*
 * Loads the Theme/JumpMapGameRankConfig table into a category whose rows hold a group, a Min and
 * Max range and up to five bonus id and count pairs. The category joins the rank-group bonus
 * machinery through its base class by naming the row type and resource path, and it publishes
 * itself in the static Instance once loading ends. Each row reads its columns lazily: any property
 * getter triggers Initialize, which fills all thirteen fields in one pass.
 */
using global::System;
using ETModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace ETHotfix
{
	[Config(1073742080)]
   	public class JumpMapGameRankConfigCategory : RankGroupBonusConfigCategory
   	{
   		public static JumpMapGameRankConfigCategory Instance;
   	
   		public override Type ConfigType { get { return  typeof(JumpMapGameRankConfig); } }
   		public override string ConfigFile { get { return  "Theme/JumpMapGameRankConfig"; } }
   		/// <summary>
   		/// base.EndInit runs first, so the category is fully set up before Instance points at it.
   		/// Instance is unassigned until this method has run.
   		/// </summary>
   		public override void EndInit()
   		{
   			base.EndInit();
   			Instance = this;
   		}
   	}
   	
   	public class JumpMapGameRankConfig: RankBonusConfig
	{	
		protected int m_Group;
		/// <summary>
		/// Group, Max and Min override RankBonusConfig members. Code that reads them through a
		/// base-class reference therefore also triggers this row's lazy load.
		/// </summary>
		public override int Group{ get{Initialize();  return m_Group; } protected set{ m_Group = value;} }
		protected int m_Max;
		public override int Max{ get{Initialize();  return m_Max; } protected set{ m_Max = value;} }
		protected int m_Min;
		public override int Min{ get{Initialize();  return m_Min; } protected set{ m_Min = value;} }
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
		protected int m_BonusId4;
		public int BonusId4{ get{Initialize();  return m_BonusId4; } protected set{ m_BonusId4 = value;} }
		protected int m_BonusNum4;
		public int BonusNum4{ get{Initialize();  return m_BonusNum4; } protected set{ m_BonusNum4 = value;} }
		protected int m_BonusId5;
		public int BonusId5{ get{Initialize();  return m_BonusId5; } protected set{ m_BonusId5 = value;} }
		protected int m_BonusNum5;
		public int BonusNum5{ get{Initialize();  return m_BonusNum5; } protected set{ m_BonusNum5 = value;} }
		public JumpMapGameRankConfig( ){m_HasBonus=true;}
		public override bool Initialize()
		{
			// A second call returns false without querying again. The first call's result is
			// whatever base.Initialize reports after all fields are set.
			if (this.m_Initialized) { return false; }
			Group = base.QueryInt("Group");
			Max = base.QueryInt("Max");
			Min = base.QueryInt("Min");
			BonusId1 = base.QueryInt("BonusId1");
			BonusNum1 = base.QueryInt("BonusNum1");
			BonusId2 = base.QueryInt("BonusId2");
			BonusNum2 = base.QueryInt("BonusNum2");
			BonusId3 = base.QueryInt("BonusId3");
			BonusNum3 = base.QueryInt("BonusNum3");
			BonusId4 = base.QueryInt("BonusId4");
			BonusNum4 = base.QueryInt("BonusNum4");
			BonusId5 = base.QueryInt("BonusId5");
			BonusNum5 = base.QueryInt("BonusNum5");
            return base.Initialize();
		}
	}
}
