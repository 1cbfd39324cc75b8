/*
 * Binds one theme hero-gain task table to a record class with lazy loading. The category records
 * the type and table path, and it assigns itself to the static Instance at the end of EndInit. A
 * record reads its number, task id, condition, task argument and three bonus id/count pairs
 * through base.QueryInt. This happens inside Initialize, which every property getter calls first.
 */
using System;
using Newtonsoft.Json;

// 此文件为机器生成，请勿直接修改其内容

namespace ETHotfix
{
    /// <summary>
    /// Like the sibling categories, this one overrides only ConfigType, ConfigFile and EndInit.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
	public class ThemeHeroGainTaskConfig_13Category: ThemeTaskConfigCategory
	{
		public static ThemeHeroGainTaskConfig_13Category Instance;

		public override Type ConfigType { get { return typeof(ThemeHeroGainTaskConfig_13); } }
		public override string ConfigFile { get { return "Theme/ThemeHeroGainTaskConfig_13"; } }
		/// <summary>
		/// Instance is assigned after the base has finished, so it is null until EndInit completes.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// No, TaskId, Cond and TaskArg are virtual on ThemeTaskConfig, so base-typed reads still reach
	/// this class's lazy load.
	/// </summary>
	public class ThemeHeroGainTaskConfig_13: ThemeTaskConfig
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
		public int BonusId3
		{
			get
			{
				Initialize();
				return this.m_BonusId3;
			}
			protected set
			{
				this.m_BonusId3 = value;
			}
		}
		public int BonusNum3
		{
			get
			{
				Initialize();
				return this.m_BonusNum3;
			}
			protected set
			{
				this.m_BonusNum3 = value;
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
        protected int m_BonusId3;
        protected int m_BonusNum3;
        /// <summary>
        /// Construction only sets the inherited m_HasBonus flag; every data field starts at zero.
        /// </summary>
        public ThemeHeroGainTaskConfig_13()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// It returns false immediately when m_Initialized is already true. Otherwise it loads all
		/// ten fields through setters that skip Initialize, so nothing recurses, and then returns
		/// base.Initialize's result. Example: reading BonusNum3 first triggers the full load, then
		/// returns m_BonusNum3.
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
			BonusId3 = base.QueryInt("BonusId3");
			BonusNum3 = base.QueryInt("BonusNum3");

			return base.Initialize();
		}
	}
}
