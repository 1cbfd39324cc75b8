/*
 * Holds the binary-serialisable result of a server-side battle and the per-side role info it
 * carries. BattleResult writes its scores and win flag and then each side's BattleRoleInfo, and
 * reads them back in the same order, so Serialize and Deserialize must change together. Its static
 * builders turn the record of one battle mode into two BattleRoleInfo values and pass them to
 * GetBattleResult. The ladder and rally builders are async because they fetch player names; the
 * others copy names already stored on the battle.
 */
using System;
using ETModel;
using Model;
using MongoDB.Driver;
using Newtonsoft.Json;

namespace ETHotfix
{
	[JsonBinary(102)]
	public class BattleResult : AJsonBinary<BattleResult>
	{
		/// <summary>
		/// The action type a won diamond adventure node logs; not fixed by any file.
		/// </summary>
		public const int Win = 1;

		/// <summary>
		/// Several builders put a mode-specific value here, such as a rank, a fruit count or a
		/// delta.
		/// </summary>
		public int WinScore;
		public int LoseScore;
		public bool IsWin;
		public BattleRoleInfo Atker;
		public BattleRoleInfo Defer;

		public BattleResult() { }
		public BattleResult(int win, int lose, bool isWin, BattleRoleInfo atker, BattleRoleInfo defer)
		{
			WinScore = win;
			LoseScore = lose;
			IsWin = isWin;
			Atker = atker;
			Defer = defer;
		}

		/// <summary>
		/// Always builds fresh Atker and Defer instances before reading into them; the read order
		/// matches Serialize.
		/// </summary>
		public override void Deserialize(BufferReader reader)
		{
			WinScore = reader.ReadVarLenInt32();
			LoseScore = reader.ReadVarLenInt32();
			IsWin = reader.ReadBool();
			Atker = new BattleRoleInfo();
			Atker.Deserialize(reader);
			Defer = new BattleRoleInfo();
			Defer.Deserialize(reader);
		}

		public override void Serialize(BufferWriter writer)
		{
			writer.WriteVarLenInt32(WinScore);
			writer.WriteVarLenInt32(LoseScore);
			writer.WriteBool(IsWin);
			Atker.Serialize(writer);
			Defer.Serialize(writer);
		}

		/// <summary>
		/// The attacker's power and score come from its ladder team, and Rank and BeforeRank come
		/// from the caller's rank and bRank.
		/// </summary>
		public static async ETTask<BattleResult> GetLadderBattleResult(LadderComponent self, LadderBattle ladderBattle, int defScore,int bRank,int rank, int win, int lose, bool isWin)
		{
			LadderTeamData atkTeam = self.GetTeam(ladderBattle.Attacker);
			var atker = new BattleRoleInfo()
			{
				Name = await Api.Figure.GetNameAsync(ladderBattle.Attacker),
				Power = atkTeam.Power,
				Score = atkTeam.Score,
				ActorId = ladderBattle.Attacker,
				IsRobot = false,
				Rank = rank,
				BeforeRank=bRank
			};

			BattleRoleInfo defer = null;
			// A robot defender has no ladder team: its name comes from BattleHelper, its score
			// from defScore, and its power is 0.
			if (ladderBattle.IsRobot)
			{
				defer = new BattleRoleInfo()
				{
					Name = BattleHelper.GetRobotName(ladderBattle.Defender),
					Score = defScore,
					Power = 0,
					ActorId = ladderBattle.Defender,
					IsRobot = true
				};
			}
			else
			{
				LadderTeamData enemyTeam = self.GetTeam(ladderBattle.Defender);
				defer = new BattleRoleInfo()
				{
					Name = await Api.Figure.GetNameAsync(ladderBattle.Defender),
					Score = enemyTeam.Score,
					Power = enemyTeam.Power,
					ActorId = ladderBattle.Defender,
					IsRobot = false
				};
			}
			return  GetBattleResult(atker, defer, win, lose, isWin);

		}

