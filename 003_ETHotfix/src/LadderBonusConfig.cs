/*
 * Loads LadderBonusConfig rows, each carrying two rewards described by an ItemType, a count and an
 * id. They are loaded through a plain ACategory that publishes itself as Instance after EndInit.
 * Getters call Initialize on every read, and the first call fills all six fields before handing
 * off to base.Initialize.
 */
using global::System;
using ETModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace ETHotfix
{
	[Config(-1073741568)]
   	public class LadderBonusConfigCategory : ACategory<LadderBonusConfig>
   	{
   		public static LadderBonusConfigCategory Instance;

   		public override Type ConfigType { get { return  typeof(LadderBonusConfig); } }
   		public override string ConfigFile { get { return  "LadderBonusConfig"; } }
   		/// <summary>
   		/// Instance is assigned only after base.EndInit has run, so the static reference never
   		/// exposes a category before its base setup.
   		/// </summary>
   		public override void EndInit()
   		{
   			base.EndInit();
   			Instance = this;
   		}
   	}

   	public class LadderBonusConfig: IConfig
	{	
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
		/// <summary>
		/// The constructor sets the inherited m_HasBonus flag to true for this row type.
		/// </summary>
		public LadderBonusConfig( ){m_HasBonus=true;}
		public override bool Initialize()
		{
			if (this.m_Initialized) { return false; }
			// The BonusType columns are parsed with QueryEnum<ItemType>, so they arrive as
			// ItemType values rather than raw ints. Each reward's columns are read in type, count,
			// id order.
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
