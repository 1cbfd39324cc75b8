/*
 * Turns the Giftpack/GiftPackShapeConfig table into GiftPackShapeConfig rows; the category exposes
 * itself through the static Instance after EndInit. Rows load on demand. Each getter calls
 * Initialize, which reads Stage, Rank, Cond, Bonus, Custom and PopupLevel by column name and then
 * returns what the inherited Initialize returns.
 */
using Model;
using System;

namespace ETHotfix
{
    //Giftpack/GiftPackShapeConfig
    [ETModel.Config]
    public class GiftPackShapeConfigCategory : GiftPackConfigCategory
    {
        /// <summary>
        /// Stays null until EndInit; the most recent category to finish EndInit is the one kept.
        /// </summary>
        public static GiftPackShapeConfigCategory Instance;

        public override Type ConfigType
        {
            get { return typeof(GiftPackShapeConfig); }
        }

        /// <summary>
        /// Resource path of the table; the matching row class is the one returned by ConfigType.
        /// </summary>
        public override string ConfigFile
        {
            get { return "Giftpack/GiftPackShapeConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;

        }

    }

    /// <summary>
    /// 形象
    ///</summary>
    public class GiftPackShapeConfig : GiftPackConfig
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

            // No defensive copy is made; all callers share this array.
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


        public GiftPackShapeConfig()
        {
            m_HasBonus = false;
        }



        public override bool Initialize()
        {
            // An already-initialized row returns false here, so once the flag is set, property
            // reads stop re-querying the columns.
            if (m_Initialized) return false;


            // Setters are protected and do not call Initialize, which keeps this fill step from
            // recursing through the getters.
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
