/*
 * Runs a timed, ranked competition for one zone theme. A chained timer is rebuilt from the theme's
 * start time whenever the module is scheduled or started. It exposes the stage, battle and balance
 * flags and hands off final rank settlement once its state reports over. Scores reported through
 * ChangerScore go into the module's working data, and each report re-sorts all players. Sorting
 * recomputes each player's displayed "show" score from the rank bonus, the dan bonus and carried
 * "old" points. GetRank pages stored rank records, fills in figure details and, when a requester
 * is given, sets a "mine" entry.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class ZTheme_VoidClashBattle : AZoneThemeModuleHandler<VoidClashBattleModule>
	{
		/// <summary>
		/// 主线定时器
		/// </summary>
		public ChainTimer Timer;

		/// <summary>
		/// 魔渊: 当前阶段
		/// </summary>
		public int Stage
		{
			get
			{
				// Stage, IsBattle and IsBalance all read Timer.State, so they need StartTimer to
				// have run first.
				return VoidClashBattleState.GetStage(Timer.State);
			}
		}

		/// <summary>
		/// 魔渊: 当前是否是交战
		/// </summary>
		public bool IsBattle
		{
			get
			{
				return VoidClashBattleState.IsBattle(Timer.State);
			}
		}

		/// <summary>
		/// 魔渊: 当前是否是结算
		/// </summary>
		public bool IsBalance
		{
			get
			{
				return VoidClashBattleState.IsBalance(Timer.State);
			}
		}

		/// <summary>
		/// 模块名
		/// </summary>
		protected override string ModuleName => "VoidClashBattle";

		protected override void OnInitialized()
		{
			base.OnInitialized();
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			// Base teardown runs first; the timer is then disposed and nulled so that a later
			// StartTimer finds nothing to dispose.
			this.Timer?.Dispose(); this.Timer = null;
		}

		protected override void OnScheduled(bool runInitEvent)
		{
			this.StartTimer();
		}

		protected override void OnStartModule()
		{
			this.StartTimer();
			this.StartModuleAsync().Coroutine();
		}

		public override void Reset()
		{
			base.Reset();
		}

		private void OnTimer(ChainTimer timer)
		{
			// Settlement runs only for the over state; ticks in any other state do nothing here.
			if (VoidClashBattleState.IsOver(timer.State))
			{
				this.DoMainRankBonus();
			}
		}

		protected void StartTimer()
		{
			// OnScheduled and OnStartModule both call this, so the previous timer is disposed to
			// keep a single timer driving OnTimer.
			this.Timer?.Dispose();
			this.Timer = VoidClashBattleTimerConfig.CreateTimer(this.StartTime);
			// The handler is attached before Start so the first state change already reaches
			// OnTimer.
			this.Timer.SetHandler(this.OnTimer).Start();
		}

		private async ETVoid StartModuleAsync()
		{
			if (this.Module.GetWorking(this.ID) != null)
			{
				Log.EventYellow($"主题活动({this.Name}/{this.ID})首次初始化跨服数据！！！");
			}
		}

		/// <summary>
		/// Returns null on success, or the key "Activity_NoOpen" when the theme is not working or
		/// has no working data.
		/// </summary>
		public string ChangerScore(string me, int score)
		{
			if (this.IsWorking)
			{
				VoidClashBattleData i = this.Module.GetWorking(this.ID);
				if (i != null)
				{
					DData playerDt = i.GetPlayerData(me);
					// The earlier "old" and "show" values are copied into the new record so
					// carried points survive a score update; a first-time player starts both at 0.
					int old = playerDt?.QueryInt("old") ?? 0;
					int show = playerDt?.QueryInt("show") ?? 0;

					i.AddPlayer(me);
					// The record is replaced with the new score and the current time; SortPlayer
					// then recomputes show.
					i.SetPlayerData(me, new DData("time", DateMgr.Game.Now, "v", score, "old", old, "show", show));
					this.SortPlayer(i);
					return null;
				}
			}

			return "Activity_NoOpen";
		}

		public void SortPlayer(VoidClashBattleData data)
		{
			var players = data.GetPlayers();

			if (players == null) return;

			int t = DateMgr.Game.Now;

			// The first sort packs elapsed seconds since the last update into the low 18 bits and
			// the score v from bit 18 up, so v dominates and time only separates equal scores.
			SortHelper.SortQ(players, delegate (string p)
			{
				ulong r = 0;
				DData info = data.GetPlayerData(p);

				if (info != null)
				{
					SortHelper.SetSortValueBits(ref r, 0, 18, t - info.QueryInt("time"), true);// 时间在前时间在前面
					SortHelper.SetSortValueBits(ref r, 18, 50, info.QueryInt("v"), true);// 显示值
				}
				return r;
			});

			// With one player, rank 1's bonus is applied directly and no second sort is needed.
			if (players.Count == 1)
			{
				var one = data.GetPlayerData(players[0]);
				if (one != null)
				{
					int v = one.QueryInt("v", 0);
					int show = 0;
					//先按排名获得奖励
					var a = VoidClashBattleRankConfigCategory.Instance.GetRankBonus(this.Stage, 1);
					{
						if (a != null)
							show += a.QueryInt("MRankScore");
					}
					//然后在获得段位奖励
					//循环找出打中的段位返回
					foreach (var one2 in VoidClashBattleDanConfigCategory.Instance.Values)
					{
						if (v >= one2.NeedScore)
						{
							show += one2.QueryInt("MRankScore");
							break;
						}
					}
					show += one.QueryInt("old", 0);
					data.SetPlayerData(players[0], new DData("time", one.QueryInt("time", 0), "v", one.QueryInt("v", 0), "old", one.QueryInt("old", 0), "show", show));
				}

			}
			else
			{
				//现在排名后我们要进行排名匹配奖励
				SortHelper.SortQ(players, delegate (string p)
				{
					ulong r = 0;
					DData info = data.GetPlayerData(p);

					if (info != null)
					{
						int v = info.QueryInt("v", 0);
						// The position comes from the list order during this pass; index 0 maps to
						// rank 1's bonus.
						int i = players.IndexOf(p);
						int show = 0;
						//先按排名获得奖励
						{
							RankBonusConfig a = VoidClashBattleRankConfigCategory.Instance.GetRankBonus(this.Stage, i + 1);
							if (a != null)
								show += a.QueryInt("MRankScore");
						}
						//然后在获得段位奖励
						//循环找出打中的段位返回
						foreach (var one in VoidClashBattleDanConfigCategory.Instance.Values)
						{
							if (v >= one.NeedScore)
							{
								show += one.QueryInt("MRankScore");
								break;
							}
						}
						show += info.QueryInt("old", 0);
						SortHelper.SetSortValueBits(ref r, 0, 18, t - info.QueryInt("time", 0), true);// 时间在前时间在前面
						SortHelper.SetSortValueBits(ref r, 18, 30, show, true);// 显示值
						data.SetPlayerData(p, new DData("time", info.QueryInt("time", 0), "v", info.QueryInt("v", 0), "old", info.QueryInt("old", 0), "show", show));
					}
					return r;
				});
			}
			// The sorted order is stored back as the player list.
			data.SetPlayer(players);
		}

		public async ETTask<DData> GetPlayerScore(string guid)
		{
			VoidClashBattleData data = this.Module.GetWorking(this.ID);
			if (data == null) return new DData();

			var me = data.GetPlayerData(guid);
			// A missing or empty record yields an empty DData rather than a zero show.
			if (me == null || me.Count == 0) return new DData();

			return new DData("show", me.QueryInt("show", 0));
		}
		
		public async ETTask SetPlayerOld(DData addData)
		{
			VoidClashBattleData data = this.Module.GetWorking(this.ID);
			if (data != null && addData != null && addData.Count > 0)
			{
				foreach (var hd in addData)
				{
					var me = data.GetPlayerData(hd.Key);
					if (me != null)
					{
						// Each value in addData is cast to int and added to the player's stored
						// old points; keys with no player record are skipped.
						int old = me.QueryInt("old", 0) + (int)hd.Value;
						// The new record holds only old and show, with show equal to old until
						// SortPlayer next recomputes it.
						data.SetPlayerData(hd.Key, new DData("old", old, "show", old));
					}
				}
			}
		}

		public async ETTask<DData> GetRank(DData args)
		{
			VoidClashBattleData data = this.Module.GetWorking(this.ID);
			if (data == null) return new DData();

			int from = args.QueryInt("from");
			int count = args.QueryInt("count");

			string me = args.QueryString("me", null);

			DData result = new DData(2);

			// from and count are passed straight through as the page of rank records.
			RankMember[] list = data.GetRankRecords(from, count);
			if (list != null)
			{
				result.Set("list", list);

				// Figure data is looked up by Guid and copied onto each entry: icon, title, dist,
				// pvp power and name.
				await Api.Figure.ResolveAsync(list, v => v.Guid, (v, figure) =>
				{
					v.Icon = figure.QueryInt("ic", 0);
					v.Title = figure.QueryInt("tl", 0);
					v.Dist = figure.QueryInt("dist", 0);
					v.Power = figure.QueryLong("pvp", 0);
					v.Name = figure.QueryString("n", null);
				});

				if (!string.IsNullOrEmpty(me))
				{
					bool isInList = false;
					foreach (var entry in list)
					{
						if (entry.Guid == me)
						{
							isInList = true;
							result.Set("mine", entry);
							break;
						}
					}
					// A requester who is outside the page is looked up separately and resolved on
					// its own.
					if (!isInList)
					{
						var entry = data.GetRankRecord(me);
						if (entry != null)
						{
							await Api.Figure.ResolveAsync(new List<RankMember>() { entry }, v => v.Guid, (v, figure) =>
							{
								v.Icon = figure.QueryInt("ic", 0);
								v.Title = figure.QueryInt("tl", 0);
								v.Dist = figure.QueryInt("dist", 0);
								v.Power = figure.QueryLong("pvp", 0);
								v.Name = figure.QueryString("n", null);
							});
							result.Set("mine", entry);
						}
					}
				}
			}

			// With no page or no rank record, a bare entry holding only the Guid is resolved, so a
			// named requester still gets "mine".
			if (!string.IsNullOrEmpty(me) && !result.ContainsKey("mine"))
			{
				RankMember entry = new RankMember() { Guid = me };
				await Api.Figure.ResolveAsync(new List<RankMember>() { entry }, v => v.Guid, (v, figure) =>
				{
					v.Icon = figure.QueryInt("ic", 0);
					v.Title = figure.QueryInt("tl", 0);
					v.Dist = figure.QueryInt("dist", 0);
					v.Power = figure.QueryLong("pvp", 0);
					v.Name = figure.QueryString("n", null);
				});
				result.Set("mine", entry);
			}

			return result;
		}

		/// <summary>
		/// 进行各阶段奖励发放
		/// </summary>
		private void DoMainRankBonus()
		{
			Log.Event("[魔渊鏖战] 开始执行最终结算： " + DateMgr.Game.GetTimeDesc(this.StartTime, "yyyyMMddHHmmss"));
			// Settlement covers StartTime up to the timer's current node time and is started
			// without being awaited.
			Api.Rank.BalanceRankAsync(1997, this.ID, this.StartTime, this.Timer.GetNodeTime(), 0).Coroutine();
		}
	}
}
