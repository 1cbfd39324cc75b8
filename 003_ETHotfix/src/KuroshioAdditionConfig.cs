/*
 * Describes rows of KuroshioAdditionConfig. Each row is a boss level, a type code, an integer
 * array and a Fix64 buff value, loaded through a plain ACategory and reachable through the static
 * Instance after EndInit. Its constructor sets m_HasBonus to false, unlike the reward tables
 * beside it.
 */
using global::System;
using ETModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace ETHotfix
{
	[Config(-1073741568)]
   	public class KuroshioAdditionConfigCategory : ACategory<KuroshioAdditionConfig>
   	{
   		public static KuroshioAdditionConfigCategory Instance;

   		public override Type ConfigType { get { return  typeof(KuroshioAdditionConfig); } }
   		public override string ConfigFile { get { return  "KuroshioAdditionConfig"; } }
   		public override void EndInit()
   		{
   			base.EndInit();
   			Instance = this;
   		}
   	}

   	public class KuroshioAdditionConfig: IConfig
	{	
		protected int m_BossLevel;
		public int BossLevel{ get{Initialize();  return m_BossLevel; } protected set{ m_BossLevel = value;} }
		protected int m_Type;
		public int Type{ get{Initialize();  return m_Type; } protected set{ m_Type = value;} }
		protected int[] m_AddArray;
		public int[] AddArray{ get{Initialize();  return m_AddArray; } protected set{ m_AddArray = value;} }
		protected global::Fix64 m_BuffValue;
		public global::Fix64 BuffValue{ get{Initialize();  return m_BuffValue; } protected set{ m_BuffValue = value;} }
		public KuroshioAdditionConfig( ){m_HasBonus=false;}
		public override bool Initialize()
		{
			if (this.m_Initialized) { return false; }
			BossLevel = base.QueryInt("BossLevel");
			Type = base.QueryInt("Type");
			// AddArray comes from QueryIntArrayS and BuffValue from QueryFix64, so the buff is
			// kept as a Fix64 value. Both are read in the same single pass as the other columns.
			AddArray = base.QueryIntArrayS("AddArray");
			BuffValue = base.QueryFix64("BuffValue");
            return base.Initialize();
		}
	}
}
