/*
 * Runs a theme display battle with fixed chapter 110000, no automatic player team and no tactics
 * screen. OnConfig takes the theme, and OnEnterBattle, after the base entry, looks up the chapter
 * config for the current level in that theme's tables.
 */
namespace ETHotfix
{
    using ETModel;
    using DamageDict = SerializableDictionary<int, SerializableStructure<DamageRecord>>;

    /// <summary>
    /// 主题展示专用类, 最简单的怪物不移动战斗
    /// </summary>
    public class ThemeDisplayBattleField : PlayerBattleField
    {
        #region 属性

        // 战斗类型
        public override BattleType BattleType => BattleType.ThemeDisplay;

        public override TeamType TeamType => TeamType.Invasion;

        public override bool AutoPlayerTeam => false;

        private ThemeChapterConfig m_Config;

        // 隐藏战斗准备界面
        public override bool CloseTacticsSet => true; 

        ThemeDisplay m_Theme;

        public ThemeChapterConfig Config => m_Config;

        #endregion

        #region 生命周期

        /// <summary>
        /// 唤醒
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnConfig(object args)
        {
            // An args of any other type leaves m_Theme null.
            m_Theme = args as ThemeDisplay;
        }

        /// <summary>
        /// 进入战斗
        /// </summary>
        protected override void OnEnterBattle()
        {
            FillLogDb.SetInt("lv", BattleInfo.Level);

            base.OnEnterBattle();
            this.BattleTime = 180;
            // Loaded after base.OnEnterBattle, so Config still holds its earlier value during the
            // base entry. The level used comes from FillData.
            m_Config = ThemeExtension.GetConfig(m_Theme).GetCategory2<ThemeDisplayBaseChapterConfigCategory>().GetConfig(BattleInfo.Level); 
        }

        #endregion

        #region 特有的一些方法

        /// <summary>
        /// 填充数据
        /// </summary>
        /// <param name="data"></param>
        public override void FillData(DData data)
        {
            base.FillData(data);
            BattleInfo.Chapter = 110000;
            BattleInfo.Level = data.QueryInt("lv", 0);
        }

        #endregion
    }
}
