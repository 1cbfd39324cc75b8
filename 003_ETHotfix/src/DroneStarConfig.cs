using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 无人机突破等级模板
	/// </summary>
	public class DroneStarConfig: IConfig
	{
		/// <summary>
		/// 分组
		/// </summary>
		protected int m_Group;
		/// <summary>
		/// 等级
		/// </summary>
		protected int m_Level;
		/// <summary>
		/// 突破消耗
		/// </summary>
		protected int m_Cost;
		/// <summary>
		/// 突破增加无人机评分
		/// </summary>
		protected int m_Score;
		/// <summary>
		/// 突破所需无人机激活评分要求
		/// </summary>
		protected int m_NeedScore;
		/// <summary>
		/// 解锁技能
		/// </summary>
		protected int m_Skill;
		/// <summary>
		/// 增加生命
		/// </summary>
		protected int m_Hp;
		/// <summary>
		/// 增加攻击
		/// </summary>
		protected int m_Atk;
		/// <summary>
		/// 增加防御
		/// </summary>
		protected int m_Def;
		/// <summary>
		/// 增加法强
		/// </summary>
		protected int m_Res;

		/// <summary>
		/// 分组
		/// </summary>
		public int		Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set => m_Group = value;
		}
		/// <summary>
		/// 等级
		/// </summary>
		public int		Level
		{
			get
			{
				Initialize();
				return m_Level;
			}
			protected set => m_Level = value;
		}
		/// <summary>
		/// 突破消耗
		/// </summary>
		public int		Cost
		{
			get
			{
				Initialize();
				return m_Cost;
			}
			protected set => m_Cost = value;
		}
		/// <summary>
		/// 突破增加无人机评分
		/// </summary>
		public int		Score
		{
			get
			{
				Initialize();
				return m_Score;
			}
			protected set => m_Score = value;
		}
		/// <summary>
		/// 突破所需无人机激活评分要求
		/// </summary>
		public int		NeedScore
		{
			get
			{
				Initialize();
				return m_NeedScore;
			}
			protected set => m_NeedScore = value;
		}
		/// <summary>
		/// 解锁技能
		/// </summary>
		public int		Skill
		{
			get
			{
				Initialize();
				return m_Skill;
			}
			protected set => m_Skill = value;
		}
		/// <summary>
		/// 增加生命
		/// </summary>
		public int		Hp
		{
			get
			{
				Initialize();
				return m_Hp;
			}
			protected set => m_Hp = value;
		}
		/// <summary>
		/// 增加攻击
		/// </summary>
		public int		Atk
		{
			get
			{
				Initialize();
				return m_Atk;
			}
			protected set => m_Atk = value;
		}
		/// <summary>
		/// 增加防御
		/// </summary>
		public int		Def
		{
			get
			{
				Initialize();
				return m_Def;
			}
			protected set => m_Def = value;
		}
		/// <summary>
		/// 增加法强
		/// </summary>
		public int		Res
		{
			get
			{
				Initialize();
				return m_Res;
			}
			protected set => m_Res = value;
		}

		/// <summary>
		/// Rows of this table carry no bonus data.
		/// </summary>
		public DroneStarConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Returns false when already initialised; otherwise it fills every field from its named
		/// column.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) return false;
			
			Group = QueryInt("Group");
			Level = QueryInt("Level");
			Cost = QueryInt("Cost");
			Score = QueryInt("Score");
			NeedScore = QueryInt("NeedScore");
			Skill = QueryInt("Skill");
			Hp = QueryInt("Hp");
			Atk = QueryInt("Atk");
			Def = QueryInt("Def");
			Res = QueryInt("Res");
			
			return base.Initialize();
		}
	}
}
