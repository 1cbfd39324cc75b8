/*
 * Schedules a rally race theme and derives its random outcomes. RallyRushState packs the round
 * into the state code: 100 plus the round for rounds 1 to 10, 200 plus the round for 11 to 20, and
 * 300 plus the round beyond that. CreateTimer places those three blocks on a ChainTimer.
 * GenerateSeeds reseeds a RandomX from each reached round's state time, so the seeds follow from
 * the timer alone.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class RallyRushState
	{
		public const int Null = 0;
		public const int Begin = 1;
		public const int MidnightBegin = 100;
		public const int MidnightEnd = 110;
		public const int NoonBegin = 210;
		public const int NoonEnd = 220;
		public const int NightBegin = 320;
		public const int NightEnd = 330;

		public static int GetVoteRound(int state)
		{
			if (state < MidnightBegin) return 1;
			// Returns one past the round number: 105 gives 6 and 210 gives 11. Anything below 100
			// gives 1.
			return state % MidnightBegin + 1;
		}

		public static int GetRound(int state)
		{
			// Takes the state code modulo 100: 215 gives 15. A state of 100 or below gives 0.
			if (state <= MidnightBegin) return 0;
			return state % MidnightBegin;
		}

		public static int GetRoundState(int round)
		{
			if (round <= 10) return MidnightBegin + round;
			if (round <= 20) return 200 + round;
			return 300 + round;
		}
	}

	public class RallyRushConfig
	{
		public const int RacerNum = 8;
		public const int StepRound = 10;
		public const int MaxRound = 30;
		public const int Interval = 300;
		public const int ViewTime = 180;
		
		public static ChainTimer StartClient(RallyRush theme, Action<ChainTimer> handler)
		{
			var config = theme.GetConfig();
			// config.Duration becomes the timer's loop count.
			var timer = CreateTimer(theme.StartTime, config.Duration);
			timer.SetHandler(handler).SetOffset(90).ConfigDebug(true).ConfigSkipLoop(true).ConfigSkipNode(true).Start();
			return timer;
		}

		public static ChainTimer CreateTimer(long time, int limit)
		{
			var timer = ChainTimer.Create(nameof(RallyRush));
			timer.SetTime(time).SetInterval(1).SetLoops(limit);
			
			timer.AddNode(0, RallyRushState.Begin);
			
			#region Opening

			// Each block starts at a fixed offset and is followed by StepRound (10) Null nodes,
			// each appended with Interval (300).
			timer.AddNode(600, RallyRushState.MidnightBegin);
			for (var i = 0; i < StepRound; i++)
			{
				timer.AppendNode(Interval, RallyRushState.Null);
			}

			#endregion

			#region Noon

			timer.AddNode(43200, RallyRushState.NoonBegin);
			for (var i = 0; i < StepRound; i++)
			{
				timer.AppendNode(Interval, RallyRushState.Null);
			}

			#endregion

			#region Night

			timer.AddNode(72000, RallyRushState.NightBegin);
			for (var i = 0; i < StepRound; i++)
			{
				timer.AppendNode(Interval, RallyRushState.Null);
			}

			#endregion

			return timer;
		}

		public static (int, int)[] GetResults(RandomX random)
		{
			var results = new (int, int)[RacerNum];
			for (int i = 0; i < RacerNum; i++)
			{
				results[i].Item1 = i + 1;
				results[i].Item2 = random.Select(18000, 20000);
			}

			SortHelper.SortQ(results, v => (ulong) v.Item2);

			return results;
		}

		public static int[] GetRankings(RandomX random)
		{
			var results = GetResults(random);
			var rankings = new int[RacerNum];
			for (int i = 0; i < RacerNum; i++)
			{
				// Maps racer number to sorted slot: if racer 3 sorts to index 0, rankings[2] is 0.
				rankings[results[i].Item1 - 1] = i;
			}

			return rankings;
		}

		public static int[] GetScores(RandomX random)
		{
			var scores = new int[RacerNum];
			for (int i = 0; i < RacerNum; ++i)
			{
				scores[i] = random.Select(18000, 20000);
			}

			return scores;
		}

		public static int[] GenerateSeeds(ChainTimer timer)
		{
			var seeds = new int[MaxRound];
			var round = RallyRushState.GetRound(timer.State);
			// Takes a pooled instance, which is given back when the using scope ends.
			using var random = ConcurrentPool<RandomX>.Take();
			// Only rounds already reached are filled; the later slots of the MaxRound-sized array
			// stay 0.
			for (var i = 0; i < round; i++)
			{
				var state = RallyRushState.GetRoundState(i + 1);
				random.SetSeed(timer.GetStateTime(state));
				seeds[i] = random.Select(1000000, 99999999);
			}

			return seeds;
		}

		public static int GenerateSeed(long time)
		{
			using var random = RandomX.Get(time);
			return random.Select(1000000, 99999999);
		}
	}
}
