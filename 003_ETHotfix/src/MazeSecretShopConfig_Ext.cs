/*
 * Groups secret shop rows by chapter and slot, and answers lookups for a chapter by falling back
 * to lower chapters. OnInitialized walks every loaded row once and builds two indexes, ids per
 * chapter and rows per chapter then slot. GetAllShop and GetConfigBySlot read only those indexes,
 * so they need OnInitialized to have run. EndInit publishes the category through the static
 * Instance. Each MazeSecretShopConfig row reads its seven int columns lazily on first property
 * access.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    // <configCategory>
    [ETModel.Config(ETModel.ConfigType.YaMl)]
    public class MazeSecretShopConfigCategory : ETModel.ACategory<MazeSecretShopConfig>
    {
        /// <summary>
        /// Chapter to row ids, in the order dict.Foreach visits the rows.
        /// </summary>
        private Dictionary<int,List<int>> m_DicIds;
        /// <summary>
        /// Chapter to slot to rows; a slot's list is never empty once it is created.
        /// </summary>
        private Dictionary<int, Dictionary<int,List<MazeSecretShopConfig>>> m_SlotDic;
        public static MazeSecretShopConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_DicIds = new Dictionary<int, List<int>>();
            m_SlotDic = new Dictionary<int, Dictionary<int, List<MazeSecretShopConfig>>>();
            // Reading c.Chapter and c.Slot runs each row's Initialize, so every row is fully
            // loaded by the end of this pass.
            dict.Foreach((key, c) => {
                if (!m_DicIds.ContainsKey(c.Chapter))
                {
                    m_DicIds.Add(c.Chapter,new List<int>());
                }
                m_DicIds[c.Chapter].Add(c.Id);
                if (!m_SlotDic.ContainsKey(c.Chapter))
                {
                    m_SlotDic.Add(c.Chapter,new Dictionary<int, List<MazeSecretShopConfig>>());   
                }
                if (!m_SlotDic[c.Chapter].ContainsKey(c.Slot))
                {
                    m_SlotDic[c.Chapter].Add(c.Slot,new List<MazeSecretShopConfig>());
                }
                m_SlotDic[c.Chapter][c.Slot].Add(c);
            });
        }

        /// <summary>
        /// Walks down from the requested chapter and returns the id list of the first chapter that
        /// has rows. For example, with chapters 1 and 3 present, chapter 5 checks 5, 4 and 3 and
        /// returns chapter 3's list. The returned list is the stored one, not a copy.
        /// </summary>
        public List<int> GetAllShop(int chapter)
        {
            for (int i = chapter; i > 0; i--)
            {
                if (m_DicIds.ContainsKey(i))
                {
                    return m_DicIds[i];
                }
            }

            // Reached when chapter is 0 or less, or no chapter from it down to 1 exists; throws
            // KeyNotFoundException if chapter 1 has no rows.
            return m_DicIds[1];
        }

        /// <summary>
        /// For each chapter from the requested one down to 1, it returns the requested slot if that
        /// slot has rows. Otherwise it returns the first non-empty slot among 0 to 3 in the same
        /// chapter. For example, if chapter 2 has only slots 0 and 1, a request for (2, 3) returns
        /// chapter 2 slot 0, not chapter 1 slot 3.
        /// </summary>
        public List<MazeSecretShopConfig> GetConfigBySlot(int chapter, int slot)
        {
            for (int i = chapter; i > 0; i--)
            {
                if (m_SlotDic.ContainsKey(i))
                {
                    var dic = m_SlotDic[i];
                    if (dic.ContainsKey(slot) && dic[slot] != null && dic[slot].Count > 0)
                    {
                        return dic[slot];
                    }

                    // A chapter whose only slots lie outside 0 to 3 and do not match the request
                    // is skipped, and the search moves to the next lower chapter.
                    for (int j = 0; j < 4; j++)
                    {
                        if (dic.ContainsKey(j) && dic[j] != null && dic[j].Count > 0)
                        {
                            return dic[j];
                        }
                    }
                }
            }

            // Last fallback when no chapter qualified; throws KeyNotFoundException if chapter 1 or
            // its slot 0 is absent.
            return m_SlotDic[1][0];
        }
        
        public override Type ConfigType => typeof(MazeSecretShopConfig);

        public override string ConfigFile => "MazeSecretShopConfig";

        public override void EndInit()
        {
            base.EndInit();
            // Instance is assigned only after base.EndInit completes.
            Instance = this;
        }
    }
    // </configCategory>

    // <configItem>
    public class MazeSecretShopConfig : ETModel.IConfig
    {
        //#对应章#
        protected int m_Chapter;
        //#消耗口令道具来源##对应道具表的ID#
        protected int m_CostItem;
        //#道具消耗数量#
        protected int m_CostCount;
        //#奖励1道具ConfigID #
        protected int m_BonusId1;
        //#奖励1道具Count#
        protected int m_BonusNum1;
        //#折扣#
        protected int m_Discount;
        //#第几排#
        protected int m_Slot;

        //#对应章#
        public int Chapter { get { Initialize(); return m_Chapter; } protected set => m_Chapter = value; }
        //#消耗口令道具来源##对应道具表的ID#
        public int CostItem { get { Initialize(); return m_CostItem; } protected set => m_CostItem = value; }
        //#道具消耗数量#
        public int CostCount { get { Initialize(); return m_CostCount; } protected set => m_CostCount = value; }
        //#奖励1道具ConfigID #
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }
        //#奖励1道具Count#
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }
        //#折扣#
        public int Discount { get { Initialize(); return m_Discount; } protected set => m_Discount = value; }
        //#第几排#
        public int Slot { get { Initialize(); return m_Slot; } protected set => m_Slot = value; }


        public MazeSecretShopConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Reads each column once by name; returns false when the row has already been initialized.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;
            Chapter = QueryInt("Chapter");
            CostItem = QueryInt("CostItem");
            CostCount = QueryInt("CostCount");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            Discount = QueryInt("Discount");
            Slot = QueryInt("Slot");
            return base.Initialize();
        }
    }
    // </configItem>

    #region Generate Code

    #region Code Writer Parameters

    /*
      <parametersCode>
    $namespace: ETHotfix
    $usings: 
    $configParentClass: ETModel.IConfig
    
    $configCategoryParentClass: ETModel.ACategory<$="MazeSecretShopConfig"=$>
    $configCategoryAttributes: [ETModel.Config(ETModel.ConfigType.YaMl)]
    $configCategoryItems: 
    $configCategoryCustomConstructor: ()
    $configCategoryAfterEndInit: 
    $configCategoryBeforeInit: %
    $configCategoryOnInitialized: base.OnInitialized();\n            dict.Foreach((key, c) => {\n%            });
    
    $configClassItemAttributes: [ETModel.ProtoIgnore]
    $configClassBeforeInitialize: base.Initialize();
    $configClassItems: 
    $configClassCustomConstructor: ()
    $configClassAfterInitialize: //#全局通用的json数据解析
    
    $configClassOutFileOnly: false
    
    </parametersCode>
    */

    #endregion
    #endregion
}
