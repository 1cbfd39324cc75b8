/*
 * Gives a hook battle container a fetch-or-create lookup keyed by an integer battle type, and a
 * way to finish every started battle in turn.
 */
using ETModel;

namespace ETHotfix
{
    public static class HookBattleContainerExtension
    {
        public static HookBattleEns TryGet(this HookBattleContainer self, int battleType)
        {
            return self.Get(battleType) ?? self.New(battleType.ToString(), new DData()) as HookBattleEns;
        }

        public static async ETTask FinishAllHookBattle(this HookBattleContainer self)
        {
            foreach (HookBattleEns hookBattleEns in self.Values)
            {
                // Only entries with a positive BeginTime count as started; each finish is awaited
                // before the next begins.
                if (hookBattleEns.BeginTime > 0)
                {
                    await hookBattleEns.FinishHookBattle();
                }
            }
        }
    }
}
