/*
 * Loads the Giftpack/GiftPacksBonusConfig table into GiftPacksBonusConfig rows, each holding a
 * product text, a worth text and six reward slots of item type, item id and count. Unlike the
 * gift-pack row types, the category derives directly from ACategory<GiftPacksBonusConfig> and the
 * row from IConfig, so none of its properties override a base member. Reading any property first
 * calls Initialize, which fills all twenty fields by column name and returns the inherited result.
 * The category is reachable through the static Instance once EndInit has run.
 */
using Model;
using System;
using ETModel;

namespace ETHotfix
{
    //Giftpack/GiftPacksBonusConfig
    [ETModel.Config]
    public class GiftPacksBonusConfigCategory : ACategory<GiftPacksBonusConfig>
    {
        /// <summary>
        /// Written only in EndInit, after base.EndInit returns; null before that.
        /// </summary>
        public static GiftPacksBonusConfigCategory Instance;

        /// <summary>
        /// Pairs with ConfigFile to name the row class created for this table.
        /// </summary>
        public override Type ConfigType
        {
            get { return typeof(GiftPacksBonusConfig); }
        }

        public override string ConfigFile
        {
            get { return "Giftpack/GiftPacksBonusConfig"; }
        }

        /// <summary>
        /// Publishes this category as Instance only after base.EndInit has returned.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;

        }

    }

    /// <summary>
    /// 礼包奖励
    ///</summary>
    public class GiftPacksBonusConfig : IConfig
    {

        //商品
        protected string m_Product;

        //价值
        protected string m_Worth;

        //道具类型1
        protected ItemType m_BonusType1;

        //道具id1
        protected int m_BonusId1;

        //道具数量1
        protected int m_BonusNum1;

        //道具类型2
        protected ItemType m_BonusType2;

        //道具id2
        protected int m_BonusId2;

        //道具数量2
        protected int m_BonusNum2;

        //道具类型3
        protected ItemType m_BonusType3;

        //道具id3
        protected int m_BonusId3;

        //道具数量3
        protected int m_BonusNum3;

        //道具类型4
        protected ItemType m_BonusType4;

        //道具id4
        protected int m_BonusId4;

        //道具数量4
        protected int m_BonusNum4;

        //道具类型5
        protected ItemType m_BonusType5;

        //道具id5
        protected int m_BonusId5;

        //道具数量5
        protected int m_BonusNum5;

        //道具类型6
        protected ItemType m_BonusType6;

        //道具id6
        protected int m_BonusId6;

        //道具数量6
        protected int m_BonusNum6;



        /// <summary>  
        /// 商品
        /// </summary>  
        public string Product
        {

            // Product is kept as raw text from the column; no parsing is applied here.
            get { Initialize(); return m_Product; }
            protected set { m_Product = value; }
        }

        /// <summary>  
        /// 价值
        /// </summary>  
        public string Worth
        {

            // Worth is text, not a number, so any arithmetic on it needs parsing by the caller.
            get { Initialize(); return m_Worth; }
            protected set { m_Worth = value; }
        }

        /// <summary>  
        /// 道具类型1
        /// </summary>  
        public ItemType BonusType1
        {

            // Slot N is spread over three properties sharing the suffix N. For example,
            // BonusType3, BonusId3 and BonusNum3 form slot three. The item type uses ItemType, and
            // the id and count are ints.
            get { Initialize(); return m_BonusType1; }
            protected set { m_BonusType1 = value; }
        }

        /// <summary>  
        /// 道具id1
        /// </summary>  
        public int BonusId1
        {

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
        /// 道具类型2
        /// </summary>  
        public ItemType BonusType2
        {

            get { Initialize(); return m_BonusType2; }
            protected set { m_BonusType2 = value; }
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
        /// 道具数量2
        /// </summary>  
        public int BonusNum2
        {

            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }

        /// <summary>  
        /// 道具类型3
        /// </summary>  
        public ItemType BonusType3
        {

            get { Initialize(); return m_BonusType3; }
            protected set { m_BonusType3 = value; }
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
        /// 道具类型4
        /// </summary>  
        public ItemType BonusType4
        {

            get { Initialize(); return m_BonusType4; }
            protected set { m_BonusType4 = value; }
        }

        /// <summary>  
        /// 道具id4
        /// </summary>  
        public int BonusId4
        {

            get { Initialize(); return m_BonusId4; }
            protected set { m_BonusId4 = value; }
        }

        /// <summary>  
        /// 道具数量4
        /// </summary>  
        public int BonusNum4
        {

            get { Initialize(); return m_BonusNum4; }
            protected set { m_BonusNum4 = value; }
        }

        /// <summary>  
        /// 道具类型5
        /// </summary>  
        public ItemType BonusType5
        {

            get { Initialize(); return m_BonusType5; }
            protected set { m_BonusType5 = value; }
        }

        /// <summary>  
        /// 道具id5
        /// </summary>  
        public int BonusId5
        {

            get { Initialize(); return m_BonusId5; }
            protected set { m_BonusId5 = value; }
        }

        /// <summary>  
        /// 道具数量5
        /// </summary>  
        public int BonusNum5
        {

            get { Initialize(); return m_BonusNum5; }
            protected set { m_BonusNum5 = value; }
        }

        /// <summary>  
        /// 道具类型6
        /// </summary>  
        public ItemType BonusType6
        {

            get { Initialize(); return m_BonusType6; }
            protected set { m_BonusType6 = value; }
        }

        /// <summary>  
        /// 道具id6
        /// </summary>  
        public int BonusId6
        {

            get { Initialize(); return m_BonusId6; }
            protected set { m_BonusId6 = value; }
        }

        /// <summary>  
        /// 道具数量6
        /// </summary>  
        public int BonusNum6
        {

            // Like every getter here, BonusNum6 triggers the full row load on first access, so
            // reading only one slot still reads all six.
            get { Initialize(); return m_BonusNum6; }
            protected set { m_BonusNum6 = value; }
        }



        /// <summary>
        /// Sets m_HasBonus to true, unlike the gift-pack row types in the same folder, which set it
        /// false.
        /// </summary>
        public GiftPacksBonusConfig()
        {
            m_HasBonus = true;
        }



        public override bool Initialize()
        {
            // Returns false without rereading when m_Initialized is already true; this class reads
            // the flag but never writes it.
            if (m_Initialized) return false;


            // Each assignment uses a protected setter that stores directly, so filling fields here
            // does not call back into Initialize through the getters.
            Product = QueryString("Product");


            Worth = QueryString("Worth");


            // Item types are parsed by QueryEnum<ItemType>, ids and counts by QueryInt; each slot
            // reads type, then id, then count.
            BonusType1 = QueryEnum<ItemType>("BonusType1");


            BonusId1 = QueryInt("BonusId1");


            BonusNum1 = QueryInt("BonusNum1");


            BonusType2 = QueryEnum<ItemType>("BonusType2");


            BonusId2 = QueryInt("BonusId2");


            BonusNum2 = QueryInt("BonusNum2");


            BonusType3 = QueryEnum<ItemType>("BonusType3");


            BonusId3 = QueryInt("BonusId3");


            BonusNum3 = QueryInt("BonusNum3");


            BonusType4 = QueryEnum<ItemType>("BonusType4");


            BonusId4 = QueryInt("BonusId4");


            BonusNum4 = QueryInt("BonusNum4");


            BonusType5 = QueryEnum<ItemType>("BonusType5");


            BonusId5 = QueryInt("BonusId5");


            BonusNum5 = QueryInt("BonusNum5");


            // Slot six is the last one read; adding a seventh slot means a field, a property and a
            // query line for each of type, id and count.
            BonusType6 = QueryEnum<ItemType>("BonusType6");


            BonusId6 = QueryInt("BonusId6");


            BonusNum6 = QueryInt("BonusNum6");



            // A first call returns whatever the inherited Initialize returns, after all twenty
            // fields are set.
            return base.Initialize();
        }
    }
}
