/*
 * Describes one weekly task reward tier: Require, four bonus id and number pairs, BonusAttr,
 * IsLast and two condition slots are read lazily from the row. Unlike the plain configs it sets
 * m_HasBonus, and its BuildBonus override also builds a list of conditional append bonuses.
 * GetAppendBonus filters that list against a player, and CheckConditonAndValue lets the category
 * search all tiers for an exact condition and value pair.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class TaskWeeklyRewardConfig : IConfig
	{

		List<TaskAppendBonus> m_AppendBonus;
		protected int m_Require;
		protected int m_BonusNum1;
		protected int m_BonusId1;
		protected int m_BonusNum2;
		protected int m_BonusId2;
		protected int m_BonusNum3;
		protected int m_BonusId3;
		protected int m_BonusNum4;
		protected int m_BonusId4;
		protected string m_BonusAttr;
		protected bool m_IsLast;
		protected int m_Condition1;
		protected int m_CondValue1;
		protected int m_Bonus1;
		protected int m_Num1;
		protected int m_Condition2;
		protected int m_CondValue2;
		protected int m_Bonus2;
		protected int m_Num2;

		#region Bonus
		/// <summary>
		/// Runs the base bonus build first, then fills m_AppendBonus from DB, passing this class's
		/// name to TaskAppendBonus.BuildMulti.
		/// </summary>
		protected override void BuildBonus()
		{
			base.BuildBonus();
			m_AppendBonus = TaskAppendBonus.BuildMulti(DB, this.GetType().Name);
		}

		/// <summary>
		/// Returns a new list holding the Bonus of each append entry whose CkeckConditon accepts
		/// the player, in list order; an empty list means no entry passed.
		/// </summary>
		public List<BonusInfo> GetAppendBonus(Player player)
		{
			List<BonusInfo> list = new List<BonusInfo>();
			foreach (var info in m_AppendBonus)
			{
				if (info.CkeckConditon(player)) list.Add(info.Bonus);
			}
			return list;
		}

		/// <summary>
		/// Needs an exact match on both Condition and CondintonValue; a null or empty append list
		/// gives false, and the first match returns true at once.
		/// </summary>
		public bool CheckConditonAndValue(int condition, int value)
		{
			if ((m_AppendBonus?.Count ?? 0) > 0)
			{
				foreach (var info in m_AppendBonus)
				{
					if (info.Condition == condition && info.CondintonValue == value) return true;
				}
			}
			return false;
		}
        #endregion


        public TaskWeeklyRewardConfig()
		{
			// Marks this config as having bonuses; the other configs in these files set it false.
			this.m_HasBonus = true;
		}
		
		/// <summary>
		/// Reads every column into its field once; because each getter calls this first, reading
		/// any property triggers the full load.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;
			
			this.Require = this.QueryInt("Require");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum4 = this.QueryInt("BonusNum4");
			this.BonusId4 = this.QueryInt("BonusId4");
			this.BonusAttr = this.QueryString("BonusAttr");
			this.IsLast = this.QueryBoolean("IsLast");
			this.Condition1 = this.QueryInt("Condition1");
			this.CondValue1 = this.QueryInt("CondValue1");
			this.Bonus1 = this.QueryInt("Bonus1");
			this.Num1 = this.QueryInt("Num1");
			this.Condition2 = this.QueryInt("Condition2");
			this.CondValue2 = this.QueryInt("CondValue2");
			this.Bonus2 = this.QueryInt("Bonus2");
			this.Num2 = this.QueryInt("Num2");
			return base.Initialize();
		}

		/// <summary>
		/// Each getter calls Initialize before returning its field, so values are loaded on first
		/// read; the protected setters are called by Initialize.
		/// </summary>
		public int Require
		{
			get
			{
				Initialize();
				return m_Require;
			}
			protected set
			{
				m_Require = value;
			}
		}

		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set
			{
				m_BonusNum1 = value;
			}
		}

		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set
			{
				m_BonusId1 = value;
			}
		}

		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set
			{
				m_BonusNum2 = value;
			}
		}

		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set
			{
				m_BonusId2 = value;
			}
		}

		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set
			{
				m_BonusNum3 = value;
			}
		}

		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set
			{
				m_BonusId3 = value;
			}
		}

		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set
			{
				m_BonusNum4 = value;
			}
		}

		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set
			{
				m_BonusId4 = value;
			}
		}

		public string BonusAttr
		{
			get
			{
				Initialize();
				return m_BonusAttr;
			}
			protected set
			{
				m_BonusAttr = value;
			}
		}

		public bool IsLast
		{
			get
			{
				Initialize();
				return m_IsLast;
			}
			protected set
			{
				m_IsLast = value;
			}
		}

		public int Condition1
		{
			get
			{
				Initialize();
				return m_Condition1;
			}
			protected set
			{
				m_Condition1 = value;
			}
		}

		public int CondValue1
		{
			get
			{
				Initialize();
				return m_CondValue1;
			}
			protected set
			{
				m_CondValue1 = value;
			}
		}

		public int Bonus1
		{
			get
			{
				Initialize();
				return m_Bonus1;
			}
			protected set
			{
				m_Bonus1 = value;
			}
		}

		public int Num1
		{
			get
			{
				Initialize();
				return m_Num1;
			}
			protected set
			{
				m_Num1 = value;
			}
		}

		public int Condition2
		{
			get
			{
				Initialize();
				return m_Condition2;
			}
			protected set
			{
				m_Condition2 = value;
			}
		}

		public int CondValue2
		{
			get
			{
				Initialize();
				return m_CondValue2;
			}
			protected set
			{
				m_CondValue2 = value;
			}
		}

		public int Bonus2
		{
			get
			{
				Initialize();
				return m_Bonus2;
			}
			protected set
			{
				m_Bonus2 = value;
			}
		}

		public int Num2
		{
			get
			{
				Initialize();
				return m_Num2;
			}
			protected set
			{
				m_Num2 = value;
			}
		}
	}
}
