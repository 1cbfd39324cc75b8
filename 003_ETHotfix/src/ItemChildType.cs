/*
 * Item sub-kind codes from 0 to 4 as int constants, usable without enum casts.
 */
namespace ETHotfix
{
    public static class ItemChildType
    {
        public const int None = 0;
        public const int HeroSpirit = 1; // 英雄推阅印加
        public const int HeroSpiritAdv = 2; // 英雄推阅印进阶
        public const int Piece = 3;
        public const int Gem = 4;
    } 
}
