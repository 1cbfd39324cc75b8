/*
 * Reads the Giftpack/GiftPackPartQualityConfig table into GiftPackPartQualityConfig rows and keeps
 * the loaded category in the static Instance once EndInit finishes. Each row defers loading until
 * a property is first read. The getter then calls Initialize, which fills Stage, Rank, Cond,
 * Bonus, Custom and PopupLevel from same-named columns and returns the inherited Initialize
 * result.
 */
using Model;
using System;

namespace ETHotfix
{
    //Giftpack/GiftPackPartQualityConfig
    [ETModel.Config]
    public class GiftPackPartQualityConfigCategory : GiftPackConfigCategory
    {
        /// <summary>
        /// Null before EndInit runs; callers that reach it earlier get a null reference.
        /// </summary>
        public static GiftPackPartQualityConfigCategory Instance;

        /// <summary>
        /// Pairs with ConfigFile: this is the row type for records of that table.
        /// </summary>
        public override Type ConfigType
        {
            get { return typeof(GiftPackPartQualityConfig); }
        }

        public override string ConfigFile
        {
            get { return "Giftpack/GiftPackPartQualityConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;

        }

    }

    /// <summary>
    /// 部位品质全满
    ///</summary>
    public class GiftPackPartQualityConfig : GiftPackConfig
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

            // Returns the same array reference on every read, so a caller that writes into it
            // alters the row for everyone.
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


        public GiftPackPartQualityConfig()
        {
            m_HasBonus = false;
        }



        public override bool Initialize()
        {
            if (m_Initialized) return false;


            // Assignment goes through the protected setter, which stores directly without calling
            // Initialize, so this fill step does not reenter.
            Stage = QueryInt("Stage");


            Rank = QueryInt("Rank");


            Cond = QueryInt("Cond");


            Bonus = QueryInt("Bonus");


            // Custom is the one array-valued column and is parsed with QueryIntArrayS rather than
            // QueryInt.
            Custom = QueryIntArrayS("Custom");


            PopupLevel = QueryInt("PopupLevel");



            return base.Initialize();
        }
    }
}
