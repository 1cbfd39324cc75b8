/*
 * Tutorial sub-style names: a battle toggle, battle flow steps from waiting to enter through pause
 * and resume to finishing, and actions on the unit list, new-unit display, masks and the tutorial
 * scene. Each value equals its constant name.
 */
using ETModel;

namespace ETHotfix
{
    public class TutorialSubStyle
    {
        public const string BattleToggle = "BattleToggle";

        public const string WaitEnterBattle = "WaitEnterBattle";
        public const string Pause = "Pause";
        public const string Resume = "Resume";
        public const string FinishBattle = "FinishBattle";

        public const string ListUnitUp = "ListUnitUp";
        public const string ListUnitClick = "ListUnitClick";
        public const string ListUnitPress = "ListUnitPress";
        public const string ShowNewUnit = "ShowNewUnit";
        public const string Unlock = "Unlock";
        public const string ShowMask = "ShowMask";
        public const string ShowTutorialScene = "ShowTutorialScene";
        public const string HeroStartCD = "HeroStartCD";
        public const string HeroJar = "HeroJar";
    }
}
