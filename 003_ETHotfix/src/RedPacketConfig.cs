/*
 * Holds one red-packet configuration row and reads its fields lazily from the underlying config
 * data. Every public getter calls Initialize, which queries all columns in one pass on first use.
 * Later calls stop at the m_Initialized check and return false. RandomKeys keeps its own cache,
 * built from the keys of the RandomCount data the first time it is read.
 */
using System.Linq;

namespace ETHotfix
{
	public class RedPacketConfig: IConfig
	{
		/// <summary>
		/// Built once and never rebuilt, so it reflects RandomCount as it was on the first read of
		/// RandomKeys.
		/// </summary>
		string[] m_RandomKeys;
		public string[] RandomKeys
		{
			get
			{
				if(m_RandomKeys == null)
				{
					// Reading RandomCount goes through its getter, which runs Initialize, so the
					// keys come from the loaded row even if no other property was read first.
					m_RandomKeys = RandomCount.Keys.ToArray();
				}
				return m_RandomKeys;
			}
		}

		protected string m_Name;
		protected int m_ItemId;
		protected int m_TotalCount;
		protected bool m_IsNormal;
		protected bool m_IsCharge;
		protected int m_GetCount;
		protected int[] m_RangeType;
		protected int[] m_StrId;
		protected DData m_RandomCount;
		protected int[] m_ThanksIds;

		public string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set { m_Name = value; }
		}

		public int ItemId
		{
			get
			{
				Initialize();
				return m_ItemId;
			}
			protected set { m_ItemId = value; }
		}

		public int TotalCount
		{
			get
			{
				Initialize();
				return m_TotalCount;
			}
			protected set { m_TotalCount = value; }
		}

		public bool IsNormal
		{
			get
			{
				Initialize();
				return m_IsNormal;
			}
			protected set { m_IsNormal = value; }
		}

		public bool IsCharge
		{
			get
			{
				Initialize();
				return m_IsCharge;
			}
			protected set { m_IsCharge = value; }
		}

		public int GetCount
		{
			get
			{
				Initialize();
				return m_GetCount;
			}
			protected set { m_GetCount = value; }
		}

		public int[] RangeType
		{
			get
			{
				Initialize();
				return m_RangeType;
			}
			protected set { m_RangeType = value; }
		}

		public int[] StrId
		{
			get
			{
				Initialize();
				return m_StrId;
			}
			protected set { m_StrId = value; }
		}

		public DData RandomCount
		{
			get
			{
				Initialize();
				return m_RandomCount;
			}
			protected set { m_RandomCount = value; }
		}

		public int[] ThanksIds
		{
			get
			{
				Initialize();
				return m_ThanksIds;
			}
			protected set { m_ThanksIds = value; }
		}

		public RedPacketConfig()
		{
			// Clears the base-class bonus flag for this row type; RedPacketRainConfig sets the
			// same flag to true.
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			// Once the row is loaded, every later getter call costs only this check, and the Query
			// helpers are not run again.
			if (m_Initialized)
			{
				return false;
			}
			// Each string passed to a Query helper must match a column name in the config source;
			// the IntArrayS and DataS variants fill the int arrays and the DData map.
			Name = QueryString("Name");
			ItemId = QueryInt("ItemId");
			TotalCount = QueryInt("TotalCount");
			IsNormal = QueryBoolean("IsNormal");
			IsCharge = QueryBoolean("IsCharge");
			GetCount = QueryInt("GetCount");
			RangeType = QueryIntArrayS("RangeType");
			StrId = QueryIntArrayS("StrId");
			RandomCount = QueryDataS("RandomCount");
			ThanksIds = QueryIntArrayS("ThanksIds");
			return base.Initialize();
		}
	}
}