		/// <summary>
		/// Rally matches carry no scores. The attacker's Rank holds the round and its Score holds
		/// no, and both ids come from UID on the challenger and defender strings.
		/// </summary>
		public static async ETTask<BattleResult> GetRallyMatchBattleResult(string challenger, string defender, int round,int no, bool isWin)
		{
			var atker = new BattleRoleInfo()
			{
				Name = await Api.Figure.GetNameAsync(challenger),
				ActorId = challenger.UID(),
				IsRobot = false,
				Rank=round,
				Score=no
			};

			var defer = new BattleRoleInfo()
			{
				Name =await Api.Figure.GetNameAsync(defender),
				ActorId = defender.UID(),
				IsRobot = false
			};
			return GetBattleResult(atker, defer, 0, 0, isWin);
		}

		/// <summary>
		/// Every builder in this class creates its result through this method.
		/// </summary>
		private static BattleResult GetBattleResult(BattleRoleInfo atker, BattleRoleInfo defer, int win,int lose, bool isWin)
		{
			return new BattleResult()
			{
				WinScore = win,
				LoseScore = lose,
				IsWin = isWin,
				Atker = atker,
				Defer = defer
			};
		}

		/// <summary>
		/// Ranks swap on a win. With atkRank 50 and defRank 20, a win leaves the attacker at Rank
		/// 20 and the defender at 50, while a loss keeps 50 and 20. BeforeRank keeps each side's
		/// value from before the battle, and defRank is also sent as WinScore.
		/// </summary>
		public static BattleResult GetCastlePeakBattleResult(CastlePeakBattle battle)
		{
			int atkRank = CastlePeakConfig.BuildScore(battle.AtkRegion, battle.AtkScore);
			int defRank = CastlePeakConfig.BuildScore(battle.DefRegion, battle.DefScore);
			BattleRoleInfo atkRoleInfo = new BattleRoleInfo()
			{
				Name = battle.AtkName,
				Power = battle.AtkPower,
				ActorId = battle.Attacker,
				IsRobot = false,
				Rank = battle.IsWin ? defRank : atkRank,
				BeforeRank=atkRank			
			}; 
			var defer = new BattleRoleInfo()
			{
				Name = battle.DefName,
				Power = battle.DefPower,
				ActorId = battle.Defender,
				IsRobot = battle.IsRobot,
				Rank = battle.IsWin ? atkRank : defRank,
				BeforeRank=defRank
			};
			return GetBattleResult(atkRoleInfo, defer, defRank, 0, battle.IsWin);
		}

		/// <summary>
		/// Values are copied as given, and IsRobot stays false on both sides.
		/// </summary>
		public static BattleResult GetZoneDanBattleResult(ZoneDanBattle battle,long myPower,long enemyPower,int myScore,int enenyScore, int win, int lose, bool isWin,int myRank,int enemyRank)
		{
			var atkRoleInfo=new BattleRoleInfo()
			{
			  Name=battle.AtkName,
			  Power=myPower,
			  Score=myScore,
			  ActorId=battle.Attacker.UID(),
			  Rank=myRank
			};

			var defer=new BattleRoleInfo()
			{
				ActorId = battle.Defender.UID(),
				Name=battle.DefName,
				Score=enenyScore,
				Power=enemyPower,
				Rank=enemyRank
			};
			return GetBattleResult(atkRoleInfo, defer, win, lose, isWin);
		}

