/*
 * Plain data for resonance: two kind constants, and a field holder for an equipped item's quality,
 * id, level, star, awake and SLevel values, filled through Craate.
 */
namespace ETHotfix
{
    // 类别 (kind)
    public class ResonanceSlotKind
    {
        public const int Unit = 1;
        public const int HolyItem = 2;
    }

    public class ResonanceEquipInfo
    { 
        public int Quality;
        //具体id
        public int Num;
        //等级
        public int Level;
        //星级
        public int Star;
        //觉醒
        public int Awake;
        //升级(大师套装精通)
        public int SLevel;

        /// <summary>
        /// Copies the six arguments into a new instance, in the same order as the fields.
        /// </summary>
        public static ResonanceEquipInfo Craate(int quality, int num, int level, int star,int awake,int sLevel)
        {
            return new ResonanceEquipInfo 
            { 
                Quality = quality,
                Num = num,
                Level = level,
                Star = star,
                Awake = awake,
                SLevel = sLevel
            };
        }
    }
}
