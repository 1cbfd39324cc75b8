namespace ETModel
{
    /// <summary>
    /// Explore group ids of the resource boxes. No file fixes them: they follow the order of
    /// ExploreItemType's Gold, Exp, HeroExp and HeroDust.
    /// </summary>
    public static class ExploreSortType
    {
        public const int Gold = 1;
        public const int Exp = 2;
        public const int UnitExp = 3;
        public const int Dust = 4;
    }
}
