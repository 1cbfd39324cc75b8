/*
 * Pairs a daily task table with its row type. ZoneDanDailyTaskConfigCategory derives from
 * ACategory<ZoneDanDailyTaskConfig>, reads "ZoneDanDailyTaskConfig", and sets the static Instance
 * after base.EndInit. Each row reads six integer columns through QueryInt the first time any
 * getter calls Initialize.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config]
	public class ZoneDanDailyTaskConfigCategory : ACategory<ZoneDanDailyTaskConfig>
	{
		public static ZoneDanDailyTaskConfigCategory Instance;
		
		public override Type ConfigType { get { return typeof(ZoneDanDailyTaskConfig); }}

        public override string ConfigFile { get { return "ZoneDanDailyTaskConfig"; }}
		
		public override void EndInit()
        {
	        base.EndInit();
            Instance = this;
        }
	}

	/// <summary>
	/// TaskType, NeedValue and both bonus pairs are declared here, not overridden, because this
	/// class extends IConfig directly.
	/// </summary>
	public class ZoneDanDailyTaskConfig : IConfig 
	{
		protected int m_TaskType;

		protected int m_NeedValue;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

        public int TaskType { get { Initialize(); return m_TaskType; } protected set { this.m_TaskType = value; }}

        public int NeedValue { get { Initialize(); return m_NeedValue; } protected set { this.m_NeedValue = value; }}

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { this.m_BonusId1 = value; }}

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { this.m_BonusNum1 = value; }}

        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { this.m_BonusId2 = value; }}

        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { this.m_BonusNum2 = value; }}


        public ZoneDanDailyTaskConfig(){
            m_HasBonus = true;
        }

        /// <summary>
        /// Setters avoid Initialize, so this method is not re-entered. Example: for NeedValue 20,
        /// the first read runs all six queries and returns 20.
        /// </summary>
        public override bool Initialize() {
            if (m_Initialized) {
                return false;
            }
            this.TaskType = QueryInt("TaskType");
            this.NeedValue = QueryInt("NeedValue");
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            return base.Initialize();
        }
	}
}
