/*
 * Holds one buff definition and loads it lazily: every getter calls Initialize, which on its first
 * run reads each of the thirty-seven columns by name through the inherited Query helpers, stores
 * them through the protected setters and then calls base.Initialize. Once m_Initialized is set,
 * Initialize returns false at once and the getters return the stored values. The setters never
 * call Initialize, so Initialize can assign through them without re-entering itself. Two buff ids
 * are exposed as constants.
 */
using ETModel;

namespace ETHotfix
{
	public class UnitBuffConfig : IConfig
	{
		/// <summary>
		/// As const fields these values are compiled into every caller, so changing one means
		/// rebuilding the code that uses it.
		/// </summary>
		public const int FloorShield = 323;
		
		/// <summary>
		/// 兵变类型buff
		/// </summary>
		public const int Mutiny = 341;
		protected EffectType m_EffectType;
		protected BuffType m_BuffType;
		protected MethodTriggerType m_MethodTriggerType;
		protected int m_SonBuff;
		protected int m_BindBuff;
		/// <summary>
		/// Other is read with QueryDataS into a DData, and its getter returns that stored object
		/// itself.
		/// </summary>
		protected DData m_Other;
		/// <summary>
		/// The Fix64 fields are filled by QueryFix64, and the float fields by QueryFloat or
		/// QueryFloatArrayS; changing a field's type means changing its Query call in Initialize to
		/// match.
		/// </summary>
		protected Fix64 m_Prob;
		protected Fix64 m_Area;
		protected Fix64 m_DamagePercent;
		protected Fix64 m_Value;
		protected Fix64 m_LastTime;
		protected Fix64 m_TriggerInteval;
		protected int m_OnceCount;
		protected int m_MaxCount;
		protected Fix64 m_CheckTime;
		protected Fix64 m_DelayTime;
		protected int m_Share;
		protected int m_Attr;
		protected bool m_Multiple;
		protected bool m_LastSkillDisable;
		protected bool m_CustomSon;
		/// <summary>
		/// These five UB values are read with QueryInt as plain ints, unlike the Fix64 Prob, Area,
		/// DamagePercent, Value and LastTime.
		/// </summary>
		protected int m_PropUB;
		protected int m_AreaUB;
		protected int m_DamagePercentUB;
		protected int m_ValueUB;
		protected int m_LastTimeUB;
		protected bool m_CustomMagic;
		protected bool m_OnceMagic;
		protected string m_Magic;
		protected int m_MagicPlace;
		protected float m_MagicScale;
		/// <summary>
		/// The MagicOffset, MeshColor and BaseColor getters return the stored arrays themselves, so
		/// a caller writing into one changes it for every later reader of this buff.
		/// </summary>
		protected float[] m_MagicOffset;
		protected Fix64 m_Delay;
		protected float[] m_MeshColor;
		protected int[] m_BaseColor;
		protected int m_Audio;
		protected int m_Icon;


		public EffectType EffectType 
		{
			get
			{
				// Each getter calls Initialize before it reads, so the first access to any one
				// property loads every column at once.
				Initialize();
				return m_EffectType;
			}
			protected set
			{ 
				m_EffectType = value;
			}
		}

		public BuffType BuffType 
		{
			get
			{
				Initialize();
				return m_BuffType;
			}
			protected set
			{ 
				m_BuffType = value;
			}
		}

		public MethodTriggerType MethodTriggerType 
		{
			get
			{
				Initialize();
				return m_MethodTriggerType;
			}
			protected set
			{ 
				m_MethodTriggerType = value;
			}
		}

		public int SonBuff 
		{
			get
			{
				Initialize();
				return m_SonBuff;
			}
			protected set
			{ 
				m_SonBuff = value;
			}
		}

		public int BindBuff 
		{
			get
			{
				Initialize();
				return m_BindBuff;
			}
			protected set
			{ 
				m_BindBuff = value;
			}
		}

		public DData Other 
		{
			get
			{
				Initialize();
				return m_Other;
			}
			protected set
			{ 
				m_Other = value;
			}
		}

