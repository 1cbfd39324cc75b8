/*
 * Describes challenge-dungeon activities from "Activity/ActivityChallengeDungeonConfig". Each row
 * overrides six activity properties: Loops, No, Cond, Product, Name and Desc. The category builds
 * on ActivityConfigCategory and assigns Instance after base.EndInit. A row has no reward columns,
 * and its getters parse every column on first use through Initialize.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ActivityChallengeDungeonConfigCategory : ActivityConfigCategory
	{
		public static ActivityChallengeDungeonConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(ActivityChallengeDungeonConfig);

		public override string ConfigFile => "Activity/ActivityChallengeDungeonConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class ActivityChallengeDungeonConfig: ActivityConfig
	{
		/// <summary>
		/// 排序
		/// </summary>
		protected System.Int32 m_Loops;
	
		/// <summary>
		/// 活动编号
		/// </summary>
		protected System.Int32 m_No;
	
		/// <summary>
		/// 条件编号
		/// </summary>
		protected System.Int32 m_Cond;
	
		/// <summary>
		/// 关联商品:如天命
		/// </summary>
		protected System.String m_Product;
	
		/// <summary>
		/// 活动名称
		/// </summary>
		protected System.String m_Name;
	
		/// <summary>
		/// 活动描述
		/// </summary>
		protected System.String m_Desc;
	
	
		/// <summary>
		/// 排序
		/// </summary>
		public override System.Int32 Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
	
		/// <summary>
		/// 活动编号
		/// </summary>
		public override System.Int32 No { get { Initialize(); return m_No; } protected set { m_No = value; } }
	
		/// <summary>
		/// 条件编号
		/// </summary>
		public override System.Int32 Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
	
		/// <summary>
		/// 关联商品:如天命
		/// </summary>
		public override System.String Product { get { Initialize(); return m_Product; } protected set { m_Product = value; } }
	
		/// <summary>
		/// 活动名称
		/// </summary>
		public override System.String Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
	
		/// <summary>
		/// 活动描述
		/// </summary>
		public override System.String Desc { get { Initialize(); return m_Desc; } protected set { m_Desc = value; } }
	

		public ActivityChallengeDungeonConfig()
		{
			// False because this row reads no bonus columns, unlike the challenge-dungeon task
			// tables.
			m_HasBonus = false;
		}
		
		/// <summary>
		/// The three integer columns are read first, then the three text columns. If any query
		/// throws, the fields already assigned keep their values and base.Initialize is not
		/// reached.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
		
			Loops = QueryInt("Loops");
		
			No = QueryInt("No");
		
			Cond = QueryInt("Cond");
		
			// Product uses QueryString, so it is kept as text, while No and Cond are integers.
			Product = QueryString("Product");
		
			Name = QueryString("Name");
		
			Desc = QueryString("Desc");
		
			return base.Initialize();
		}

	}
}
