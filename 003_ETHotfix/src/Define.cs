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

        // Feature costs of the battle apply and battle wait (result) role commands; their
        // [RoleCommandDeduct] attributes carry them, and nothing reads the value yet.
        public const int BattleApplyCost = 100;

        public const int BattleWaitCost = 100;

        // Theme id of the 15-level void clash, whose results go to the L15 rank lists; no file
        // fixes it, so it stays 0 (every clash counts as the 30-level one) until it is set.
        public static int ValidClash15Id;
    }
}