		/// <summary>
		/// On a win, the attacker's Rank is +fruit and the defender's is -fruit; for example, fruit
		/// 30 gives 30 and -30. On a loss both are 0, and WinScore is fruit either way.
		/// </summary>
		public static BattleResult GetAreaTrainBattleResult(AreaTrainBattle battle,int fruit)
		{
			BattleRoleInfo atk = new BattleRoleInfo()
			{
				Name = battle.AtkName,
				Power = battle.AtkPower,
				ActorId = battle.Attacker.UID(),
				IsRobot = false,
				Rank=battle.IsWin?fruit:0
			};
			BattleRoleInfo def = new BattleRoleInfo()
			{
				Name = battle.DefName,
				Power = battle.DefPower,
				ActorId = battle.Defender.UID(),
				IsRobot = false,
				Rank= battle.IsWin ? -fruit : 0
			};

			return GetBattleResult(atk, def, fruit, 0, battle.IsWin);
		}

		/// <summary>
		/// Ranks come straight from the battle record, and delta goes into WinScore.
		/// </summary>
		public static  BattleResult GetGodRegionBattleResult(ZoneGodRegionBattle battle,int delta)
		{
			var atk=new BattleRoleInfo()
			{
				Name = battle.AtkName,
				Power = battle.AtkPower,
				ActorId =battle.Attacker,
				IsRobot = false,
				Rank =battle.AtkRank
			};
			var def=new BattleRoleInfo()
			{
				Name = battle.DefName,
				Power = battle.DefPower,
				ActorId = battle.Defender,
				IsRobot = battle.IsRobot,
				Rank = battle.DefRank
			};
			return GetBattleResult(atk, def, delta, 0, battle.IsWin);
		}

		/// <summary>
		/// Uses the same fruit rule as the area train result.
		/// </summary>
		public static BattleResult GetGodFallBattleResult(AreaGodFallBattle battle,int fruit)
		{
			var atk=new BattleRoleInfo()
			{
			  Name=battle.AtkName,
			  Power=battle.AtkPower,
			  ActorId=battle.Attacker.UID(),
			  IsRobot=false,
			  Rank=battle.IsWin?fruit:0
			};
			var def = new BattleRoleInfo()
			{
				Name = battle.DefName,
				Power = battle.DefPower,
				ActorId = battle.Defender.UID(),
				IsRobot = false,
				Rank=battle.IsWin?-fruit:0
			};


			return GetBattleResult(atk, def, fruit, 0, battle.IsWin);
		}
	}

	/// <summary>
	/// One side of a battle result. The field order in Serialize and Deserialize defines its binary
	/// layout, with Power and ActorId written as 64-bit variable-length values.
	/// </summary>
	[JsonBinary(103)]
	public class BattleRoleInfo: AJsonBinary<BattleRoleInfo>
	{
		public string Name;
		public int Score;
		public int Icon;
		public long Power;
		public long ActorId;
		public bool IsRobot;
		public int Rank;
		public int BeforeRank;

		public BattleRoleInfo() { }
		/// <summary>
		/// The parameter order puts power before score, unlike the field order.
		/// </summary>
		public BattleRoleInfo(string name, long power, int score, int icon, long actorId, bool isRobot, int rank,int beforeRank)
		{
			Name = name;
			Score = score;
			Icon = icon;
			Power = power;
			ActorId = actorId;
			IsRobot = isRobot;
			Rank = rank;
			BeforeRank = beforeRank;
		}

		public override void Deserialize(BufferReader reader)
		{
			Name = reader.ReadString();
			Score = reader.ReadVarLenInt32();
			Icon = reader.ReadVarLenInt32();
			Power = reader.ReadVarLenInt64();
			ActorId = reader.ReadVarLenInt64();
			IsRobot = reader.ReadBool();
			Rank = reader.ReadVarLenInt32();
			BeforeRank = reader.ReadVarLenInt32();
		}

		public override void Serialize(BufferWriter writer)
		{
			writer.WriteString(Name);
			writer.WriteVarLenInt32(Score);
			writer.WriteVarLenInt32(Icon);
			writer.WriteVarLenInt64(Power);
			writer.WriteVarLenInt64(ActorId);
			writer.WriteBool(IsRobot);
			writer.WriteVarLenInt32(Rank);
			writer.WriteVarLenInt32(BeforeRank);
		}
	}
}
