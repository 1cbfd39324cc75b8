/*
 * Builds a lookup from emoji Type to the emoji's Key wrapped in square brackets, used to turn a
 * type number into its bracketed key text.
 */
namespace ETHotfix
{
    using System;
    using System.Collections.Generic;

    using ETModel;

    [Config(-1073741824)]
    public class EmojiConfigCategory : ACategory<EmojiConfig>
    {
        private Dictionary<int, string> m_TypeDict;
        public static EmojiConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_TypeDict = new Dictionary<int, string>();
            dict.Foreach((key, value) =>
            {
                // Rows with Type 0 or below stay out of the map. When two rows share a Type, the
                // indexer lets the row visited later win.
                if (value.Type > 0)
                {
                    m_TypeDict[value.Type] = $"[{value.Key}]";
                }
            });
        }

        /// <summary>
        /// A row with Key "smile" and Type 3 makes Type2Key(3) return "[smile]"; an unmapped type
        /// returns string.Empty, never null.
        /// </summary>
        public string Type2Key(int type)
        {
            if (!m_TypeDict.ContainsKey(type))
            {
                return string.Empty;
            }


            return m_TypeDict[type];
        }

        #region 实现接口
        public override Type ConfigType => typeof(EmojiConfig);

        public override string ConfigFile => "EmojiConfig";
        #endregion 实现接口

        public override void EndInit()
        {
            base.EndInit();
            EmojiConfigCategory.Instance = this;
        }
    }
}
