namespace ETModel
{
    public enum EquipType
    {
        None = 0,
        Weapon = 2, //武器
        Clothes = 4, //衣服
        Helmet = 8, //头盔
        Shoes = 16, //鞋子
        /// <summary>
        /// 4 | 8 | 16 = 28 (clothes, helmet and shoes together).
        /// </summary>
        Ornaments = 4 | 8 | 16, //饰品
        /// <summary>
        /// 2 | 4 | 8 | 16 = 30; Weapon is the only bit this adds to Ornaments.
        /// </summary>
        All = 2 | 4 | 8 | 16, //盛装 
    }
}
