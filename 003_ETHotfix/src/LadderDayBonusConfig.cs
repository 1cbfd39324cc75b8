/*
 * Loads LadderDayBonusConfig rows into a RankBonusConfigCategory. Each row is a Min and Max range
 * plus two rewards, each given as an ItemType, a count and an id. The category names its row type
 * and file and sets Instance once EndInit has run. Rows fill themselves on their first property
 * read through Initialize.
 */
using global::System;
using ETModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace ETHotfix
{
	[Config(-1073741568)]
   	public class LadderDayBonusConfigCategory : RankBonusConfigCategory
   	{
   		public static LadderDayBonusConfigCategory Instance;

   		public override Type ConfigType { get { return  typeof(LadderDayBonusConfig); } }
   		public override string ConfigFile { get { return  "LadderDayBonusConfig"; } }
   		/// <summary>
   		/// Calling base.EndInit before setting Instance keeps the static reference from exposing a
   		/// category whose base initialisation has not run.
   		/// </summary>
   		public override void EndInit()
   		{
   			base.EndInit();
   			Instance = this;
   		}
   	}

   	public class LadderDayBonusConfig: RankBonusConfig
	{	
		protected int m_Max;
		/// <summary>
		/// Max and Min override RankBonusConfig members. Code holding the base type therefore still
		/// triggers this row's lazy load when it reads the range.
		/// </summary>
		public override int Max{ get{Initialize();  return m_Max; } protected set{ m_Max = value;} }
		protected int m_Min;
		public override int Min{ get{Initialize();  return m_Min; } protected set{ m_Min = value;} }
		protected ItemType m_BonusType1;
		public ItemType BonusType1{ get{Initialize();  return m_BonusType1; } protected set{ m_BonusType1 = value;} }
		protected int m_BonusNum1;
		public int BonusNum1{ get{Initialize();  return m_BonusNum1; } protected set{ m_BonusNum1 = value;} }
		protected int m_BonusId1;
		public int BonusId1{ get{Initialize();  return m_BonusId1; } protected set{ m_BonusId1 = value;} }
		protected ItemType m_BonusType2;
		public ItemType BonusType2{ get{Initialize();  return m_BonusType2; } protected set{ m_BonusType2 = value;} }
		protected int m_BonusNum2;
		public int BonusNum2{ get{Initialize();  return m_BonusNum2; } protected set{ m_BonusNum2 = value;} }
		protected int m_BonusId2;
		public int BonusId2{ get{Initialize();  return m_BonusId2; } protected set{ m_BonusId2 = value;} }
		public LadderDayBonusConfig( ){m_HasBonus=true;}
		public override bool Initialize()
		{
			// An already loaded row returns false. The first call reads all eight columns, parsing
			// the two BonusType entries as ItemType.
			if (this.m_Initialized) { return false; }
			Max = base.QueryInt("Max");
			Min = base.QueryInt("Min");
			BonusType1 = base.QueryEnum<ItemType>("BonusType1");
			BonusNum1 = base.QueryInt("BonusNum1");
			BonusId1 = base.QueryInt("BonusId1");
			BonusType2 = base.QueryEnum<ItemType>("BonusType2");
			BonusNum2 = base.QueryInt("BonusNum2");
			BonusId2 = base.QueryInt("BonusId2");
            return base.Initialize();
		}
	}
}
