/*
 * Maps the Giftpack/GiftPackPartConfig table onto GiftPackPartConfig rows, with the same six
 * columns as the other gift-pack row types, and exposes the loaded category as the static
 * Instance. Every property getter calls Initialize before returning, so the first read of any
 * column loads them all by name. Later reads return the cached fields once m_Initialized is set.
 * Instance is null until EndInit completes.
 */
using Model;
using System;

namespace ETHotfix
{
    //Giftpack/GiftPackPartConfig
    [ETModel.Config]
    public class GiftPackPartConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackPartConfigCategory Instance;

        public override Type ConfigType
        {
            get { return typeof(GiftPackPartConfig); }
        }

        public override string ConfigFile
        {
            get { return "Giftpack/GiftPackPartConfig"; }
        }

        /// <summary>
        /// Calls base.EndInit before publishing Instance, so code that reads Instance sees a
        /// category whose inherited end-of-load step has already run.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;

        }

    }

    /// <summary>
    /// 部位
    ///</summary>
    public class GiftPackPartConfig : GiftPackConfig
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
        /// Sets the inherited m_HasBonus to false for this row type; GiftPacksBonusConfig and the
        /// GloryJourney reward, shop and task rows set it true.
        /// </summary>
        public GiftPackPartConfig()
        {
            m_HasBonus = false;
        }



        public override bool Initialize()
        {
            // Returns false without touching any field when already initialized; only a first call
            // reaches the column reads and the base result.
            if (m_Initialized) return false;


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
