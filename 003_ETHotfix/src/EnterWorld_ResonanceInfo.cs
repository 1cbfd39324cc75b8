/*
 * Runs when a role enters the world and, if resonance is unlocked for its player, recomputes hero
 * resonance and then holy-item resonance.
 */
using ETModel;

namespace ETHotfix {
    [AsyncEvent]
    public class EnterWorld_ResonanceInfo : AAsyncEvent<AsyncEvent.EnterWorld> {
        protected override async ETTask Run(AsyncEvent.EnterWorld arg) {
            if (arg.Role.Player.IsUnlockResonance()) {
                arg.Role.ResonanceInfo.RefreshHeroResonance();
                arg.Role.Player.ResonanceInfo.RefreshHolyResonance();
            }

            await ETTask.CompletedTask;
        }
    }
}
