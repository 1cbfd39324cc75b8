/*
 * Holds one row of hero awakening data and loads it lazily: every public getter first calls
 * Initialize, which on its first run reads each column by name through the inherited Query helpers
 * and writes it through the protected setters. Once m_Initialized is set, Initialize returns false
 * before querying, so later reads just return the stored fields. The setters never call
 * Initialize, so Initialize can assign through them without re-entering itself.
 */
using ETModel;

namespace ETHotfix
{
	public class UnitAwakenHeroConfig : IConfig
	{
		protected int m_SubId;
		protected int m_LevelLimit;
		protected int m_UnitId;
		protected bool m_IsSkill;
		protected int m_SkillType;
		protected int m_Buff;
		/// <summary>
		/// The BuffValue and BassValue getters return these arrays themselves, so a caller writing
		/// into one changes what every later reader sees.
		/// </summary>
		protected float[] m_BuffValue;
		protected float[] m_BassValue;
		protected float m_BassPer;
		protected string m_JobAttr;
		protected float m_JobValue;
		protected int m_ChildSkillIndex;
		protected string m_Illustrate;


		public int SubId 
		{
			get
			{
				Initialize();
				return m_SubId;
			}
			protected set
			{ 
				m_SubId = value;
			}
		}

		public int LevelLimit 
		{
			get
			{
				Initialize();
				return m_LevelLimit;
			}
			protected set
			{ 
				m_LevelLimit = value;
			}
		}

		public int UnitId 
		{
			get
			{
				Initialize();
				return m_UnitId;
			}
			protected set
			{ 
				m_UnitId = value;
			}
		}

		public bool IsSkill 
		{
			get
			{
				Initialize();
				return m_IsSkill;
			}
			protected set
			{ 
				m_IsSkill = value;
			}
		}

		public int SkillType 
		{
			get
			{
				Initialize();
				return m_SkillType;
			}
			protected set
			{ 
				m_SkillType = value;
			}
		}

		public int Buff 
		{
			get
			{
				Initialize();
				return m_Buff;
			}
			protected set
			{ 
				m_Buff = value;
			}
		}

		public float[] BuffValue 
		{
			get
			{
				Initialize();
				return m_BuffValue;
			}
			protected set
			{ 
				m_BuffValue = value;
			}
		}

		public float[] BassValue 
		{
			get
			{
				Initialize();
				return m_BassValue;
			}
			protected set
			{ 
				m_BassValue = value;
			}
		}

		public float BassPer 
		{
			get
			{
				Initialize();
				return m_BassPer;
			}
			protected set
			{ 
				m_BassPer = value;
			}
		}

		public string JobAttr 
		{
			get
			{
				Initialize();
				return m_JobAttr;
			}
			protected set
			{ 
				m_JobAttr = value;
			}
		}

		public float JobValue 
		{
			get
			{
				Initialize();
				return m_JobValue;
			}
			protected set
			{ 
				m_JobValue = value;
			}
		}

		public int ChildSkillIndex 
		{
			get
			{
				Initialize();
				return m_ChildSkillIndex;
			}
			protected set
			{ 
				m_ChildSkillIndex = value;
			}
		}

		public string Illustrate 
		{
			get
			{
				Initialize();
				return m_Illustrate;
			}
			protected set
			{ 
				m_Illustrate = value;
			}
		}


		public UnitAwakenHeroConfig()
		{
			// UnitBiographyConfig sets m_HasBonus to true in its constructor; this row sets it to
			// false.
			m_HasBonus = false;
		}

		public override bool Initialize()
		{ 
			if (m_Initialized)
			{
				return false;
			}
			// Each key string must match its data column name exactly; renaming a property does
			// not change the key it is read from.
			SubId = QueryInt("SubId");
			LevelLimit = QueryInt("LevelLimit");
			UnitId = QueryInt("UnitId");
			IsSkill = QueryBoolean("IsSkill");
			SkillType = QueryInt("SkillType");
			Buff = QueryInt("Buff");
			BuffValue = QueryFloatArrayS("BuffValue");
			BassValue = QueryFloatArrayS("BassValue");
			BassPer = QueryFloat("BassPer");
			JobAttr = QueryString("JobAttr");
			JobValue = QueryFloat("JobValue");
			ChildSkillIndex = QueryInt("ChildSkillIndex");
			Illustrate = QueryString("Illustrate");
			// Reached only after all thirteen fields are assigned, and its return value becomes
			// this method's result.
			return base.Initialize();
		}
	}
}