		public Fix64 Prob 
		{
			get
			{
				Initialize();
				return m_Prob;
			}
			protected set
			{ 
				m_Prob = value;
			}
		}

		public Fix64 Area 
		{
			get
			{
				Initialize();
				return m_Area;
			}
			protected set
			{ 
				m_Area = value;
			}
		}

		public Fix64 DamagePercent 
		{
			get
			{
				Initialize();
				return m_DamagePercent;
			}
			protected set
			{ 
				m_DamagePercent = value;
			}
		}

		public Fix64 Value 
		{
			get
			{
				Initialize();
				return m_Value;
			}
			protected set
			{ 
				m_Value = value;
			}
		}

		public Fix64 LastTime 
		{
			get
			{
				Initialize();
				return m_LastTime;
			}
			protected set
			{ 
				m_LastTime = value;
			}
		}

		public Fix64 TriggerInteval 
		{
			get
			{
				Initialize();
				return m_TriggerInteval;
			}
			protected set
			{ 
				m_TriggerInteval = value;
			}
		}

		public int OnceCount 
		{
			get
			{
				Initialize();
				return m_OnceCount;
			}
			protected set
			{ 
				m_OnceCount = value;
			}
		}

		public int MaxCount 
		{
			get
			{
				Initialize();
				return m_MaxCount;
			}
			protected set
			{ 
				m_MaxCount = value;
			}
		}

		public Fix64 CheckTime 
		{
			get
			{
				Initialize();
				return m_CheckTime;
			}
			protected set
			{ 
				m_CheckTime = value;
			}
		}

		public Fix64 DelayTime 
		{
			get
			{
				Initialize();
				return m_DelayTime;
			}
			protected set
			{ 
				m_DelayTime = value;
			}
		}

		public int Share 
		{
			get
			{
				Initialize();
				return m_Share;
			}
			protected set
			{ 
				m_Share = value;
			}
		}

		public int Attr 
		{
			get
			{
				Initialize();
				return m_Attr;
			}
			protected set
			{ 
				m_Attr = value;
			}
		}

		public bool Multiple 
		{
			get
			{
				Initialize();
				return m_Multiple;
			}
			protected set
			{ 
				m_Multiple = value;
			}
		}

		public bool LastSkillDisable 
		{
			get
			{
				Initialize();
				return m_LastSkillDisable;
			}
			protected set
			{ 
				m_LastSkillDisable = value;
			}
		}

		public bool CustomSon 
		{
			get
			{
				Initialize();
				return m_CustomSon;
			}
			protected set
			{ 
				m_CustomSon = value;
			}
		}

		public int PropUB 
		{
			get
			{
				Initialize();
				return m_PropUB;
			}
			protected set
			{ 
				m_PropUB = value;
			}
		}

		public int AreaUB 
		{
			get
			{
				Initialize();
				return m_AreaUB;
			}
			protected set
			{ 
				m_AreaUB = value;
			}
		}

		public int DamagePercentUB 
		{
			get
			{
				Initialize();
				return m_DamagePercentUB;
			}
			protected set
			{ 
				m_DamagePercentUB = value;
			}
		}

		public int ValueUB 
		{
			get
			{
				Initialize();
				return m_ValueUB;
			}
			protected set
			{ 
				m_ValueUB = value;
			}
		}

		public int LastTimeUB 
		{
			get
			{
				Initialize();
				return m_LastTimeUB;
			}
			protected set
			{ 
				m_LastTimeUB = value;
			}
		}

		public bool CustomMagic 
		{
			get
			{
				Initialize();
				return m_CustomMagic;
			}
			protected set
			{ 
				m_CustomMagic = value;
			}
		}

		public bool OnceMagic 
		{
			get
			{
				Initialize();
				return m_OnceMagic;
			}
			protected set
			{ 
				m_OnceMagic = value;
			}
		}

		public string Magic 
		{
			get
			{
				Initialize();
				return m_Magic;
			}
			protected set
			{ 
				m_Magic = value;
			}
		}

		public int MagicPlace 
		{
			get
			{
				Initialize();
				return m_MagicPlace;
			}
			protected set
			{ 
				m_MagicPlace = value;
			}
		}

