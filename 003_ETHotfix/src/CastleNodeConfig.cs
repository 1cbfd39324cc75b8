/*
 * Provides the castle node layout table from the CastleNodeConfig file. Each row gives a place
 * string, a fixed-point Fix3 offset, floor, column and order integers, and a Fix64 scale. These
 * are read lazily the first time any property is accessed, and the category exposes itself through
 * Instance after EndInit.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(CacheSceneType.Realm)]
	public class CastleNodeConfigCategory : ETModel.ACategory<CastleNodeConfig>
	{
		public static CastleNodeConfigCategory Instance;

		public override Type ConfigType => typeof(CastleNodeConfig);

		public override string ConfigFile => "CastleNodeConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class CastleNodeConfig : ETModel.IConfig
	{
		protected string m_Place;
		public string Place
		{
			get
			{
				Initialize();
				return m_Place;
			}
			protected set { m_Place = value; }
		}
		/// <summary>
		/// Offset and Scale use the Fix3 and Fix64 types from the global namespace. They are read
		/// with QueryFix3 and QueryFix64 rather than with float queries.
		/// </summary>
		protected global::Fix3 m_Offset;
		public global::Fix3 Offset
		{
			get
			{
				Initialize();
				return m_Offset;
			}
			protected set { m_Offset = value; }
		}
		protected int m_Floor;
		public int Floor
		{
			get
			{
				Initialize();
				return m_Floor;
			}
			protected set { m_Floor = value; }
		}
		protected int m_Column;
		public int Column
		{
			get
			{
				Initialize();
				return m_Column;
			}
			protected set { m_Column = value; }
		}
		protected int m_Order;
		public int Order
		{
			get
			{
				Initialize();
				return m_Order;
			}
			protected set { m_Order = value; }
		}
		protected global::Fix64 m_Scale;
		public global::Fix64 Scale
		{
			get
			{
				Initialize();
				return m_Scale;
			}
			protected set { m_Scale = value; }
		}
		
		public CastleNodeConfig()
		{
			// False, because the row has no bonus columns.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			// Repeat calls return false without re-reading.
			if (m_Initialized)
			{
				return false;
			}
			
			Place = QueryString("Place");
			Offset = QueryFix3("Offset");
			Floor = QueryInt("Floor");
			Column = QueryInt("Column");
			Order = QueryInt("Order");
			Scale = QueryFix64("Scale");
			
			return base.Initialize();
		}
	}
}
