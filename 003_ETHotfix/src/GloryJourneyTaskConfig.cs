/*
 * Describes one task row of type GloryJourneyTaskConfig, extending PlayTaskConfig. Group, TaskId,
 * Level, TypeSort, MainType, Cond and Disable override base members, while three reward slots of
 * item id and count are declared only here. Every getter calls Initialize before returning. The
 * first call reads all thirteen columns by name through protected setters and then returns the
 * inherited Initialize result.
 */
using Model;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 荣耀启程任务
    ///</summary>
    public class GloryJourneyTaskConfig : PlayTaskConfig
    {

        //任务分组
        protected int m_Group;

        //任务id
        protected int m_TaskId;

        //任务等级
        protected int m_Level;

        //类型排序
        protected int m_TypeSort;

        //任务大类
        protected int m_MainType;

        //任务条件
        protected long m_Cond;

        //道具id1
        protected int m_BonusId1;

        //道具数量1
        protected int m_BonusNum1;

        //道具id2
        protected int m_BonusId2;

        //道具数量
        protected int m_BonusNum2;

        //道具id3
        protected int m_BonusId3;

        //道具数量3
        protected int m_BonusNum3;

        //已禁用
        protected bool m_Disable;



        /// <summary>  
        /// 任务分组
        /// </summary>  
        public override int Group
        {

            get { Initialize(); return m_Group; }
            protected set { m_Group = value; }
        }

        /// <summary>  
        /// 任务id
        /// </summary>  
        public override int TaskId
        {

            get { Initialize(); return m_TaskId; }
            protected set { m_TaskId = value; }
        }

        /// <summary>  
        /// 任务等级
        /// </summary>  
        public override int Level
        {

            get { Initialize(); return m_Level; }
            protected set { m_Level = value; }
        }

        /// <summary>  
        /// 类型排序
        /// </summary>  
        public override int TypeSort
        {

            get { Initialize(); return m_TypeSort; }
            protected set { m_TypeSort = value; }
        }

        /// <summary>  
        /// 任务大类
        /// </summary>  
        public override int MainType
        {

            get { Initialize(); return m_MainType; }
            protected set { m_MainType = value; }
        }

        /// <summary>  
        /// 任务条件
        /// </summary>  
        public override long Cond
        {

            // Cond is a long and is read with QueryLong, so condition values beyond the int range
            // fit.
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }

        /// <summary>  
        /// 道具id1
        /// </summary>  
        public int BonusId1
        {

            // Reward slots here carry only an id and a count; unlike the reward and shop rows, no
            // item-type column is read.
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }

        /// <summary>  
        /// 道具数量1
        /// </summary>  
        public int BonusNum1
        {

            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }

        /// <summary>  
        /// 道具id2
        /// </summary>  
        public int BonusId2
        {

            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }

        /// <summary>  
        /// 道具数量
        /// </summary>  
        public int BonusNum2
        {

            // Holds the count for slot two, read from the BonusNum2 column.
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }

        /// <summary>  
        /// 道具id3
        /// </summary>  
        public int BonusId3
        {

            get { Initialize(); return m_BonusId3; }
            protected set { m_BonusId3 = value; }
        }

        /// <summary>  
        /// 道具数量3
        /// </summary>  
        public int BonusNum3
        {

            get { Initialize(); return m_BonusNum3; }
            protected set { m_BonusNum3 = value; }
        }

        /// <summary>  
        /// 已禁用
        /// </summary>  
        public override bool Disable
        {

            // Read from the Disable column with QueryBoolean; this class only stores it and takes
            // no action on it.
            get { Initialize(); return m_Disable; }
            protected set { m_Disable = value; }
        }

        /// <summary>
        /// Calls the base constructor explicitly, then sets m_HasBonus to true.
        /// </summary>
        public GloryJourneyTaskConfig() : base()
        {
            m_HasBonus = true;
        }


        public override bool Initialize()
        {
            // A row already marked initialized returns false and keeps its loaded values; the flag
            // is not assigned in this class.
            if (m_Initialized) return false;


            // Protected setters store without calling Initialize, so filling here does not recurse
            // through the getters.
            Group = QueryInt("Group");


            TaskId = QueryInt("TaskId");


            Level = QueryInt("Level");


            TypeSort = QueryInt("TypeSort");


            MainType = QueryInt("MainType");


            // The only QueryLong call; every other numeric column uses QueryInt.
            Cond = QueryLong("Cond");


            BonusId1 = QueryInt("BonusId1");


            BonusNum1 = QueryInt("BonusNum1");


            BonusId2 = QueryInt("BonusId2");


            BonusNum2 = QueryInt("BonusNum2");


            BonusId3 = QueryInt("BonusId3");


            BonusNum3 = QueryInt("BonusNum3");


            Disable = QueryBoolean("Disable");



            // After all thirteen fields are set, the return value comes from the inherited
            // Initialize.
            return base.Initialize();
        }
    }
}
