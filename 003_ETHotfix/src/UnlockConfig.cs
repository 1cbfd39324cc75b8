/*
 * Holds an UnlockConfig entry. It has text columns for names, descriptions and two tips with their
 * string-array arguments, integer type and unlock-condition columns, and nine boolean flags. Every
 * getter calls Initialize first, so the whole entry is read from its data the first time any
 * property is touched. The two condition pairs, UnlockType/UnlockValue and
 * UnlockType2/UnlockValue2, are stored beside the IsOr flag. How they combine is left to the code
 * that reads them.
 */
using System;

namespace ETHotfix
{
	public class UnlockConfig : ETModel.IConfig
	{
		protected string m_Name;
		protected string m_PreName;
		protected string m_Desc;
		protected string m_Tip;
		/// <summary>
		/// Args goes with Tip and Args2 with Tip2 by name only. Both arrays are read with
		/// QueryStringArrayS and stored as returned.
		/// </summary>
		protected string[] m_Args;
		protected string m_Tip2;
		protected string[] m_Args2;
		/// <summary>
		/// Type, the two unlock pairs and the PreUnlock pair are plain integers, and this class
		/// attaches no meaning to their values.
		/// </summary>
		protected int m_Type;
		protected int m_UnlockType;
		protected int m_UnlockValue;
		protected int m_UnlockType2;
		protected int m_UnlockValue2;
		/// <summary>
		/// One of the nine boolean columns, all of which are read with QueryBoolean.
		/// </summary>
		protected bool m_IsOr;
		protected int m_PreUnlockType;
		protected int m_PreUnlockValue;
		protected bool m_IsBuilding;
		protected bool m_IsShow;
		protected bool m_ShowUnlock;
		protected bool m_ShowTip;
		protected bool m_IsTutorial;
		protected bool m_IsNoTip;
		protected bool m_IsFullTip;
		protected bool m_Disable;

		public string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}
		public string PreName
		{
			get
			{
				Initialize();
				return m_PreName;
			}
			protected set
			{
				m_PreName = value;
			}
		}
		public string Desc
		{
			get
			{
				Initialize();
				return m_Desc;
			}
			protected set
			{
				m_Desc = value;
			}
		}
		public string Tip
		{
			get
			{
				Initialize();
				return m_Tip;
			}
			protected set
			{
				m_Tip = value;
			}
		}
		/// <summary>
		/// Returns the stored array itself, so anything a caller writes into it is seen by every
		/// later reader of this entry.
		/// </summary>
		public string[] Args
		{
			get
			{
				Initialize();
				return m_Args;
			}
			protected set
			{
				m_Args = value;
			}
		}
		public string Tip2
		{
			get
			{
				Initialize();
				return m_Tip2;
			}
			protected set
			{
				m_Tip2 = value;
			}
		}
		public string[] Args2
		{
			get
			{
				Initialize();
				return m_Args2;
			}
			protected set
			{
				m_Args2 = value;
			}
		}
		public int Type
		{
			get
			{
				Initialize();
				return m_Type;
			}
			protected set
			{
				m_Type = value;
			}
		}
		public int UnlockType
		{
			get
			{
				Initialize();
				return m_UnlockType;
			}
			protected set
			{
				m_UnlockType = value;
			}
		}
		public int UnlockValue
		{
			get
			{
				Initialize();
				return m_UnlockValue;
			}
			protected set
			{
				m_UnlockValue = value;
			}
		}
		public int UnlockType2
		{
			get
			{
				Initialize();
				return m_UnlockType2;
			}
			protected set
			{
				m_UnlockType2 = value;
			}
		}
		public int UnlockValue2
		{
			get
			{
				Initialize();
				return m_UnlockValue2;
			}
			protected set
			{
				m_UnlockValue2 = value;
			}
		}
		public bool IsOr
		{
			get
			{
				Initialize();
				return m_IsOr;
			}
			protected set
			{
				m_IsOr = value;
			}
		}
		public int PreUnlockType
		{
			get
			{
				Initialize();
				return m_PreUnlockType;
			}
			protected set
			{
				m_PreUnlockType = value;
			}
		}
		public int PreUnlockValue
		{
			get
			{
				Initialize();
				return m_PreUnlockValue;
			}
			protected set
			{
				m_PreUnlockValue = value;
			}
		}
		public bool IsBuilding
		{
			get
			{
				Initialize();
				return m_IsBuilding;
			}
			protected set
			{
				m_IsBuilding = value;
			}
		}
		public bool IsShow
		{
			get
			{
				Initialize();
				return m_IsShow;
			}
			protected set
			{
				m_IsShow = value;
			}
		}
		public bool ShowUnlock
		{
			get
			{
				Initialize();
				return m_ShowUnlock;
			}
			protected set
			{
				m_ShowUnlock = value;
			}
		}
		public bool ShowTip
		{
			get
			{
				Initialize();
				return m_ShowTip;
			}
			protected set
			{
				m_ShowTip = value;
			}
		}
		public bool IsTutorial
		{
			get
			{
				Initialize();
				return m_IsTutorial;
			}
			protected set
			{
				m_IsTutorial = value;
			}
		}
		public bool IsNoTip
		{
			get
			{
				Initialize();
				return m_IsNoTip;
			}
			protected set
			{
				m_IsNoTip = value;
			}
		}
		public bool IsFullTip
		{
			get
			{
				Initialize();
				return m_IsFullTip;
			}
			protected set
			{
				m_IsFullTip = value;
			}
		}
		public bool Disable
		{
			get
			{
				Initialize();
				return m_Disable;
			}
			protected set
			{
				m_Disable = value;
			}
		}

		/// <summary>
		/// Sets m_HasBonus to false and reads nothing. The fields keep their defaults of null, 0 or
		/// false until the first getter runs.
		/// </summary>
		public UnlockConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Guarded by m_Initialized, so only the first call queries data and later calls return
		/// false. Each of the twenty-three columns is looked up by its literal name with the query
		/// method for its type. The method then returns the result of base.Initialize.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized)
			{
				return false;
			}

			Name = QueryString("Name");
			PreName = QueryString("PreName");
			Desc = QueryString("Desc");
			Tip = QueryString("Tip");
			Args = QueryStringArrayS("Args");
			Tip2 = QueryString("Tip2");
			Args2 = QueryStringArrayS("Args2");
			Type = QueryInt("Type");
			UnlockType = QueryInt("UnlockType");
			UnlockValue = QueryInt("UnlockValue");
			UnlockType2 = QueryInt("UnlockType2");
			UnlockValue2 = QueryInt("UnlockValue2");
			IsOr = QueryBoolean("IsOr");
			PreUnlockType = QueryInt("PreUnlockType");
			PreUnlockValue = QueryInt("PreUnlockValue");
			IsBuilding = QueryBoolean("IsBuilding");
			IsShow = QueryBoolean("IsShow");
			ShowUnlock = QueryBoolean("ShowUnlock");
			ShowTip = QueryBoolean("ShowTip");
			IsTutorial = QueryBoolean("IsTutorial");
			IsNoTip = QueryBoolean("IsNoTip");
			IsFullTip = QueryBoolean("IsFullTip");
			Disable = QueryBoolean("Disable");

			return base.Initialize();
		}
	}
}
