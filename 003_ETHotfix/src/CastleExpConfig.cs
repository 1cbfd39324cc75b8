/*
 * Maps the CastleExpConfig file to rows that each hold an experience value and a free roll-back
 * count, published through CastleExpConfigCategory.Instance. Each row loads both columns lazily on
 * its first property read.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(CacheSceneType.Realm)]
	public class CastleExpConfigCategory : ETModel.ACategory<CastleExpConfig>
	{
		public static CastleExpConfigCategory Instance;

		public override Type ConfigType => typeof(CastleExpConfig);

		public override string ConfigFile => "CastleExpConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class CastleExpConfig : ETModel.IConfig
	{
		protected int m_Exp;
		public int Exp
		{
			get
			{
				Initialize();
				return m_Exp;
			}
			protected set { m_Exp = value; }
		}
		protected int m_FreeRollBackTimes;
		public int FreeRollBackTimes
		{
			get
			{
				Initialize();
				return m_FreeRollBackTimes;
			}
			protected set { m_FreeRollBackTimes = value; }
		}
		
		public CastleExpConfig()
		{
			// The row has no bonus columns, so the flag is false.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			// Already loaded: skip reading and return false.
			if (m_Initialized)
			{
				return false;
			}
			
			Exp = QueryInt("Exp");
			FreeRollBackTimes = QueryInt("FreeRollBackTimes");
			
			return base.Initialize();
		}
	}
}
