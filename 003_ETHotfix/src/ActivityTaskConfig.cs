/*
 * Base row for activity tasks: virtual columns for display order, group, task id and argument,
 * condition and flags. Task looks up the row in TaskPoolConfigCategory by TaskId. The bonus list
 * is split the same way as for activity rows: entry 0 is the basic reward and any later entries
 * are VIP rewards.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class ActivityTaskConfig : IConfig
    {
        /// <summary>
        /// Stays null unless the built bonus list has more than one entry.
        /// </summary>
        protected List<BonusInfo> m_VipBonusList;

        /// <summary>
        /// 示意图序号
        /// </summary>
        public virtual int No { get; protected set; }

        /// <summary>
        /// 任务大类
        /// </summary>
        public virtual int Group { get; protected set; }

        /// <summary>
        /// 任务序号
        /// </summary>
        public virtual int TaskId { get; protected set; }

        public virtual int TaskArg { get; protected set; }

        public virtual int Cond { get; protected set; }

        public virtual bool IsFree { get; protected set; }

        public virtual string Desc { get; protected set; }

        /// <summary>
        /// 是否显示特效
        /// </summary>
        public virtual bool Effect { get; protected set; }

        /// <summary>
        /// Looked up again on every read; nothing is cached.
        /// </summary>
        public TaskPoolConfig Task => TaskPoolConfigCategory.Instance.Get(TaskId);

        /// <summary>
        /// Copies every bonus after the first into the VIP list once base building has run and the
        /// row has bonuses.
        /// </summary>
        protected override void BuildBonus()
        {
            base.BuildBonus();
            if (!m_HasBonus)
            {
                return;
            }
            if (m_BonusList.Count > 1)
            {
                m_VipBonusList = m_BonusList.GetRange(1, m_BonusList.Count - 1);
            }
        }

        /// <summary>
        /// 默认奖励
        /// </summary>
        public BonusInfo GetBasicBonusInfo()
        {
            // Initialize makes sure the bonus list is built; reading index 0 needs at least one
            // entry.
            Initialize();
            return m_BonusList[0];
        }

        /// <summary>
        /// 至尊奖励
        /// </summary>
        public List<BonusInfo> GetVipBonusInfos()
        {
            Initialize();
            return m_VipBonusList;
        }
    }
}
