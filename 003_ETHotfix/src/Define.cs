using ETModel;
using MongoDB.Driver;

namespace ETHotfix
{
    public class Define
    {
        // 当前是否是编辑器模式
        public static bool IsEditorMode;

        public static bool CheckBattle;

        public static bool NoCheckBattle;

        public static bool CheckTeam;

        // Feature deducts of the diamond adventure battle commands, the same as the other
        // Feature deducts of CMD_DIAMONDADV.
        public const int BattleApplyCost = 100;

        public const int BattleWaitCost = 100;
    }
}
