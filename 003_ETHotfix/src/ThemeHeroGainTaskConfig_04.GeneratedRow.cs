/*
 * Exposes one row of a theme task table for gaining heroes as typed integer properties: the task
 * number, id, condition, argument and three bonus id/count pairs. Each getter first calls
 * Initialize, which reads every column by name through the base QueryInt and stores it in the
 * backing fields, so a row is parsed lazily on its first read.
 */
using Newtonsoft.Json;

// 此文件为机器生成，请勿直接修改其内容

namespace ETHotfix
{
	public class ThemeHeroGainTaskConfig_04: ThemeTaskConfig
	{
		/// <summary>
		/// Setters write only the backing field and never call Initialize, which lets Initialize
		/// assign through them without recursing.
		/// </summary>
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
		/// <summary>
		/// BonusIdN pairs with BonusNumN, giving three reward slots.
		/// </summary>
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
        public ThemeHeroGainTaskConfig_04()
		{
			// Flags that rows of this type carry the bonus columns.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Once m_Initialized is true, later calls return false and keep the values already
			// read.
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

			// A first call returns whatever the base initialization returns.
			return base.Initialize();
		}
	}
}