		public float MagicScale 
		{
			get
			{
				Initialize();
				return m_MagicScale;
			}
			protected set
			{ 
				m_MagicScale = value;
			}
		}

		public float[] MagicOffset 
		{
			get
			{
				Initialize();
				return m_MagicOffset;
			}
			protected set
			{ 
				m_MagicOffset = value;
			}
		}

		public Fix64 Delay 
		{
			get
			{
				Initialize();
				return m_Delay;
			}
			protected set
			{ 
				m_Delay = value;
			}
		}

		public float[] MeshColor 
		{
			get
			{
				Initialize();
				return m_MeshColor;
			}
			protected set
			{ 
				m_MeshColor = value;
			}
		}

		public int[] BaseColor 
		{
			get
			{
				Initialize();
				return m_BaseColor;
			}
			protected set
			{ 
				m_BaseColor = value;
			}
		}

		public int Audio 
		{
			get
			{
				Initialize();
				return m_Audio;
			}
			protected set
			{ 
				m_Audio = value;
			}
		}

		public int Icon 
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set
			{ 
				m_Icon = value;
			}
		}


		public UnitBuffConfig()
		{
			// UnitAwakenHeroConfig also sets m_HasBonus to false.
			m_HasBonus = false;
		}

		public override bool Initialize()
		{ 
			// Repeat calls stop here and return false, so the queries below run only while
			// m_Initialized is unset.
			if (m_Initialized)
			{
				return false;
			}
			// Enum columns go through QueryEnum with the property's own enum type; the key
			// strings, TriggerInteval among them, must match the data columns exactly and do not
			// follow property renames.
			EffectType = QueryEnum<EffectType>("EffectType");
			BuffType = QueryEnum<BuffType>("BuffType");
			MethodTriggerType = QueryEnum<MethodTriggerType>("MethodTriggerType");
			// SonBuff and BindBuff are stored as plain int ids, and this class does not look them
			// up as other UnitBuffConfig rows.
			SonBuff = QueryInt("SonBuff");
			BindBuff = QueryInt("BindBuff");
			// Other gets the same DData type that UnitBuffConfigCategory.Create passes to Import.
			Other = QueryDataS("Other");
			Prob = QueryFix64("Prob");
			Area = QueryFix64("Area");
			DamagePercent = QueryFix64("DamagePercent");
			Value = QueryFix64("Value");
			LastTime = QueryFix64("LastTime");
			TriggerInteval = QueryFix64("TriggerInteval");
			OnceCount = QueryInt("OnceCount");
			MaxCount = QueryInt("MaxCount");
			CheckTime = QueryFix64("CheckTime");
			DelayTime = QueryFix64("DelayTime");
			Share = QueryInt("Share");
			Attr = QueryInt("Attr");
			Multiple = QueryBoolean("Multiple");
			LastSkillDisable = QueryBoolean("LastSkillDisable");
			CustomSon = QueryBoolean("CustomSon");
			PropUB = QueryInt("PropUB");
			AreaUB = QueryInt("AreaUB");
			DamagePercentUB = QueryInt("DamagePercentUB");
			ValueUB = QueryInt("ValueUB");
			LastTimeUB = QueryInt("LastTimeUB");
			CustomMagic = QueryBoolean("CustomMagic");
			OnceMagic = QueryBoolean("OnceMagic");
			Magic = QueryString("Magic");
			MagicPlace = QueryInt("MagicPlace");
			MagicScale = QueryFloat("MagicScale");
			MagicOffset = QueryFloatArrayS("MagicOffset");
			Delay = QueryFix64("Delay");
			MeshColor = QueryFloatArrayS("MeshColor");
			// BaseColor is the only int array and is read with QueryIntArrayS; MeshColor and
			// MagicOffset use QueryFloatArrayS.
			BaseColor = QueryIntArrayS("BaseColor");
			Audio = QueryInt("Audio");
			Icon = QueryInt("Icon");
			// Reached only after all thirty-seven assignments, and its return value becomes this
			// method's result.
			return base.Initialize();
		}
	}
}
