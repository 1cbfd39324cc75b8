/*
 * Describes one collectible row whose columns are read lazily: every public property getter calls
 * Initialize, which copies each named column from the backing row into the m_ fields and then
 * defers to the base class. Validate forces that load and looks up every base and fixed attribute
 * id in the collection-attribute table. CheckConfig is compiled in only under GAMEDEBUG. It logs
 * an error when an attribute is neither a player attribute nor found in the attribute or
 * extended-attribute tables, or when a fixed attribute's condition is incomplete. GetMaxStar reads
 * the star cap for the collectible's quality, and BuildFigure and ParseFigure pack and unpack an
 * id and a star in one int.
 */
using ETModel;

namespace ETHotfix
{
    public class CollectionConfig : DecomposeConfig
    {
        public const int MAX_FIGURE = 3;

        protected string m_Name;

        /// <summary>
        /// 编辑器中品质 [配置品质，颜色]
        /// </summary>
        protected int m_Quality;

        /// <summary>
        /// 收藏品类型
        /// </summary>
        protected CollectType m_Type;

        /// <summary>
        /// 收藏品基础属性
        /// </summary>
        protected int[] m_BaseAttr;

        /// <summary>
        /// 收藏品固定属性
        /// </summary>
        protected int[] m_FixedAttr;

        /// <summary>
        /// 收藏品是否禁用
        /// </summary>
        protected bool m_Disable;

        /// <summary>
        /// 是否替换
        /// </summary>
        protected int m_ReviewReplace;

        /// <summary>
        /// 转换文物
        /// </summary>
        protected int m_DItem;

        /// <summary>
        /// 转换文物数量
        /// </summary>
        protected int m_DItemNum;


        /// <summary>
        /// Each attribute id is passed to the attribute table's Get only for the lookup itself,
        /// since the result is discarded; a null or empty array skips its loop.
        /// </summary>
        public void Validate()
        {
            // Reading Type runs Initialize, so BaseAttr and FixedAttr are filled before the loops
            // use them.
            _ = Type;
            if (null != BaseAttr && 0 != BaseAttr.Length)
            {
                foreach (int id in BaseAttr)
                {
                    CollectionAttrConfigCategory.Instance.Get(id);
                }
            }
            if (null != FixedAttr && 0 != FixedAttr.Length)
            {
                foreach (int id in FixedAttr)
                {
                    CollectionAttrConfigCategory.Instance.Get(id);
                }
            }
        }


