/*
 * Loads the Giftpack/GiftPackLevelConfig table into GiftPackLevelConfig rows and publishes the
 * finished category through the static Instance. Rows are filled lazily: reading any property
 * first calls Initialize, which copies six columns by name into the backing fields and then defers
 * to the inherited Initialize. Instance stays null until EndInit has run.
 */
using Model;
using System;

namespace ETHotfix
{
    //Giftpack/GiftPackLevelConfig
    [ETModel.Config]
    public class GiftPackLevelConfigCategory : GiftPackConfigCategory
    {
        /// <summary>
        /// Assigned only in EndInit; a later category object that completes EndInit replaces the
        /// earlier one.
        /// </summary>
        public static GiftPackLevelConfigCategory Instance;

        public override Type ConfigType
        {
            get { return typeof(GiftPackLevelConfig); }
        }

        public override string ConfigFile
        {
            get { return "Giftpack/GiftPackLevelConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;

        }

    }

    /// <summary>
    /// 勇士等级
    ///</summary>
    public class GiftPackLevelConfig : GiftPackConfig
    {

        //等级
        protected int m_Stage;

        //购买次数
        protected int m_Rank;

        //推出档位
        protected int m_Cond;

        //礼包档位
        protected int m_Bonus;

        //超值自定义值
        protected int[] m_Custom;

        //强弹等级
        protected int m_PopupLevel;



        /// <summary>  
        /// 等级
        /// </summary>  
        public override int Stage
        {

            get { Initialize(); return m_Stage; }
            protected set { m_Stage = value; }
        }

        /// <summary>  
        /// 购买次数
        /// </summary>  
        public override int Rank
        {

            get { Initialize(); return m_Rank; }
            protected set { m_Rank = value; }
        }

        /// <summary>  
        /// 推出档位
        /// </summary>  
        public override int Cond
        {

            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }

        /// <summary>  
        /// 礼包档位
        /// </summary>  
        public override int Bonus
        {

            get { Initialize(); return m_Bonus; }
            protected set { m_Bonus = value; }
        }

        /// <summary>  
        /// 超值自定义值
        /// </summary>  
        public override int[] Custom
        {

            // Hands out the stored array itself, not a copy, so element changes made by one caller
            // are seen by all later readers.
            get { Initialize(); return m_Custom; }
            protected set { m_Custom = value; }
        }

        /// <summary>  
        /// 强弹等级
        /// </summary>  
        public override int PopupLevel
        {

            get { Initialize(); return m_PopupLevel; }
            protected set { m_PopupLevel = value; }
        }


        public GiftPackLevelConfig()
        {
            m_HasBonus = false;
        }



        public override bool Initialize()
        {
            // Once m_Initialized is true the call returns false and the fields keep their first
            // loaded values; this class reads the flag but never sets it.
            if (m_Initialized) return false;


            // The protected setters do not call Initialize, so filling fields from here cannot
            // recurse.
            Stage = QueryInt("Stage");


            Rank = QueryInt("Rank");


            Cond = QueryInt("Cond");


            Bonus = QueryInt("Bonus");


            Custom = QueryIntArrayS("Custom");


            PopupLevel = QueryInt("PopupLevel");



            return base.Initialize();
        }
    }
}
