/*
 * Holds one engine level row: the attribute it raises (Attr), the amount (Value), the Cost and a
 * Crystal reward, each loaded from its column on the first property read.
 */
using ETModel;

namespace ETHotfix
{
	public class EngineLevelConfig : IConfig
	{
		#region Field

		/// <summary>
		/// 属性定义
		/// </summary>
		protected int m_Attr;
		/// <summary>
		/// 数值
		/// </summary>
		protected int m_Value;
		/// <summary>
		/// 与铜币数量
		/// </summary>
		protected int m_Cost;
		/// <summary>
		/// 水晶
		/// </summary>
		protected int m_Crystal;

		#endregion

		#region Property

		/// <summary>
		/// 属性定义
		/// </summary>
		public int Attr
		{
			get
			{
				// Reading any one of these properties loads all four columns.
				this.Initialize();
				return this.m_Attr;
			}
			protected set
			{
				this.m_Attr = value;
			}
		}
		/// <summary>
		/// 数值
		/// </summary>
		public int Value
		{
			get
			{
				this.Initialize();
				return this.m_Value;
			}
			protected set
			{
				this.m_Value = value;
			}
		}
		/// <summary>
		/// 与铜币数量
		/// </summary>
		public int Cost
		{
			get
			{
				this.Initialize();
				return this.m_Cost;
			}
			protected set
			{
				this.m_Cost = value;
			}
		}
		/// <summary>
		/// 水晶
		/// </summary>
		public int Crystal
		{
			get
			{
				this.Initialize();
				return this.m_Crystal;
			}
			protected set
			{
				this.m_Crystal = value;
			}
		}
		#endregion

		/// <summary>
		/// Only clears m_HasBonus; no column is read here.
		/// </summary>
		public EngineLevelConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Reads all four int columns once; later calls return false and leave the stored values
		/// alone.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			this.Attr = this.QueryInt("Attr");
			this.Value = this.QueryInt("Value");
			this.Cost = this.QueryInt("Cost");
			this.Crystal = this.QueryInt("Crystal");

			return base.Initialize();
		}
	}
}
