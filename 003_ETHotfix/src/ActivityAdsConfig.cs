/*
 * Configures ad-based activity rows from "Activity/ActivityAdsConfig" on top of the shared
 * activity category and row types. The row overrides the activity properties Loops, No, Cond,
 * Worth, Tips, Desc and Icon, and adds two reward id/count pairs. Any getter triggers Initialize,
 * which reads all eleven columns at once and returns early when m_Initialized is already set. The
 * category stores itself in Instance after base.EndInit.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ActivityAdsConfigCategory : ActivityConfigCategory
	{
		public static ActivityAdsConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(ActivityAdsConfig);

		public override string ConfigFile => "Activity/ActivityAdsConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class ActivityAdsConfig: ActivityConfig
	{
		protected System.Int32 m_Loops;
	
		protected System.Int32 m_No;
	
		protected System.Int32 m_Cond;
	
		protected System.Int32 m_Worth;
	
		protected System.String m_Tips;
	
		protected System.String m_Desc;
	
		protected System.String m_Icon;
	
		protected System.Int32 m_BonusId1;
	
		protected System.Int32 m_BonusNum1;
	
		protected System.Int32 m_BonusId2;
	
		protected System.Int32 m_BonusNum2;
	
	
		/// <summary>
		/// An override of the activity base member, so a read through an ActivityConfig reference
		/// still parses this row first.
		/// </summary>
		public override System.Int32 Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
	
		public override System.Int32 No { get { Initialize(); return m_No; } protected set { m_No = value; } }
	
		public override System.Int32 Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
	
		public override System.Int32 Worth { get { Initialize(); return m_Worth; } protected set { m_Worth = value; } }
	
		public override System.String Tips { get { Initialize(); return m_Tips; } protected set { m_Tips = value; } }
	
		public override System.String Desc { get { Initialize(); return m_Desc; } protected set { m_Desc = value; } }
	
		public override System.String Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
	
		/// <summary>
		/// Rewards here are an id and a count with no item-type column, unlike the Abyss tables
		/// that pair each reward with an ItemType.
		/// </summary>
		public System.Int32 BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
	
		public System.Int32 BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
	
		public System.Int32 BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
	
		public System.Int32 BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
	

		public ActivityAdsConfig()
		{
			// True because two reward pairs are read.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
		
			Loops = QueryInt("Loops");
		
			No = QueryInt("No");
		
			Cond = QueryInt("Cond");
		
			Worth = QueryInt("Worth");
		
			// The three text columns use QueryString and are read after the four integer columns.
			Tips = QueryString("Tips");
		
			Desc = QueryString("Desc");
		
			Icon = QueryString("Icon");
		
			BonusId1 = QueryInt("BonusId1");
		
			BonusNum1 = QueryInt("BonusNum1");
		
			BonusId2 = QueryInt("BonusId2");
		
			BonusNum2 = QueryInt("BonusNum2");
		
			return base.Initialize();
		}

	}
}
