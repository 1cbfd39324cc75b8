/*
 * Loads the GloryJourney/GloryJourneyRewardConfig table into GloryJourneyRewardConfig rows holding
 * three reward slots, each an item type, a count and an id. The category is published as the
 * static Instance once EndInit runs. Each getter calls Initialize before returning its field. The
 * first such call reads all nine columns by name through protected setters and then returns the
 * inherited Initialize result.
 */
using Model;
using System;
using ETModel;

namespace ETHotfix
{
    //GloryJourney/GloryJourneyRewardConfig
    [ETModel.Config]
    public class GloryJourneyRewardConfigCategory : ACategory<GloryJourneyRewardConfig>
    {
        /// <summary>
        /// Null until EndInit assigns it.
        /// </summary>
        public static GloryJourneyRewardConfigCategory Instance;

        public override Type ConfigType
        {
            get { return typeof(GloryJourneyRewardConfig); }
        }

        public override string ConfigFile
        {
            get { return "GloryJourney/GloryJourneyRewardConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;

        }

    }

    /// <summary>
    /// 排名奖励
    ///</summary>
    public class GloryJourneyRewardConfig : IConfig
    {

        //道具类型
        protected ItemType m_BonusType1;

        //数量
        protected int m_BonusNum1;

        //id
        protected int m_BonusId1;

        //道具类型
        protected ItemType m_BonusType2;

        //数量
        protected int m_BonusNum2;

        //id
        protected int m_BonusId2;

        //道具类型
        protected ItemType m_BonusType3;

        //数量
        protected int m_BonusNum3;

        //id
        protected int m_BonusId3;



        /// <summary>  
        /// 道具类型
        /// </summary>  
        public ItemType BonusType1
        {

            // Reading any one slot loads all three, since Initialize fills every field.
            get { Initialize(); return m_BonusType1; }
            protected set { m_BonusType1 = value; }
        }

        /// <summary>  
        /// 数量
        /// </summary>  
        public int BonusNum1
        {

            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }

        /// <summary>  
        /// id
        /// </summary>  
        public int BonusId1
        {

            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }

        /// <summary>  
        /// 道具类型
        /// </summary>  
        public ItemType BonusType2
        {

            get { Initialize(); return m_BonusType2; }
            protected set { m_BonusType2 = value; }
        }

        /// <summary>  
        /// 数量
        /// </summary>  
        public int BonusNum2
        {

            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }

        /// <summary>  
        /// id
        /// </summary>  
        public int BonusId2
        {

            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }

        /// <summary>  
        /// 道具类型
        /// </summary>  
        public ItemType BonusType3
        {

            get { Initialize(); return m_BonusType3; }
            protected set { m_BonusType3 = value; }
        }

        /// <summary>  
        /// 数量
        /// </summary>  
        public int BonusNum3
        {

            get { Initialize(); return m_BonusNum3; }
            protected set { m_BonusNum3 = value; }
        }

        /// <summary>  
        /// id
        /// </summary>  
        public int BonusId3
        {

            get { Initialize(); return m_BonusId3; }
            protected set { m_BonusId3 = value; }
        }



        /// <summary>
        /// This row type sets m_HasBonus to true.
        /// </summary>
        public GloryJourneyRewardConfig()
        {
            m_HasBonus = true;
        }



        public override bool Initialize()
        {
            // Guard for rows already loaded: returns false and leaves all nine fields as they are.
            if (m_Initialized) return false;


            // Per slot the columns are read in the order type, count, id, unlike
            // GiftPacksBonusConfig's type, id, count. Each is looked up by its own column name and
            // assigned to a named property, so the order of these lines does not change which
            // value lands in which field.
            BonusType1 = QueryEnum<ItemType>("BonusType1");


            BonusNum1 = QueryInt("BonusNum1");


            BonusId1 = QueryInt("BonusId1");


            BonusType2 = QueryEnum<ItemType>("BonusType2");


            BonusNum2 = QueryInt("BonusNum2");


            BonusId2 = QueryInt("BonusId2");


            BonusType3 = QueryEnum<ItemType>("BonusType3");


            BonusNum3 = QueryInt("BonusNum3");


            // Slot three is the last; a fourth slot needs a field, property and query line for
            // each of type, count and id.
            BonusId3 = QueryInt("BonusId3");



            // Returns the inherited Initialize result after all nine fields are set.
            return base.Initialize();
        }
    }
}
