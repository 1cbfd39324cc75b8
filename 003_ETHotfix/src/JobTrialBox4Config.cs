/*
 * Holds one row of a reward table with three bonus id and count columns, exposed as read-only
 * properties that fill themselves on first read. Every getter calls Initialize, which pulls each
 * column through QueryInt and then hands off to the base class, so callers never load a row
 * explicitly before reading it.
 */
using global::System;
using ETModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace ETHotfix
{
   	public class JobTrialBox4Config: IConfig
	{	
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
		public JobTrialBox4Config( ){m_HasBonus=true;}
		public override bool Initialize()
		{
			// Once m_Initialized is true the columns are not read again and false is returned. The
			// assignments below go through the setters, not the getters, so Initialize does not
			// call itself while loading.
			if (this.m_Initialized) { return false; }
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
