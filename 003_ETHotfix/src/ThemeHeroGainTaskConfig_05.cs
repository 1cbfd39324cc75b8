/*
 * Pairs a category with a record type for one theme hero-gain task table. The category publishes
 * itself as a static Instance once EndInit finishes. Each record lazily reads its number, task id,
 * condition, task argument and two bonus id/count pairs through base.QueryInt. Any property getter
 * triggers that load, so no separate setup call is needed before reading.
 */
using System;
using Newtonsoft.Json;

// 此文件为机器生成，请勿直接修改其内容

namespace ETHotfix
{
    /// <summary>
    /// ConfigType and ConfigFile tie this category to its record class and table path; the
    /// attribute argument is the same as on the other categories here.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
	public class ThemeHeroGainTaskConfig_05Category: ThemeTaskConfigCategory
	{
		public static ThemeHeroGainTaskConfig_05Category Instance;

		public override Type ConfigType { get { return typeof(ThemeHeroGainTaskConfig_05); } }
		public override string ConfigFile { get { return "Theme/ThemeHeroGainTaskConfig_05"; } }
		/// <summary>
		/// base.EndInit runs before the assignment, so Instance stays null until the base work is
		/// done; a later EndInit on another object of this class would replace it.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// Same lazy pattern as the other task records, but this class carries only two bonus pairs.
	/// </summary>
	public class ThemeHeroGainTaskConfig_05: ThemeTaskConfig
	{
		public override int No
		{
			get
			{
				Initialize();
				return this.m_No;
			}
			protected set
			{
				this.m_No = value;
			}
		}
		public override int TaskId
		{
			get
			{
				Initialize();
				return this.m_TaskId;
			}
			protected set
			{
				this.m_TaskId = value;
			}
		}
		public override int Cond
		{
			get
			{
				Initialize();
				return this.m_Cond;
			}
			protected set
			{
				this.m_Cond = value;
			}
		}
		public override int TaskArg
		{
			get
			{
				Initialize();
				return this.m_TaskArg;
			}
			protected set
			{
				this.m_TaskArg = value;
			}
		}
		public int BonusId1
		{
			get
			{
				Initialize();
				return this.m_BonusId1;
			}
			protected set
			{
				this.m_BonusId1 = value;
			}
		}
		public int BonusNum1
		{
			get
			{
				Initialize();
				return this.m_BonusNum1;
			}
			protected set
			{
				this.m_BonusNum1 = value;
			}
		}
		public int BonusId2
		{
			get
			{
				Initialize();
				return this.m_BonusId2;
			}
			protected set
			{
				this.m_BonusId2 = value;
			}
		}
		public int BonusNum2
		{
			get
			{
				Initialize();
				return this.m_BonusNum2;
			}
			protected set
			{
				this.m_BonusNum2 = value;
			}
		}
		protected int m_No;
        protected int m_TaskId;
        protected int m_Cond;
        protected int m_TaskArg;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        public ThemeHeroGainTaskConfig_05()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// The m_Initialized guard makes repeat calls return false without re-querying. Only
		/// BonusId1/BonusNum1 and BonusId2/BonusNum2 are read here, so a third bonus column in the
		/// table is not picked up.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			No = base.QueryInt("No");
			TaskId = base.QueryInt("TaskId");
			Cond = base.QueryInt("Cond");
			TaskArg = base.QueryInt("TaskArg");
			BonusId1 = base.QueryInt("BonusId1");
			BonusNum1 = base.QueryInt("BonusNum1");
			BonusId2 = base.QueryInt("BonusId2");
			BonusNum2 = base.QueryInt("BonusNum2");

			// The final result comes from the base, after all eight fields are filled.
			return base.Initialize();
		}
	}
}
