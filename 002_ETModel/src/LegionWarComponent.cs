/*
 * Tracks legion war battles in two lookups: one by battle id and one by the attacking player's id.
 * RemoveBattle clears both entries together, so they stay consistent with each other.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class LegionWarComponent : SingleComponent<LegionWarComponent>
    {
        public LegionWar Data;

        public ChainTimer Timer;

        public Dictionary<long, LegionWarData> Battles = new Dictionary<long, LegionWarData>();
        public Dictionary<long, LegionWarData> Player2Battles = new Dictionary<long, LegionWarData>();

        public int UnlockDay;
        public long UnlockTime;
        public long JoinZoneTime;
        public bool SkipMatchCheck;

        /// <summary>
        /// Disposes the timer and the war data it owns, then nulls them out.
        /// </summary>
        protected override void OnDisposed()
        {
            this.Timer?.Dispose();
            this.Timer = null;

            this.Data?.Dispose();
            this.Data = null;

            base.OnDisposed();
        }

        /// <summary>
        /// Returns null rather than throwing when the id is unknown.
        /// </summary>
        public LegionWarData GetBattle(long id)
        {
            return Battles.TryGetValue(id, out var data) ? data : null;
        }

        public LegionWarData GetBattleByPlayer(long actorId)
        {
            return Player2Battles.TryGetValue(actorId, out var data) ? data : null;
        }

        /// <summary>
        /// The player key is rebuilt from the stored Attacker string with RadixHelper.UID. That is
        /// the same key the player lookup expects, so both maps lose the battle together.
        /// </summary>
        public void RemoveBattle(long id)
        {
            if (Battles.TryGetValue(id, out var battle))
            {
                Battles.Remove(id);
                Player2Battles.Remove(RadixHelper.UID(battle.Attacker));
            }
        }
    }
}
