/*
 * Runs a battle with no timed spawns. OnEnterBattle sets the kind to Against. Loading only
 * preloads the battle, then refreshes the load state. Subclasses add their own type, settings and
 * logging.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 玩家强制性切换的战斗局
    /// </summary>
    public class PlayerBattleField : BaseBattleField
    {
        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
        }

        protected override void OnEnterBattle()
        {
            BattleKind = BattleKind.Against;
            base.OnEnterBattle();
        }

        protected override void OnLoad()
        {
            LoadLevel().Coroutine();
        }

        private async ETVoid LoadLevel()
        {
            try
            {
                // A false preload result skips RefreshLoadState. Exceptions are only logged.
                if (!await BattleInfo.PreloadBattle(IsMoveEnter))
                {
                    return;
                }

                RefreshLoadState();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }
}
