/*
 * Holds one recommended team row: a team name, a hero id list, a core hero list, an introduction
 * text, and a hero bonus with its count. Like the other rows it loads lazily. Each getter calls
 * Initialize, whose first effective run reads the strings with QueryString, the two lists with
 * QueryIntArrayS and the bonus fields with QueryInt.
 */
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	public class RecommendTeamConfig : IConfig
	{
		// 队伍名称
		protected string m_TeamName;

		// 推荐队伍
		protected int[] m_HeroList;

		// 重要英雄
		protected int[] m_CoreList;

		// 阵容介绍
		protected string m_TeamIntroduce;

		// 英雄奖励
		protected int m_HeroBonus;
		
		// 英雄奖励个数
		protected int m_HeroBonusNum;

		public string TeamName
		{
			get
			{ 
				Initialize();
				return m_TeamName;
			}
			protected set
			{
				m_TeamName = value;
			}
		}

		public int[] HeroList
		{
			get
			{ 
				Initialize();
				return m_HeroList;
			}
			protected set
			{
				m_HeroList = value;
			}
		}

		public int[] CoreList
		{
			get
			{ 
				Initialize();
				return m_CoreList;
			}
			protected set
			{
				m_CoreList = value;
			}
		}

		public string TeamIntroduce
		{
			get
			{ 
				Initialize();
				return m_TeamIntroduce;
			}
			protected set
			{
				m_TeamIntroduce = value;
			}
		}

		public int HeroBonus
		{
			get
			{ 
				Initialize();
				return m_HeroBonus;
			}
			protected set
			{
				m_HeroBonus = value;
			}
		}

		public int HeroBonusNum
		{
			get
			{ 
				Initialize();
				return m_HeroBonusNum;
			}
			protected set
			{
				m_HeroBonusNum = value;
			}
		}
		
		public RecommendTeamConfig()
		{
			// m_HasBonus is false here even though the HeroBonus and HeroBonusNum columns are
			// read. This class exposes them only through its own properties.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;
			
			// 队伍名称
			TeamName = QueryString("TeamName");
			
			// 推荐队伍
			HeroList = QueryIntArrayS("HeroList");
			
			// 重要英雄
			CoreList = QueryIntArrayS("CoreList");
			
			// 阵容介绍
			TeamIntroduce = QueryString("TeamIntroduce");
			
			// 英雄奖励
			HeroBonus = QueryInt("HeroBonus");
			
			// 英雄奖励个数
			HeroBonusNum = QueryInt("HeroBonusNum");
			
			// Reached only on the loading run, after all six columns have been read.
			return base.Initialize();
		}
	}
}
