/*
 * Registers the theme present table for all server types and defines its row type. The category
 * names ThemePresentConfig as the row class and Theme/ThemePresentConfig as the file, and
 * publishes itself in the static Instance after EndInit. Each row loads Loops, No, Group, Weight
 * and MinDraw as integers on its first property read. Loops, No and Group override members of
 * ThemeConfig; Weight and MinDraw exist only on this row type.
 */
using System;
using System.Collections.Concurrent;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using Object = System.Object;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class ThemePresentConfigCategory : ThemeConfigCategory
	{
		public static ThemePresentConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ThemePresentConfig);
			}
		}

		public override String ConfigFile
		{
			get
			{
				return "Theme/ThemePresentConfig";
			}
		}

		/// <summary>
		/// Instance is assigned only after base.EndInit returns, so it stays null, or keeps an
		/// earlier category, until a load finishes. If base.EndInit throws, Instance is not
		/// replaced.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}


	
	public class ThemePresentConfig: ThemeConfig, IThemePresentConfig
	{
		protected int m_Loops;

		protected int m_No;

		protected int m_Group;

		protected int m_Weight;

		protected int m_MinDraw;

		public override int Loops 
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set
			{
				m_Loops = value;
			}
		}

		public override int No 
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set
			{
				m_No = value;
			}
		}

		public override int Group 
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}

		public int Weight 
		{
			get
			{
				Initialize();
				return m_Weight;
			}
			protected set
			{
				m_Weight = value;
			}
		}

		public int MinDraw 
		{
			get
			{
				Initialize();
				return m_MinDraw;
			}
			protected set
			{
				m_MinDraw = value;
			}
		}

		public ThemePresentConfig()
			: base()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Group = QueryInt("Group");
			Weight = QueryInt("Weight");
			MinDraw = QueryInt("MinDraw");
			return base.Initialize();
		}
	}
}
