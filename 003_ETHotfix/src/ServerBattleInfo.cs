/*
 * Server-side battle info that records logs and replaces preloading with an immediate switch to
 * the fighting state.
 */
using System;
using ETModel;
#pragma warning disable 4014

namespace ETHotfix
{
	public class ServerBattleInfo: BattleInfo
	{
		public override bool RecordLog
		{
			get { return true; }
		}

		protected override void OnAwake()
		{
			base.OnAwake();
		}

		protected override void OnDisposed()
		{
			base.OnDisposed();
		}

		public override async ETTask AfterEnterBattle()
		{
			await base.AfterEnterBattle();
		}

		/// <summary>
		/// Ignores isMove. Runs PreloadAction if set, moves the field to Fighting and reports true,
		/// so callers awaiting it never take their false branch.
		/// </summary>
		public override async ETTask<bool> PreloadBattle(bool isMove = true)
		{
			PreloadAction?.Invoke();
			BattleField.SetBattleState(BattleState.Fighting);
			return true;
		}

		public override async ETVoid OnStateChange(BattleState oldState)
		{
			// The base handler is started without being awaited. On reaching Fighting, this stamps
			// the begin time, starts the frame timer, sets the time scale to 1, publishes
			// StartBattle and then AfterStartBattle, and finally calls OnStartBattle.
			base.OnStateChange(oldState).Coroutine();
			if (BattleField.State ==BattleState.Fighting)
			{
				BattleField.BeginTime = DateMgr.Game.Now;
				BattleField.FrameTimer.Start(1f);
				BattleField.RefreshTimeScale(1.0f,false);
				BattleField.MsgManager.Publish(BattleMsg.StartBattle);
				BattleField.MsgManager.Publish(BattleMsg.AfterStartBattle);
				BattleField.OnStartBattle();
			}
		}

		public override void OnOverBattle()
		{
			base.OnOverBattle();
		}
	}
}
