/*
 * Reads the Chapters/LadderRobot table through an ACategory that sets Instance after EndInit. Each
 * row gives three quality levels, for army, turret and armor. Unlike the bonus tables, the
 * constructor sets m_HasBonus to false.
 */
using global::System;
using ETModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace ETHotfix
{
	[Config(-1073741568)]
   	public class LadderRobotCategory : ACategory<LadderRobot>
   	{
   		public static LadderRobotCategory Instance;

   		public override Type ConfigType { get { return  typeof(LadderRobot); } }
   		public override string ConfigFile { get { return  "Chapters/LadderRobot"; } }
   		public override void EndInit()
   		{
   			base.EndInit();
   			Instance = this;
   		}
   	}

   	public class LadderRobot: IConfig
	{	
		protected int m_ArmyQuality;
		public int ArmyQuality{ get{Initialize();  return m_ArmyQuality; } protected set{ m_ArmyQuality = value;} }
		protected int m_TurretQuality;
		public int TurretQuality{ get{Initialize();  return m_TurretQuality; } protected set{ m_TurretQuality = value;} }
		protected int m_ArmorQuality;
		public int ArmorQuality{ get{Initialize();  return m_ArmorQuality; } protected set{ m_ArmorQuality = value;} }
		public LadderRobot( ){m_HasBonus=false;}
		public override bool Initialize()
		{
			// After the first full load, later getter calls return here without querying the three
			// columns again.
			if (this.m_Initialized) { return false; }
			ArmyQuality = base.QueryInt("ArmyQuality");
			TurretQuality = base.QueryInt("TurretQuality");
			ArmorQuality = base.QueryInt("ArmorQuality");
            return base.Initialize();
		}
	}
}
