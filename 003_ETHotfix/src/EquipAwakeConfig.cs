/*
 * Holds one equipment awakening step with its level, base attribute, experience, required star
 * count and required equipment. The values are read lazily from the config row on the first
 * property access. EquipAwakeConfigCategory groups these rows by NeedStar to find the highest
 * awake level each star count allows.
 */
using ETModel;

namespace ETHotfix
{
	public class EquipAwakeConfig: IConfig
	{
		protected int m_Level;
		public int Level
		{
			get
			{
				this.Initialize();
				return this.m_Level;
			}
			protected set
			{
				this.m_Level = value;
			}
		 }
		 protected Fix64 m_BaseAttr;
		public Fix64 BaseAttr
		{
			get
			{
				this.Initialize();
				return this.m_BaseAttr;
			}
			protected set
			{
				this.m_BaseAttr = value;
			}
		 }
		 protected int m_Exp;
		public int Exp
		{
			get
			{
				this.Initialize();
				return this.m_Exp;
			}
			protected set
			{
				this.m_Exp = value;
			}
		 }
		 protected int m_NeedStar;
		public int NeedStar
		{
			get
			{
				this.Initialize();
				return this.m_NeedStar;
			}
			protected set
			{
				this.m_NeedStar = value;
			}
		 }
		 protected int m_NeedEquip;
		public int NeedEquip
		{
			get
			{
				this.Initialize();
				return this.m_NeedEquip;
			}
			protected set
			{
				this.m_NeedEquip = value;
			}
		 }
		public EquipAwakeConfig()
		{
			this.m_HasBonus = false;
		}
		/// <summary>
		/// Skips reloading once m_Initialized is set. Otherwise it copies the five columns through
		/// the protected setters, then defers to base.Initialize.
		/// </summary>
		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			this.Level = base.QueryInt("Level");
			this.BaseAttr = base.QueryFix64("BaseAttr");
			this.Exp = base.QueryInt("Exp");
			this.NeedStar = base.QueryInt("NeedStar");
			this.NeedEquip = base.QueryInt("NeedEquip");
			return base.Initialize();
		}
	}
}
