/*
 * Defines star reward boxes for the Abyss mode, read from "Abyss/AbyssStarBoxConfig". Each row
 * holds a Star value and three reward slots, and each slot holds an item type, a count and an id.
 * The category publishes itself through Instance after base.EndInit, and a row fills all ten
 * fields on its first getter call.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class AbyssStarBoxConfigCategory : ACategory<AbyssStarBoxConfig>
	{
		public static AbyssStarBoxConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(AbyssStarBoxConfig);

		public override string ConfigFile => "Abyss/AbyssStarBoxConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class AbyssStarBoxConfig: IConfig
	{
		protected System.Int32 m_Star;
	
		protected ETModel.ItemType m_BonusType1;
	
		protected System.Int32 m_BonusNum1;
	
		protected System.Int32 m_BonusId1;
	
		protected ETModel.ItemType m_BonusType2;
	
		protected System.Int32 m_BonusNum2;
	
		protected System.Int32 m_BonusId2;
	
		protected ETModel.ItemType m_BonusType3;
	
		protected System.Int32 m_BonusNum3;
	
		protected System.Int32 m_BonusId3;
	
	
		public System.Int32 Star { get { Initialize(); return m_Star; } protected set { m_Star = value; } }
	
		/// <summary>
		/// Slot 1 of 3. The BonusType, BonusNum and BonusId properties that share a suffix are read
		/// as one set, so change them together.
		/// </summary>
		public ETModel.ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { m_BonusType1 = value; } }
	
		public System.Int32 BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
	
		public System.Int32 BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
	
		public ETModel.ItemType BonusType2 { get { Initialize(); return m_BonusType2; } protected set { m_BonusType2 = value; } }
	
		public System.Int32 BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
	
		public System.Int32 BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
	
		public ETModel.ItemType BonusType3 { get { Initialize(); return m_BonusType3; } protected set { m_BonusType3 = value; } }
	
		public System.Int32 BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
	
		public System.Int32 BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
	

		public AbyssStarBoxConfig()
		{
			// True because this row reads the three bonus slots.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
		
			Star = QueryInt("Star");
		
			// Each type column goes through QueryEnum<ItemType>, while the counts and ids use
			// QueryInt.
			BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
		
			BonusNum1 = QueryInt("BonusNum1");
		
			BonusId1 = QueryInt("BonusId1");
		
			BonusType2 = QueryEnum<ETModel.ItemType>("BonusType2");
		
			BonusNum2 = QueryInt("BonusNum2");
		
			BonusId2 = QueryInt("BonusId2");
		
			BonusType3 = QueryEnum<ETModel.ItemType>("BonusType3");
		
			BonusNum3 = QueryInt("BonusNum3");
		
			BonusId3 = QueryInt("BonusId3");
		
			// base.Initialize is called only after all ten assignments succeed. If any query
			// throws, the fields assigned before it keep their new values and the base call is
			// never reached.
			return base.Initialize();
		}

	}
}