        //检测收藏品表和属性id是否匹配
        [System.Diagnostics.Conditional("GAMEDEBUG")]
        void CheckConfig()
        {
            // Because of the Conditional attribute, calls to this method are dropped at compile
            // time unless GAMEDEBUG is defined where it is called. A base attribute passes if it
            // is a player attribute or is found in either the attribute or the extended-attribute
            // table.
            if(null != BaseAttr)
            {
                foreach (int id in BaseAttr)
                {
                    var basecfg = CollectionAttrConfigCategory.Instance.Get(id);
                    if(
                            !PlayerAttrConfigCategory.Instance.IsPlayerAttr(basecfg.Attr)
                            && AttrConfigCategory.Instance.GetConfig(basecfg.Attr) == null
                            && ExtAttrConfigCategory.Instance.GetConfig(basecfg.Attr) == null
                        )
                    {
                        Log.Error(ItemHelper.Instance.GetItemName(Id) + "基础属性【" + basecfg.Attr + "】配置错误");
                    }
                }
            }


            // Fixed attributes use the same existence test, but only those found in the attribute
            // table go on to the condition checks; player attributes skip every check and ones
            // found only in the extended table skip the condition checks.
            if(null != FixedAttr)
            {
                foreach (int id in FixedAttr)
                {
                    var fixcfg = CollectionAttrConfigCategory.Instance.Get(id) as CollectionAttrConfig;
                    if(
                            !PlayerAttrConfigCategory.Instance.IsPlayerAttr(fixcfg.Attr)
                        )
                    {
                        //检测装备属性是否有相关配置
                        if (AttrConfigCategory.Instance.GetConfig(fixcfg.Attr) == null)
                        {
                            if (ExtAttrConfigCategory.Instance.GetConfig(fixcfg.Attr) == null)
                            {
                                Log.Error(ItemHelper.Instance.GetItemName(Id) + "属性【" + fixcfg.Attr + "】配置错误");
                            }
                        }
                        else if (!string.IsNullOrEmpty(fixcfg.Cond))
                        {
                            //检测条件类型是否有相关配置
                            if (CollectionConditionConfigCategory.Instance.GetCollectionCondition(fixcfg.Cond) == GlobalAttrRequire.None)
                            {
                                Log.Error(ItemHelper.Instance.GetItemName(Id) + "条件属性【" + fixcfg.Cond + "】配置错误");
                            }
                            //检测条件类型的参数是否有相关配置
                            if (fixcfg.Require <= 0)
                            {
                                // A conditional attribute also needs positive Require and Limit
                                // values, and each missing one logs its own error, so one fixed
                                // attribute can produce up to three errors here.
                                Log.Error(ItemHelper.Instance.GetItemName(Id) + "条件属性未配置【Require】");
                            }
                            if (fixcfg.Limit <= 0)
                            {
                                Log.Error(ItemHelper.Instance.GetItemName(Id) + "条件属性未配置【Limit】");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获得收藏品的最大星级
        /// </summary>
        public int GetMaxStar()
        {
            // Special collectibles report 0 whatever their quality.
            if (Type == CollectType.Special)
            {
                return 0;
            }

            // The grow table is looked up by quality, not by this collectible's id, so all
            // collectibles of one quality share a star cap; a quality with no grow row also yields
            // 0.
            var cfg = CollectionGrowConfigCategory.Instance.Get(Quality);
            if (cfg != null)
            {
                return cfg.MaxStar;
            }
            return 0;
        }

        /// <summary>
        /// ID和星级，生成图纸ID
        /// </summary>
        public static int BuildFigure(int id, int star) => id | (star << 16);

        /// <summary>
        /// ParseFigure undoes BuildFigure, which keeps the id in the low 16 bits and shifts the
        /// star above them: id 1001 with star 2 gives 1001 | 131072 = 132073, and 132073 &amp;
        /// 0xFFFF = 1001, 132073 &gt;&gt; 16 = 2. The round trip holds only while id fits in 0 to
        /// 65535, since a larger id spills into the star bits.
        /// </summary>
        public static (int id, int star) ParseFigure(int figure) => (figure & 0xFFFF, figure >> 16);

        /// <summary>
        /// Each getter calls Initialize before returning its field, so the first read of any
        /// property loads the whole row. The protected setters store without loading, which lets
        /// Initialize assign through them without recursing.
        /// </summary>
        public string Name
        {
            get
            {
                Initialize();
                return m_Name;
            }
            protected set
            {
                m_Name = value;
            }
        }

        public int Quality
        {
            get
            {
                Initialize();
                return m_Quality;
            }
            protected set
            {
                m_Quality = value;
            }
        }

        public CollectType Type
        {
            get
            {
                Initialize();
                return m_Type;
            }
            protected set
            {
                m_Type = value;
            }
        }

        public int[] BaseAttr
        {
            get
            {
                Initialize();
                return m_BaseAttr;
            }
            protected set
            {
                m_BaseAttr = value;
            }
        }

        public int[] FixedAttr
        {
            get
            {
                Initialize();
                return m_FixedAttr;
            }
            protected set
            {
                m_FixedAttr = value;
            }
        }

        public bool Disable
        {
            get
            {
                Initialize();
                return m_Disable;
            }
            protected set
            {
                m_Disable = value;
            }
        }

        public int ReviewReplace
        {
            get
            {
                Initialize();
                return m_ReviewReplace;
            }
            protected set
            {
                m_ReviewReplace = value;
            }
        }

        /// <summary>
        /// DItem and DItemNum override base members so the conversion item and its count also come
        /// from this row's lazily loaded columns.
        /// </summary>
        public override int DItem
        {
            get
            {
                Initialize();
                return m_DItem;
            }
            protected set
            {
                m_DItem = value;
            }
        }

        public override int DItemNum
        {
            get
            {
                Initialize();
                return m_DItemNum;
            }
            protected set
            {
                m_DItemNum = value;
            }
        }

        public CollectionConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false without re-reading once m_Initialized is set. Otherwise it reads every
        /// column by name, parses array columns with QueryIntArrayS and the type with QueryEnum,
        /// and returns whatever base.Initialize returns.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Name = this.QueryString("Name"); ;
            this.Quality = this.QueryInt("Quality");
            this.Type = this.QueryEnum<CollectType>("Type");
            this.BaseAttr = this.QueryIntArrayS("BaseAttr");
            this.FixedAttr = this.QueryIntArrayS("FixedAttr");
            this.Disable = this.QueryBoolean("Disable");
            ReviewReplace = this.QueryInt("ReviewReplace");
            DItem = this.QueryInt("DItem");
            DItemNum = this.QueryInt("DItemNum");
            return base.Initialize();
        }
    }
}
