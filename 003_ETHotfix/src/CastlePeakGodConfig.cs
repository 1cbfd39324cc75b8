/*
 * Loads the castle peak god table from the CastlePeakGodConfig file into lazily filled rows. Each
 * row holds attack and health values, each with a matching float (AtkP, HpP), plus gold and
 * essence amounts. The category becomes reachable through Instance once EndInit has run.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(CacheSceneType.Realm)]
	public class CastlePeakGodConfigCategory : ETModel.ACategory<CastlePeakGodConfig>
	{
		public static CastlePeakGodConfigCategory Instance;

		public override Type ConfigType => typeof(CastlePeakGodConfig);

		public override string ConfigFile => "CastlePeakGodConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class CastlePeakGodConfig : ETModel.IConfig
	{
		protected int m_Atk;
		public int Atk
		{
			get
			{
				Initialize();
				return m_Atk;
			}
			protected set { m_Atk = value; }
		}
		/// <summary>
		/// AtkP and HpP are the only float columns here and are read with QueryFloat; the other
		/// four use QueryInt.
		/// </summary>
		protected float m_AtkP;
		public float AtkP
		{
			get
			{
				Initialize();
				return m_AtkP;
			}
			protected set { m_AtkP = value; }
		}
		protected int m_Hp;
		public int Hp
		{
			get
			{
				Initialize();
				return m_Hp;
			}
			protected set { m_Hp = value; }
		}
		protected float m_HpP;
		public float HpP
		{
			get
			{
				Initialize();
				return m_HpP;
			}
			protected set { m_HpP = value; }
		}
		protected int m_Gold;
		public int Gold
		{
			get
			{
				Initialize();
				return m_Gold;
			}
			protected set { m_Gold = value; }
		}
		protected int m_Essence;
		public int Essence
		{
			get
			{
				Initialize();
				return m_Essence;
			}
			protected set { m_Essence = value; }
		}
		
		public CastlePeakGodConfig()
		{
			// There are no bonus pairs, so the flag is false.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			// Once the row is initialized, the getters still call this method but get their stored
			// values back without re-querying.
			if (m_Initialized)
			{
				return false;
			}
			
			Atk = QueryInt("Atk");
			AtkP = QueryFloat("AtkP");
			Hp = QueryInt("Hp");
			HpP = QueryFloat("HpP");
			Gold = QueryInt("Gold");
			Essence = QueryInt("Essence");
			
			return base.Initialize();
		}
	}
}
