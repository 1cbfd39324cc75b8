/*
 * Holds one engine step row: the level it requires and up to two named attributes, each with a
 * float boost, all loaded from their columns on the first property read.
 */
using ETModel;

namespace ETHotfix
{
	public class EngineStepConfig : IConfig
	{
		#region Field

		/// <summary>
		/// 等级要求
		/// </summary>
		protected int m_LevelNeed;
		/// <summary>
		/// 属性1
		/// </summary>
		protected string m_Attr1;
		/// <summary>
		/// 增幅
		/// </summary>
		protected float m_Value1;
		/// <summary>
		/// 属性2
		/// </summary>
		protected string m_Attr2;
		/// <summary>
		/// 增幅
		/// </summary>
		protected float m_Value2;
	        
		#endregion

		#region Property

		/// <summary>
		/// 等级要求
		/// </summary>
		public int LevelNeed
		{
			get
			{
				// Any getter loads all five columns; EngineStepConfigCategory sorts and filters
				// steps by this value.
				this.Initialize();
				return this.m_LevelNeed;
			}
			protected set
			{
				this.m_LevelNeed = value;
			}
		}
		/// <summary>
		/// 属性1
		/// </summary>
		public string Attr1
		{
			get
			{
				this.Initialize();
				return this.m_Attr1;
			}
			protected set
			{
				this.m_Attr1 = value;
			}
		}

		/// <summary>
		/// 增幅
		/// </summary>
		public float Value1
		{
			get
			{
				this.Initialize();
				return this.m_Value1;
			}
			protected set
			{
				this.m_Value1 = value;
			}
		}
		/// <summary>
		/// 属性2
		/// </summary>
		public string Attr2
		{
			get
			{
				this.Initialize();
				return this.m_Attr2;
			}
			protected set
			{
				this.m_Attr2 = value;
			}
		}

		/// <summary>
		/// 增幅
		/// </summary>
		public float Value2
		{
			get
			{
				this.Initialize();
				return this.m_Value2;
			}
			protected set
			{
				this.m_Value2 = value;
			}
		}
	        
		#endregion

		/// <summary>
		/// Only clears m_HasBonus; no column is read here.
		/// </summary>
		public EngineStepConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Reads the five columns once; later calls return false and keep the stored values.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			this.LevelNeed = this.QueryInt("LevelNeed");
			this.Attr1 = this.QueryString("Attr1");
			// The boosts are read with QueryFloat and stored as float, not as Fix64 like the
			// growth tables.
			this.Value1 = this.QueryFloat("Value1");
			this.Attr2 = this.QueryString("Attr2");
			this.Value2 = this.QueryFloat("Value2");

			return base.Initialize();
		}
	}
}
