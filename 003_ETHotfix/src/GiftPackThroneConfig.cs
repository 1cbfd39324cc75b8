/*
 * Loads the Giftpack/GiftPackThroneConfig table as GiftPackThroneConfig rows and makes the
 * category reachable through the static Instance. The rows carry the same six columns as the other
 * gift-pack files and load them lazily. The first property read calls Initialize, which assigns
 * every field by column name before deferring to the inherited Initialize.
 */
using Model;
using System;

namespace ETHotfix
{
    //Giftpack/GiftPackThroneConfig
    [ETModel.Config]
    public class GiftPackThroneConfigCategory : GiftPackConfigCategory
    {
        /// <summary>
        /// Written only in EndInit.
        /// </summary>
        public static GiftPackThroneConfigCategory Instance;

        public override Type ConfigType
        {
            get { return typeof(GiftPackThroneConfig); }
        }

        public override string ConfigFile
        {
            get { return "Giftpack/GiftPackThroneConfig"; }
        }

        /// <summary>
        /// base.EndInit completes before the static reference is published.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;

        }

    }

    /// <summary>
    /// 宝座
    ///</summary>
    public class GiftPackThroneConfig : GiftPackConfig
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

            // Same array object on each call; mutating it changes the row's Custom for every
            // reader.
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


        /// <summary>
        /// This row type starts with m_HasBonus false.
        /// </summary>
        public GiftPackThroneConfig()
        {
            m_HasBonus = false;
        }



        public override bool Initialize()
        {
            // When m_Initialized is already true nothing is read again and false is returned; the
            // flag is not set anywhere in this class.
            if (m_Initialized) return false;


            Stage = QueryInt("Stage");


            Rank = QueryInt("Rank");


            Cond = QueryInt("Cond");


            Bonus = QueryInt("Bonus");


            // The only array column, read with QueryIntArrayS.
            Custom = QueryIntArrayS("Custom");


            PopupLevel = QueryInt("PopupLevel");



            return base.Initialize();
        }
    }
}
