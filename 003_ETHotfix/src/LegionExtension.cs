/*
 * Extension methods that run a legion's membership, posts, permissions, experience and activity,
 * mutual-aid and red-packet entries, war points, boss damage, logs and reward mails, and that
 * route messages between the local dist and other dists. Changes are made directly on the Legion's
 * containers (Members, Aids, Points, RedPackets, Profile, LegionWar, Boss). SyncToRemote then
 * exports the changed parts to other dists, to the master and to local members. Shared singletons
 * (LegionComponent, PlayerComponent, WildRoarComponent) and the config categories supply log
 * handlers, send paths and tuning values. Update must be called periodically: it runs the daily
 * reset first and then the weekly one, and the daily reset settles aid rewards, shifts activity
 * history and expires red packets.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public static partial class LegionExtension
	{
		#region 军团杯

		/// <summary>
		/// Mails a season reward to each member based on the legion's final rank and the member's
		/// post. Each member's win count is read from winTimesData under the member's guid, or is 0
		/// when winTimesData is null. The cup team list is replaced with an empty list only after
		/// all members have been processed.
		/// </summary>
		public static void BalanceLegionCupSeasonFinish(this Legion self, int rank, DData winTimesData, long bonusTime)
		{
			foreach (LegionMember member in self.Members.Values)
			{
				DoBonusLegionCupSeasonFinish(member.Guid, rank, winTimesData?.QueryInt(member.Guid) ?? 0, member.Post, bonusTime);
			}
			self.CupInfo.TeamList = new List<string>();
		}

		/// <summary>
		/// The rank reward config is keyed by (post, rank). When it is missing, the method returns
		/// before the kill-bonus check, so that member gets neither mail.
		/// </summary>
		private static void DoBonusLegionCupSeasonFinish(string guid, int rank, int winTimes, int post, long bonusTime)
		{
			RankBonusConfig conf = LegionCupBonusConfigCategory.Instance.GetRankBonus(post, rank);
			if (conf == null)
			{
				return;
			}
			MailComponentSystem.Post(Mail.Personal.Create(Mail_BalanceLegionCupSeasonFinishTitle, Mail.Localize(Mail_BalanceLegionCupSeasonFinishContent, rank))
					.SetAttach(conf.GetBonusList(), "军团争霸")
					.SetSendTime(bonusTime),
				guid);
			//发送击杀奖
			if (winTimes >= 3)
			{
				LegionCupKillBonusConfig killBonusConf;
				// Win counts above the highest configured id use the top entry. Example: with
				// MaxId 10, 12 wins reads config 10 and 5 wins reads config 5. Below 3 wins no
				// kill mail is sent.
				if (winTimes > LegionCupKillBonusConfigCategory.Instance.MaxId)
				{
					killBonusConf = LegionCupKillBonusConfigCategory.Instance.Get(LegionCupKillBonusConfigCategory.Instance.MaxId);
				}
				else
				{
					killBonusConf = LegionCupKillBonusConfigCategory.Instance.Get(winTimes);
				}
				MailComponentSystem.Post(Mail.Personal.Create(Mail_BalanceLegionCupKillTimesTitle, Mail.Localize(Mail_BalanceLegionCupKillTimesContent, winTimes))
						.SetAttach(killBonusConf.GetBonusInfos(), "军团争霸")
						.SetSendTime(bonusTime),
					guid);
			}
		}

		#endregion

		/// <summary>
		/// Delivers only to guids currently in Members; any other guid is silently dropped.
		/// </summary>
		public static void SendMessage(this Legion self, string guid, ushort msgId, DData data)
		{
			if (IsMember(self, guid))
			{
				Api.Player.SendMessage(guid, msgId, data);
			}
		}

		/// <summary>
		/// Serializes the payload to proto bytes once, so every selected member is sent the same
		/// byte array instead of a fresh serialization per recipient.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static void SendLocalMembers(this Legion self, IEnumerable<string> members, Func<LegionMember, bool> selector, ushort msgId, DData data)
		{
			SendLocalMembers(self, members, selector, msgId, data.ToProtoBytes());
		}

		/// <summary>
		/// Sends only to guids that resolve to a LegionMember and pass the selector. SyncToRemote
		/// uses the selector to limit applicant data to posts of 40 and above.
		/// </summary>
		private static void SendLocalMembers(this Legion self, IEnumerable<string> members, Func<LegionMember, bool> selector, ushort msgId, byte[] data)
		{
			LegionMembers legionMembers = self.Members;
			foreach (string guid in members)
			{
				LegionMember member = legionMembers.Query<LegionMember>(guid);
				if (member != null && selector(member))
				{
					SingleComponent<PlayerComponent>.Instance.Send(guid, msgId, data);
				}
			}
		}

		/// <summary>
		/// Sends to the whole set with no membership or post filter; callers pass the
		/// already-filtered set of local dist members.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static void SendLocalMembers(this Legion self, IEnumerable<string> members, ushort msgId, DData data)
		{
			SingleComponent<PlayerComponent>.Instance.Send(members, msgId, data);
		}

		/// <summary>
		/// Resolves the members who live on this process's dist (App.DistId) and sends only when
		/// that set is non-empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void SendLocalMembers(this Legion self, ushort msgId, DData data)
		{
			HashSet<string> members = self.Members.GetDistMembers(App.DistId);
			if (members != null && members.Count > 0)
			{
				SendLocalMembers(self, members, msgId, data);
			}
		}

		/// <summary>
		/// On the local dist the message goes straight to members. On another dist it is wrapped
		/// with the legion guid and the inner msgId in message 7231, and the target dist unwraps it
		/// and delivers it to its own members.
		/// </summary>
		public static void SendDistMembers(this Legion self, int dist, ushort msgId, DData data)
		{
			if (dist == App.DistId)
			{
				SendLocalMembers(self, msgId, data);
			}
			else
			{
				Api.Legion.PostZoneDist(dist, 7231, new DData("legion", self.Guid, "id", msgId, "data", data));
			}
		}

		/// <summary>
		/// Only a replica may call this; a master gets an error response and nothing is sent. The
		/// master's response can carry an "_update" section, which is removed and applied with
		/// Refresh before returning, so the caller sees the reply without it and the replica is
		/// already up to date.
		/// </summary>
		public static async ETTask<DData> SendMaster(this Legion self, ushort msgId, DData data)
		{
			if (!self.IsReplica)
			{
				return ResponseUtil.CommonError("仅支持副本操作");
			}
			DData resp = await Api.Legion.SendZoneDist(self.Dist, msgId, new DData("_id", self.Guid, "data", data));
			DData update = resp.QueryData("_update");
			if (update != null)
			{
				resp.Remove("_update");
				self.Refresh(update);
			}
			return resp;
		}

		/// <summary>
		/// Fire-and-forget version of SendMaster. On a master it only logs an error, and nothing is
		/// posted.
		/// </summary>
		public static void PostMaster(this Legion self, ushort msgId, DData data)
		{
			if (!self.IsReplica)
			{
				Log.Error($"{nameof(PostMaster)}({msgId})仅支持副本操作");
			}
			else
			{
				Api.Legion.PostZoneDist(self.Dist, msgId, data);
			}
		}

		/// <summary>
		/// Posts to the other dists only when the legion has members on more than one dist
		/// (HasCross).
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void PostReplicas(this Legion self, ushort msgId, DData data)
		{
			if (self.Members.HasCross)
			{
				Api.Legion.PostZoneDists(self.Members.OtherDists, msgId, data);
			}
		}

		/// <summary>
		/// Same routing as PostReplicas: other dists, only when members span more than one dist.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void PostOthers(this Legion self, ushort msgId, DData data)
		{
			if (self.Members.HasCross)
			{
				Api.Legion.PostZoneDists(self.Members.OtherDists, msgId, data);
			}
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void PostZoneDists(this Legion self, IEnumerable<int> dists, ushort msgId, DData args)
		{
			Api.Legion.PostZoneDists(dists, msgId, args);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void PushZoneRole(this Legion self, string member, string type, DData args)
		{
			Api.Legion.PushZoneRole(member, type, args);
		}

		/// <summary>
		/// Delivers to local members directly and, when members span dists, posts the same 7231
		/// wrapper that SendDistMembers uses to all other dists in one call.
		/// </summary>
		public static void Broadcast(this Legion self, ushort msgId, DData data)
		{
			self.SendLocalMembers(msgId, data);
			if (self.Members.HasCross)
			{
				Api.Legion.PostZoneDists(self.Members.OtherDists, 7231, new DData("legion", self.Guid, "id", msgId, "data", data));
			}
		}

		#region 成员

		/// <summary>
		/// Linear scan over all members; returns 0 when no member holds the post.
		/// </summary>
		public static int GetMemberCount(this Legion self, int post)
		{
			int count = 0;
			foreach (object member in self.Members.Values)
			{
				if (((LegionMember) member).Post == post)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Writes the join time ("jt") and post ("pt") into the caller's profile object before
		/// creating the member, so the passed DData is modified. News type 2 is always recorded;
		/// joining directly at post 50, the post IsLeader checks for, also records news type 5.
		/// </summary>
		public static void Join(this Legion self, string guid, long time, DData profile, int post = 0)
		{
			profile.Set("jt", time);
			profile.Set("pt", post);
			self.Members.New(guid, profile);

			self.RecordNews(guid, 2);
			if (post == 50)
			{
				self.RecordNews(guid, 5);
			}
		}

		//申请消息的aid下发给各个成员
		public static void OnJoin(this Legion self, string member, DData payload)
		{
			if (payload != null)
			{
				// Only the "aid" section of the payload is used; JoinAids filters its entries
				// before adding them.
				self.JoinAids(payload.QueryData("aid"));
			}
		}

		/// <summary>
		/// Returns false and changes nothing when guid is not a member. Otherwise the member is
		/// taken out of the cup team list and Members, and their daily experience is subtracted
		/// from the legion's total.
		/// </summary>
		public static bool Quit(this Legion self, string guid, bool record = true)
		{
			LegionMember member = self.GetMember(guid);
			if (member != null)
			{
				if (self.CupInfo.TeamList != null && self.CupInfo.TeamList.Contains(member.Guid))
				{
					self.CupInfo.TeamList.Remove(member.Guid);
					// Assigning the list back to itself runs the TeamList property setter, which
					// the in-place Remove above does not.
					self.CupInfo.TeamList = self.CupInfo.TeamList;
				}
				self.Members.Remove(member.Guid);
				// This takes back only what AddExp credited to the member today (DailyExp), which
				// OnDaily resets to 0 each day.
				self.Profile.Exp -= member.DailyExp;

				if (record)
				{
					int dist = member.Dist;
					// The member's details are captured before removal? No: they are read from the
					// member object obtained earlier, which stays valid after Members.Remove.
					self.RecordNews(3, guid, member.Name, member.Icon, member.Frame, dist);

					// When the departing member was the last one on their dist, that dist is told
					// with message 7205 and the legion guid. This only happens when record is
					// true.
					HashSet<string> members = self.Members.GetDistMembers(dist);
					if (members == null || members.Count == 0)
					{
						Api.Legion.PostZoneDist(dist, 7205, new DData("legion", self.Guid));
					}
				}
				return true;
			}
			return false;
		}

		//退出消息的aid下发给各个成员, 把退出成员的aid作为响应下发
		public static DData OnQuit(this Legion self, string guid, int extraSize = 0)
		{
			// Capacity is extraSize + 1 so callers can add extraSize more keys without growing the
			// DData. "aid" is null when the member had no tech or repair aid; QuitAids also
			// removes those aids from the legion.
			DData data = new DData(extraSize + 1);
			data.Set("aid", self.QuitAids(guid));
			return data;
		}

		public static void Apply(this Legion self, Role role)
		{
			// Builds the applicant profile from the role's figure with BuildMemberProfile and
			// second argument 1, stamps the apply time "ti" with the current game time, and
			// reports the application to TA.
			DData data = LegionSystem.BuildMemberProfile(role.Figure.GetDData(), 1);
			data.Set("ti", DateMgr.Game.Now);
			self.Applicants.New(role.Guid, data);
			TA.LogLegionApply(role, self);
		}

		/// <summary>
		/// Variant for a profile built elsewhere: stamps "ti" into the caller's DData and skips the
		/// TA report.
		/// </summary>
		public static void Apply(this Legion self, string role, DData profile)
		{
			profile.Set("ti", DateMgr.Game.Now);
			self.Applicants.New(role, profile);
		}

		public static void SetMemberPost(this Legion self, LegionMember member, int post)
		{
			// Setting post 50 only points Profile.Leader at this member; the previous leader's
			// post is not changed here.
			member.Post = post;
			if (post == 50)
			{
				self.Profile.Leader = member.Guid;
			}
			// Posts 40 and above receive the legion's "a" export (message 1002), the same section
			// SyncToRemote only sends to those posts.
			if (post >= 40)
			{
				self.SendMessage(member.Guid, 1002, self.Export("a"));
			}
			// Only posts 40, 0 and 50 produce news entries (types 6, 7 and 5); any other post
			// changes silently.
			switch (post)
			{
				case 40:
					self.RecordNews(member, 6);
					break;
				case 0:
					self.RecordNews(member, 7);
					break;
				case 50:
					self.RecordNews(member, 5);
					break;
			}
		}

		public static void SetMemberPost(this Legion self, string guid, int post)
		{
			// An unknown guid is ignored.
			LegionMember member = self.GetMember(guid);
			if (member != null)
			{
				self.SetMemberPost(member, post);
			}
		}

		// 获取新军团长的候选人
		public static LegionMember GetLeaderCandidate(this Legion self)
		{
			// The first pass considers only post-40 members. If there are none, the second pass
			// lets every member compete with the same ordering. The result is null only when the
			// legion has no members.
			LegionMember candidate = null;
			int now = DateMgr.Game.Now;
			foreach (LegionMember member in self.Members.Values)
			{
				if (member.Post == 40)
				{
					if (candidate == null)
					{
						candidate = member;
					}
					else if (CompareTo(member, candidate, now) > 0)
					{
						candidate = member;
					}
				}
			}
			if (candidate == null)
			{
				foreach (LegionMember member in self.Members.Values)
				{
					if (candidate == null)
					{
						candidate = member;
					}
					else if (CompareTo(member, candidate, now) > 0)
					{
						candidate = member;
					}
				}
			}
			return candidate;
			
			// Returns > 0 when lhs ranks above rhs. Order: higher post; then, if either has been
			// offline more than 86400 seconds, less time offline wins; then higher TotalActive,
			// higher Level, and finally the larger guid by ordinal comparison, so ties are decided
			// the same way every time.
			int CompareTo(LegionMember lhs, LegionMember rhs, long now)
			{
				int r = lhs.Post - rhs.Post;
				if (r != 0)
				{
					return r;
				}
				
				int ot1 = lhs.GetOfflineTimeAgo(now);
				int ot2 = rhs.GetOfflineTimeAgo(now);
				// The offline check applies only when at least one side exceeds a day. Example:
				// ot1 = 172800 and ot2 = -100 (online) give r = 172900 and a return of -172900, so
				// rhs wins. When both are under a day the comparison moves on to activity.
				if (ot1 > 86400 || ot2 > 86400)
				{
					r = ot1 - ot2;
					if (r != 0)
					{
						return -r;
					}
				}
				
				r = lhs.TotalActive - rhs.TotalActive;
				if (r != 0)
				{
					return r;
				}
				
				r = lhs.Level - rhs.Level;
				if (r != 0)
				{
					return r;
				}

				return string.CompareOrdinal(lhs.Guid, rhs.Guid);
			}
		}

		#endregion

		#region 活动

		//注意：这个exp存到了guid的字段中，主要是方便把经验预支到其他副本中，然后在其他副本结算完后，再进行扣除
		public static void AddExp(this Legion self, int exp, string guid = null)
		{
			// Any exception inside is logged and swallowed, so callers never see a failure, even
			// one that happens partway through a level-up.
			try
			{
				var maxConf = LegionLevelConfigCategory.Instance.GetMax();
				// Clamps the gain to what remains below the max level's experience. Example: max
				// 10000, current 9800 and exp 500 add 200. When the gap is zero or negative, exp
				// ends up ≤ 0 and nothing is added, but the level loop below still runs.
				exp = Math.Min(exp, maxConf.Exp - self.Profile.Exp);
				if (exp > 0)
				{
					self.Profile.Exp += exp;
				}
				bool isUpgrade = false;
				// Raises the level once per threshold reached and stops at the first missing or
				// unreached config, so a large gain can go up several levels in one call.
				while (true)
				{
					var conf = LegionLevelConfigCategory.Instance.Get(self.Level + 1);
					if (conf == null || self.Profile.Exp < conf.Exp)
					{
						break;
					}
					isUpgrade = true;
					self.Profile.Level++;
				}
				// The member is credited with the clamped amount, not the requested one. This is
				// the DailyExp that Quit subtracts again.
				if (guid != null && exp > 0)
				{
					LegionMember member = self.GetMember(guid);
					if (member != null)
					{
						member.DailyExp += exp;
					}
				}
				if (isUpgrade)
				{
					// 军团升级上报TA
					TA.LogLegionUpgrade(self);
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception);
			}
		}

		public static void AddLegionActive(this Role self, int active, string logFrom)
		{
			// Non-positive amounts and the one excluded logFrom source change nothing at all,
			// including the red-packet progress.
			if (active <= 0 || logFrom == "星座重置")
			{
				return;
			}
			//添加活跃,同步红包进度(签到)
			int dailyProgress = self.GetDailyRecord(1603, 2);
			// The daily record 1603, slot 2, accumulates the activity. The red-packet task is
			// bumped only on the call that crosses 100. Example: 90 + 15 = 105 crosses it; a later
			// 105 + 10 does not.
			self.SetDailyRecord(1603, 2, dailyProgress + active, null, true);
			if (dailyProgress < 100 && dailyProgress + active >= 100)
			{
				self.Legion.AddRedPackTaskTimes(2, 1);
				self.Legion.SyncRedPacketData().Coroutine();
			}
			
			// The red-packet step above runs before this check, so it uses self.Legion even when
			// the guid is empty.
			string legionId = self.Legion.Guid;
			if (string.IsNullOrEmpty(legionId))
			{
				return;
			}

			// When the legion is held on this process the activity is applied directly; otherwise
			// message 7224 carries it to the dist that owns the legion.
			Legion legion = SingleComponent<LegionComponent>.Instance.GetZoneLegion(legionId);
			if (legion != null)
			{
				legion.AddActive(self.Guid, active);
			}
			else
			{
				PushZoneRoleToUpdateLegionActive(legionId, self.Guid, active).Coroutine();
			}
		}

		public static void AddActive(this Legion self, string guid, int active)
		{
			// Adds to both the daily and the lifetime counters. Non-positive values and
			// non-members are ignored.
			if (active > 0)
			{
				LegionMember member = self.GetMember(guid);
				if (member != null)
				{
					member.DailyActive += active;
					member.TotalActive += active;
				}
			}
		}

		#endregion

		public static void SetName(this Legion self, string name, bool recordTime = true)
		{
			self.Profile.Name = name;
			// RenameTime starts the 1800-second window that IsRenameCooling checks; recordTime
			// false renames without starting that cooldown.
			if (recordTime)
			{
				self.Profile.RenameTime = DateMgr.Game.Now;
			}
		}

		#region 日志

		public static void RecordNews(this Legion self, Role role, int type)
		{
			// Every RecordNews overload ends up in one of the two six-field writers, which use the
			// "p1" log handler.
			self.RecordNews(type, role.Guid, role.Name, role.Icon, role.Frame, role.DistId);
		}

		/// <summary>
		/// Writes fields 0 to 5 as type, guid, name, icon, frame, dist. When no "p1" handler is
		/// registered, nothing is recorded and nothing is reported.
		/// </summary>
		public static void RecordNews(this Legion self, int type, string guid, string name, int icon, int frame, int dist)
		{
			ILegionLogHandler handler = SingleComponent<LegionComponent>.Instance.GetLogHandler("p1");
			if (handler != null)
			{
				DData data = new DData(7);
				data.Set(ParamKey.GetParam(0), type);
				data.Set(ParamKey.GetParam(1), guid);
				data.Set(ParamKey.GetParam(2), name);
				data.Set(ParamKey.GetParam(3), icon);
				data.Set(ParamKey.GetParam(4), frame);
				data.Set(ParamKey.GetParam(5), dist);
				handler.Write(self, data);
			}
		}

		public static void RecordNews(this Legion self, string role, int type)
		{
			// A role that is not a member records nothing.
			LegionMember member = self.GetMember(role);
			if (member != null)
			{
				self.RecordNews(member, type);
			}
		}

		public static void RecordNews(this Legion self, LegionMember member, int type)
		{
			self.RecordNews(type, member.Guid, member.Name, member.Icon, member.Frame, member.Dist);
		}

		public static void RecordNews(this Legion self, string role, int type, params string[] args)
		{
			LegionMember member = self.GetMember(role);
			if (member != null)
			{
				self.RecordNews(member, type, args);
			}
		}

		public static void RecordNews(this Legion self, LegionMember member, int type, params string[] args)
		{
			self.RecordNews(type, member.Guid, member.Name, member.Icon, member.Frame, member.Dist, (object[]) args);
		}

		/// <summary>
		/// Extra args follow the six fixed fields starting at param 6. Example: two args land at
		/// params 6 and 7 in a DData sized 9.
		/// </summary>
		public static void RecordNews(this Legion self, int type, string guid, string name, int icon, int frame, int dist, params object[] args)
		{
			ILegionLogHandler handler = SingleComponent<LegionComponent>.Instance.GetLogHandler("p1");
			if (handler != null)
			{
				DData data = new DData(7 + args.Length);
				data.Set(ParamKey.GetParam(0), type);
				data.Set(ParamKey.GetParam(1), guid);
				data.Set(ParamKey.GetParam(2), name);
				data.Set(ParamKey.GetParam(3), icon);
				data.Set(ParamKey.GetParam(4), frame);
				data.Set(ParamKey.GetParam(5), dist);
				for (int i = 0; i < args.Length; i++)
				{
					data.Set(ParamKey.GetParam(i + 6), args[i]);
				}
				handler.Write(self, data);
			}
		}

		/// <summary>
		/// Generic log writer: args map to params 0..n-1 of the handler named by type, and nothing
		/// is written when that handler is missing.
		/// </summary>
		public static void Record(this Legion self, string type, params object[] args)
		{
			ILegionLogHandler handler = SingleComponent<LegionComponent>.Instance.GetLogHandler(type);
			if (handler != null)
			{
				DData data = new DData(args.Length + 1);
				for (int i = 0; i < args.Length; i++)
				{
					data.Set(ParamKey.GetParam(i), args[i]);
				}
				handler.Write(self, data);
			}
		}

		#endregion

		/// <summary>
		/// Display state: 2 for a member, 1 for a pending applicant, otherwise the 0 set by the
		/// base overload. Membership is checked first, so it wins if the guid is in both lists.
		/// </summary>
		public static LegionFigure BuildFigure(this Legion self, string role)
		{
			var figure = self.BuildFigure();
			if (self.IsMember(role))
			{
				figure.State = 2; //玩家和军团的显示状态
			}
			else if (self.IsApplicant(role))
			{
				figure.State = 1;
			}
			return figure;
		}

		public static LegionFigure BuildFigure(this Legion self)
		{
			// Snapshot of the legion's public fields; later changes to the legion do not update
			// the returned figure.
			var figure = new LegionFigure();
			figure.Guid = self.Guid;
			figure.Name = self.Name;
			figure.Dist = self.Dist;
			figure.Icon = self.Icon;
			figure.Level = self.Level;
			figure.Exp = self.Exp;
			figure.Count = self.MemberCount;
			figure.Slogan = self.Profile.Slogan;
			figure.NeedAuth = self.Profile.NeedAuth;
			figure.AuthPower = self.Profile.AuthPower;
			figure.State = 0;
			return figure;
		}

		/// <summary>
		/// Copies a member's display, power and activity fields into a LegionMemberFigure.
		/// </summary>
		public static LegionMemberFigure BuildMemberFigure(this LegionMember self)
		{
			var figure = new LegionMemberFigure();
			figure.Guid = self.Guid;
			figure.Name = self.Name;
			figure.Dist = self.Dist;
			figure.Level = self.Level;
			figure.Power = self.Power;
			figure.Icon = self.Icon;
			figure.Post = self.Post;
			figure.Frame = self.Frame;
			figure.LastOfflineTime = self.LastOfflineTime;
			figure.LastOnlineTime = self.LastOnlineTime;
			figure.DailyActive = self.DailyActive;
			figure.TotalActive = self.TotalActive;
			return figure;
		}

		//导出军团扮演信息
		public static DData ExportFigure(this Legion self)
		{
			// Only keys listed in LegionFigureType.BasicTypes are copied from the profile DData;
			// whatever Query returns for a missing key is stored as is.
			var exported = LegionFigureType.BasicTypes;
			var data = new DData(exported.Count);
			var profileData = self.Profile.GetDData();
			foreach (var type in exported)
			{
				data.Set(type, profileData.Query(type));
			}
			return data;
		}

		/// <summary>
		/// role must be a member, because the post is read from GetMember without a null check.
		/// Posts below 40 get the export without the applicant section "a".
		/// </summary>
		public static DData ExportToDbase(this Legion self, Role role)
		{
			DData data = self.ExportToDbase();
			//非高级成员或管理层不同步申请入军团信息
			if (self.GetMember(role.Guid).Post < 40)
			{
				data.Remove("a");
			}
			return data;
		}

		public static void Save(this Legion self)
		{
			// Starts the flush and returns at once without waiting for it to finish.
			self.FlushAsync().Coroutine(); //不关心成功与否?
		}

		public static void SyncToRemote(this Legion self, bool syncToReplica = true)
		{
			// A master pushes its changed parts (7204) to every other dist. A replica
			// instead sends its changes to the master (7206). Local members are updated in both
			// cases.
			if (syncToReplica && self.IsMaster)
			{
				//同步到副本
				HashSet<int> dists = self.Members.OtherDists;
				// Only a master with members on other dists exports here. onlyDirty limits the
				// export to changed parts, and a null export (nothing changed) sends nothing.
				if (dists.Count > 0)
				{
					DData sync = self.ExportToReplica(onlyDirty: true);
					if (sync != null)
					{
						self.PostZoneDists(dists, 7204, new DData("legion", self.Guid, "data", sync));
					}
				}
			}

			// A replica always sends its changes to the master as 7206, whatever syncToReplica
			// says.
			if (!self.IsMaster)
			{
				//同步到主体
				DData update = self.ExportToMaster();
				if (update != null)
				{
					self.PostMaster(7206, new DData("legion", self.Guid, "data", update));
				}
			}

			//同步到成员
			HashSet<string> members = self.Members.GetDistMembers(App.DistId);
			// Local members are updated only when some live on this dist; ExportToUpdate returning
			// null means nothing changed for clients.
			if (members != null && members.Count > 0)
			{
				DData update = self.ExportToUpdate();
				if (update != null)
				{
					const string aids = "a";
					// The applicant section "a" goes only to posts of 40 and above. Example: an
					// update with keys {a, n} sends {a} to managers, removes it, then sends {n} to
					// all local members, so managers get two messages.
					if (update.ContainsKey(aids))
					{
						if (update.Count == 1) //只有申请修改同步，发布少量信息
						{
							//只有管理层及以上可以接受申请信息
							self.SendLocalMembers(members, (v) => v.Post >= 40, 1002, update);
							// When "a" is the only change, no message is left for other members.
							return;
						}
						else
						{
							DData data1 = new DData(aids, update.Query(aids));
							self.SendLocalMembers(members, (v) => v.Post >= 40, 1002, data1);
							update.Remove(aids);
						}
					}

					if (update.Count > 0)
					{
						self.SendLocalMembers(members, 1002, update);
					}
				}
			}
		}


		public static async ETTask TryBalanceLegionBoss(this Legion self, string role, long damage, long maxDamage)
		{
			// The difficulty is captured before it can be incremented, so ranking and rewards
			// below use the difficulty being fought. BossHp counts damage up toward maxDamage.
			int rank = self.Boss.Difficulty;
			self.Boss.BossHp += damage;
			// Example: maxDamage 1000, BossHp 900 and damage 150 make 1050, so the difficulty goes
			// up and BossHp resets to 0. The 50 over the limit is not carried forward.
			if (self.Boss.BossHp >= maxDamage)
			{
				// 发下Boss难度涨了之后，
				self.Boss.Difficulty++;
				self.Boss.BossHp = 0;
				// Recording the damage and paying rewards are in separate try blocks, so a failed
				// rank update still lets the settlement run.
				try
				{
					await LegionSystem.IncrementBossRankAsync(SingleComponent<LegionComponent>.Instance, self.Guid, rank, role, damage);
				}
				catch (Exception exception)
				{
					Log.Error(exception);
				}
				// 发送奖励
				try
				{
					Log.Event("军团BOSS", $"{self.Name}/{self.Guid}开始结算{rank}难度");
					// Reads up to the top 200 rank records for the cleared difficulty.
					RankRecord[] rankRecords = await LegionSystem.QueryBossRankRecordsAsync(SingleComponent<LegionComponent>.Instance, self.Guid, rank, 1, 200);
					int selfRank = 0;
					if (rankRecords != null)
					{
						foreach (RankRecord record in rankRecords)
						{
							// Records for guids that are no longer members are skipped and not
							// counted in selfRank. The reward tier still comes from record.Rank,
							// which counts them.
							if (!self.IsMember(record.Guid))
							{
								continue;
							}
							selfRank++;
							DData data = new DData(4);
							data.Set("lv", rank);
							data.Set("time", DateMgr.Game.Now);
							data.Set("reward", BonusInfo.Export(self.Boss.GetRewardArray(rank, record.Rank), "公会boss"));
							// The role whose hit crossed the threshold also receives the kill
							// reward in the same push.
							if (record.Guid == role) // 最后一刀
							{
								data.Set("kill", BonusInfo.Export(self.Boss.GetKillerRewardArray(rank), "公会boss"));
							}
							self.PushZoneRole(record.Guid, "PushLegionAddTaskRecord", data);
						}
					}
					Log.Event("军团BOSS", $"{self.Name}/{self.Guid}结算{rank}难度完成，共{selfRank}人");
				}
				catch (Exception exception)
				{
					Log.Event("军团BOSS", $"{self.Name}/{self.Guid}结算{rank}难度失败");
					Log.Error(exception);
				}
			}
			else
			{
				try
				{
					await LegionSystem.IncrementBossRankAsync(SingleComponent<LegionComponent>.Instance, self.Guid, rank, role, damage);
				}
				catch (Exception exception)
				{
					Log.Error(exception);
				}
			}
		}

		#region 互助

		public static string CreateNewAid(this Legion self, int id, int type, string playerGuid, long time, string name)
		{
			// Keys stored: p1 config id, p2 aid type, p3 player guid, ct creation time, n name.
			// JoinAids and LegionAid.OnDaily read these entries. The returned key is a fresh
			// generated id in radix form.
			DData attr = new DData();
			attr.Set("p1", id);
			attr.Set("p2", type);
			attr.Set("p3", playerGuid);
			attr.Set("ct", time);
			attr.Set("n", name);
			string uid = RadixHelper.UID(IdGenerater.GenerateId());
			self.Aids.New(uid, attr);
			return uid;
		}

		public static bool RemoveAid(this Legion self, string guid)
		{
			// Returns false when no aid has that key.
			LegionAid aid = self.GetAid(guid);
			if (aid != null)
			{
				self.Aids.Remove(aid.Guid);
				return true;
			}
			return false;
		}

		public static void RecordAidLog(this Legion self, int type, string name1, string name2)
		{
			// Writes type and the two names as params 0 to 2 to the "p2" handler, which
			// OnUpdateDaily clears each day.
			ILegionLogHandler handler = SingleComponent<LegionComponent>.Instance.GetLogHandler("p2");
			if (handler != null)
			{
				DData data = new DData(4);
				data.Set(ParamKey.GetParam(0), type);
				data.Set(ParamKey.GetParam(1), name1);
				data.Set(ParamKey.GetParam(2), name2);
				handler.Write(self, data);
			}
		}

		#endregion

		/// <summary>
		/// 创建红包
		/// </summary>
		public static string CreateNewRedPacket(this Legion self, string playerGuid, string playerName, int taskId, int random, int createTime)
		{
			// Fields p1 to p6 hold sender guid, sender name, task id, random id, creation time and
			// an empty DData.
			DData attr = new DData();
			attr.Set("p1", playerGuid);
			attr.Set("p2", playerName);
			attr.Set("p3", taskId);
			attr.Set("p4", random);
			attr.Set("p5", createTime);
			attr.Set("p6", new DData());
			string uid = RadixHelper.UID(IdGenerater.GenerateId());
			self.RedPackets.New(uid, attr);
			return uid;
		}

		/// <summary>
		/// 移除红包
		/// </summary>
		public static bool RemoveRedPacket(this Legion self, string guid)
		{
			// Returns false when no red packet has that key.
			LegionRedPacket rdPacket = self.GetRedPacket(guid);
			if (rdPacket != null)
			{
				self.RedPackets.Remove(rdPacket.Guid);
				return true;
			}
			return false;
		}

		public static int GetBargain(this LegionBargainInfo self)
		{
			// An unknown gift returns 0. Cost above MidPrice draws from the First range, cost at
			// or below MinPrice uses SecondMin, and anything between draws from the Second range.
			int bargain = 0;
			LegionBargainConfig config = LegionBargainConfigCategory.Instance.Get(self.GiftId);
			if (config == null)
			{
				return 0;
			}
			if (self.BuyCost > config.MidPrice)
			{
				bargain = RandomX.I.Select(config.FirstMin, config.FirstMax);
			}
			else if (self.BuyCost <= config.MinPrice)
			{
				bargain = config.SecondMin;
			}
			else
			{
				bargain = RandomX.I.Select(config.SecondMin, config.SecondMax);
			}
			// Keeps the price after the cut above LimitedPrice. Example: cost 500, limit 450 and a
			// draw of 80 would reach 420, so the cut becomes 50 and the price lands exactly on the
			// limit.
			if (self.BuyCost - bargain <= config.LimitedPrice)
			{
				bargain = self.BuyCost - config.LimitedPrice;
			}
			return bargain;
		}

		public static void RecordWildRoar(this Legion self, string des, int tempId)
		{
			// Writes the description and template id as params 0 and 1 to the "p4" handler, which
			// is cleared daily.
			ILegionLogHandler handler = SingleComponent<LegionComponent>.Instance.GetLogHandler("p4");
			if (handler != null)
			{
				DData data = new DData(2);
				data.Set(ParamKey.GetParam(0), des);
				data.Set(ParamKey.GetParam(1), tempId);
				handler.Write(self, data);
			}
		}

		public static void RecordWarLog(this Legion self, LegionWarData battle, string battleKey)
		{
			// Writes the log from this legion's side: when it defended, own guid is the defender,
			// and a win means the winner is the defender; otherwise the roles are reversed.
			if (self.Guid == battle.DefendLegion)
			{
				self.RecordWarLog(battle.Defender, battle.Attacker, battle.TargetStar, battle.FinishTime, battle.Winner == battle.Defender, battleKey, battle.IsRobot, true, battle.IsMopUp);
			}
			else
			{
				self.RecordWarLog(battle.Attacker, battle.Defender, battle.TargetStar, battle.FinishTime, battle.Winner == battle.Attacker, battleKey, battle.IsRobot, false, battle.IsMopUp);
			}
		}

		private static void RecordWarLog(this Legion self, string guid, string enemyGuid, int star, long finishTime, bool iswin, string battleKey, bool isRobot, bool isDefend, bool isMopUp)
		{
			// Nine fields, params 0 to 8, go to the "p3" handler; TryResetLegionWar and the daily
			// reset clear that log.
			ILegionLogHandler handler = SingleComponent<LegionComponent>.Instance.GetLogHandler("p3");
			if (handler != null)
			{
				DData data = new DData(10);
				data.Set(ParamKey.GetParam(0), guid);
				data.Set(ParamKey.GetParam(1), enemyGuid);
				data.Set(ParamKey.GetParam(2), star);
				data.Set(ParamKey.GetParam(3), finishTime);
				data.Set(ParamKey.GetParam(4), iswin);
				data.Set(ParamKey.GetParam(5), battleKey);
				data.Set(ParamKey.GetParam(6), isRobot);
				data.Set(ParamKey.GetParam(7), isDefend);
				data.Set(ParamKey.GetParam(8), isMopUp);
				handler.Write(self, data);
			}
		}

		// 获取军团战据点详细数据（详细数据使用时才计算）
		public static async ETTask<DData> GetPointsData(this Legion self)
		{
			List<string> legionMemberList = null;
			var datas = new DData(self.Points.Count);
			// Robot points are dumped in full. Player points use Dump(4) plus display fields from
			// the member record. Players who are no longer members are collected to be resolved
			// remotely.
			foreach (LegionPoint point in self.Points.Values)
			{
				if (point.IsRobot)
				{
					datas.Set(point.Guid, point.Dump());
				}
				else
				{
					DData data = point.Dump(4);
					datas.Set(point.Guid, data);
					LegionMember member = self.GetMember(point.Guid);
					if (member != null)
					{
						data.Set("n", member.Name);
						data.Set("ic", member.Icon);
						data.Set("hf", member.Frame);
						data.Set("lv", member.Level);
						data.Set("p11", member.PvpPower);
					}
					else
					{
						legionMemberList ??= new List<string>();
						legionMemberList.Add(point.Guid);
					}
				}
			}
			if (legionMemberList != null)
			{
				// The resolver fills name, icon, frame and level into the same DData objects
				// already stored in datas, so the awaited call completes the result in place. PvP
				// power ("p11") is not filled for these.
				await Api.Figure.ResolveAsync(legionMemberList, (container, key, figure) =>
				{
					DData data = container.QueryData(key);
					data.Set("n", figure.Query("n"));
					data.Set("ic", figure.Query("ic"));
					data.Set("hf", figure.Query("hf"));
					data.Set("lv", figure.Query("lv"));
				}, datas);
			}
			return datas;
		}

		public static void AddScore(this LegionWarInfo self, int score)
		{
			// Non-positive scores are ignored; MaxScore keeps the highest Score reached.
			if (score > 0)
			{
				self.Score += score;
				if (self.Score > self.MaxScore)
				{
					self.MaxScore = self.Score;
				}
			}
		}

		/// <summary>
		/// 军团改名、离开军团战、加入军团战，修改军团名字时触发
		/// </summary>
		public static void TryResetLegionWar(this Legion self)
		{
			// Clears the current war state and all points, and wipes the "p3" war log. WinTimes
			// and MissTimes are left unchanged.
			self.LegionWar.IsBalance = false;
			self.LegionWar.Score = 0;
			self.LegionWar.BalanceTime = 0;
			self.LegionWar.BalanceReward = null;
			self.LegionWar.LastWin = false;
			self.LegionWar.MopUpLevel = 0;
			self.LegionWar.RobotPower = 0;
			self.LegionWar.Bye = false;
			self.Points.Clear();
			SingleComponent<LegionComponent>.Instance.GetLogHandler("p3")?.Clear(self, self.Guid);
		}

		public static LegionPoint CreateNewPoint(this Legion self, int id, string playerGuid, long time, long power, bool isRobot)
		{
			DData attr = new DData(5);
			attr.Set("p1", id);
			attr.Set("p7", time);
			attr.Set("p2", power);
			attr.Set("p4", isRobot);
			// A player point is keyed by the player's guid and takes p11 from the member's
			// PvpPower, so playerGuid must be a member. A robot gets a new generated key, and its
			// p11 is the given power.
			string guid = playerGuid;
			if (isRobot)
			{
				guid = RadixHelper.UID(IdGenerater.GenerateId());
				attr.Set("p11", power);
			}
			else
			{
				LegionMember member = self.GetMember(playerGuid);
				attr.Set("p11", member.PvpPower);
			}
			return self.Points.New(guid, attr) as LegionPoint;
		}

		public static long GetMemberPower(this Legion self)
		{
			ulong power = 0;
			ulong members = 0;
			var now = DateMgr.Game.Now;
			// Averages Power over members who joined at least 86400 seconds ago, using a ulong sum
			// and integer division. Example: eligible powers 300 and 500 give 400. When no member
			// is eligible it returns 0.
			foreach (LegionMember member in self.Members.Values)
			{
				if (now - member.JoinTime >= 86400)
				{
					power += (ulong) member.Power;
					members++;
				}
			}
			if (members == 0)
			{
				return 0;
			}
			if (power == 0)
			{
				Log.Error(self.Guid + "军团，在军团战战力计算时疑似超过ulong上限");
			}
			return (long)(power / members);
		}

		public static long GetThreeDayActive(this Legion self)
		{
			// Sum of the two previous days' totals, which UpdateActive shifts, and the members'
			// current DailyActive.
			var active = (long) self.Profile.ThirdDayActive + (long) self.Profile.YesterdayActive;
			foreach (LegionMember member in self.Members.Values)
			{
				active += member.DailyActive;
			}
			return active;
		}

		public static void BalanceLegionWar(this Legion self, bool isWin, long time = -1)
		{
			// Marks the war as settled. A time ≤ 0 falls back to the current game time for the
			// mail send time.
			self.LegionWar.LastWin = isWin;
			self.LegionWar.MopUpLevel = 0;
			self.LegionWar.IsBalance = true;
			self.LegionWar.Bye = false;
			if (isWin)
			{
				self.LegionWar.WinTimes += 1;
			}

			if (time <= 0)
			{
				time = DateMgr.Game.Now;
			}
			var players = new List<LegionPoint>();
			foreach (LegionPoint p in self.Points.Values)
			{
				if (!p.IsRobot)
				{
					players.Add(p);
				}
			}
			
			//发奖励
			SortHelper.SortQ<LegionPoint>(players, GetCalculationValue, ascending: false);
			for (int rank = 0; rank < players.Count; rank++)
			{
				LegionPoint point = players[rank];
				DoBonusLegionWar(isWin, rank + 1, point.Guid, point.Score, time);
			}
		}

		public static void BalanceLegionWarBye(this Legion self, long time)
		{
			// Marks the war as settled and mails the bye reward to each non-robot point. LastWin,
			// WinTimes and Bye are left as they are.
			if (time <= 0)
			{
				time = DateMgr.Game.Now;
			}
			self.LegionWar.IsBalance = true;
			foreach (LegionPoint p in self.Points.Values)
			{
				if (!p.IsRobot)
				{
					DoBonusLegionWarBye(p.Guid, time);
				}
			}
		}

		public static void BalanceLegionWarWeekly(this Legion self, int rank, long bonusTime)
		{
			// Sends each member a weekly mail chosen by the legion's rank and the member's post.
			foreach (LegionMember member in self.Members.Values)
			{
				DoBonusLegionWarWeekly(member.Guid, rank, member.Post, bonusTime);
			}
		}

		/// <summary>
		/// Titles are localized once, when the class is initialized. Content fields keep only the
		/// key name and are localized per mail, with the rank as an argument where one is passed.
		/// </summary>
		private static readonly string Mail_BalanceLegionCupSeasonFinishTitle = Mail.Localize(nameof(Mail_BalanceLegionCupSeasonFinishTitle));
		private static string Mail_BalanceLegionCupSeasonFinishContent = nameof(Mail_BalanceLegionCupSeasonFinishContent);
		private static readonly string Mail_BalanceLegionCupKillTimesTitle = Mail.Localize(nameof(Mail_BalanceLegionCupKillTimesTitle));
		private static string Mail_BalanceLegionCupKillTimesContent = nameof(Mail_BalanceLegionCupKillTimesContent);

		private static readonly string Mail_BalanceLegionWarWinTitle = Mail.Localize(nameof(Mail_BalanceLegionWarWinTitle));

		private static string Mail_BalanceLegionWarWinContent = nameof(Mail_BalanceLegionWarWinContent);
		private static string Mail_BalanceLegionWarWinContent0 = nameof(Mail_BalanceLegionWarWinContent0);

		private static readonly string Mail_BalanceLegionWarLoseTitle = Mail.Localize(nameof(Mail_BalanceLegionWarLoseTitle));

		private static string Mail_BalanceLegionWarLoseContent = nameof(Mail_BalanceLegionWarLoseContent);

		private static string Mail_BalanceLegionWarLoseContent0 = nameof(Mail_BalanceLegionWarLoseContent0);
		private static readonly string Mail_BalanceLegionWarByeTitle = Mail.Localize(nameof(Mail_BalanceLegionWarByeTitle));

		private static string Mail_BalanceLegionWarByeContent = nameof(Mail_BalanceLegionWarByeContent);
		
		private static readonly string Mail_BalanceLegionWarWeeklyTitle = Mail.Localize(nameof(Mail_BalanceLegionWarWeeklyTitle));

		private static string Mail_BalanceLegionWarWeeklyContent = nameof(Mail_BalanceLegionWarWeeklyContent);

		private static void DoBonusLegionWar(bool isWin, int rank, string guid, int score, long time)
		{
			string title = isWin ? Mail_BalanceLegionWarWinTitle : Mail_BalanceLegionWarLoseTitle;
			string content;
			if (isWin)
			{
				// A zero score selects the "0" content variant, and such mails carry no
				// attachment.
				content = score == 0 ? Mail_BalanceLegionWarWinContent0 : Mail_BalanceLegionWarWinContent;
			}
			else
			{
				content = score == 0 ? Mail_BalanceLegionWarLoseContent0 : Mail_BalanceLegionWarLoseContent;
			}
			Mail.Personal mail = Mail.Personal.Create(title, Mail.Localize(content, rank));
			if (score > 0)
			{
				var bonus = BonusInfos.Create();
				
				// Category 1 rank rewards go to both sides; winners also get category 2 for the
				// same rank. An attachment is added only when at least one config produced
				// bonuses.
				var conf1 = LegionWarBalanceBonusConfigCategory.Instance.GetRankBonus(1, rank);
				if (conf1 != null)
				{
					bonus.Add(conf1.GetBonusInfos());
				}
				if (isWin)
				{
					var conf2 = LegionWarBalanceBonusConfigCategory.Instance.GetRankBonus(2, rank);
					if (conf2 != null)
					{
						bonus.Add(conf2.GetBonusInfos());
					}
				}

				if (!bonus.IsEmpty)
				{
					mail.SetAttach(bonus.Export(), "军团战");	
				}
			}
			Api.Player.SendMail(guid, mail.SetSendTime(time));
		}

		private static void DoBonusLegionWarBye(string guid, long time)
		{
			// Fixed reward from CommonConfig.LegionWarByeReward, independent of rank or score.
			MailComponentSystem.Post(Mail.Personal.Create(Mail_BalanceLegionWarByeTitle, Mail.Localize(Mail_BalanceLegionWarByeContent))
					.SetAttach(BonusInfo.Export(CommonConfig.LegionWarByeReward, null), "军团战")
					.SetSendTime(time),
				guid);
		}

		private static void DoBonusLegionWarWeekly(string guid, int rank, int post, long bonusTime)
		{
			// No config for this (post, rank) means no mail.
			RankBonusConfig conf = LegionWarWeeklyBonusConfigCategory.Instance.GetRankBonus(post, rank);
			if (conf == null)
			{
				return;
			}
			MailComponentSystem.Post(Mail.Personal.Create(Mail_BalanceLegionWarWeeklyTitle, Mail.Localize(Mail_BalanceLegionWarWeeklyContent, rank))
					.SetAttach(conf.GetBonusList(), "军团战")
					.SetSendTime(bonusTime),
				guid);
		}

		#region Incredible Modification

		#region legion war

		internal static ulong GetCalculationValue(LegionPoint point)
		{
			// Score sits in the higher bits (35 to 54), so it decides the order; UpdateTime, in
			// bits 0 to 34 with ascending set, only separates equal scores.
			ulong sortValue = default;
			SortHelper.SetSortValueBits(ref sortValue, 0, 35, (int) point.UpdateTime, ascending: true);
			SortHelper.SetSortValueBits(ref sortValue, 35, 20, point.Score);
			return sortValue;
		}

		#endregion
		
		internal static async ETVoid PushZoneRoleToUpdateLegionActive(string legion, string role, int active)
		{
			// Message 7224 is addressed by the legion guid. The reply is awaited but ignored.
			await Api.Legion.SendZoneDist(legion, 7224, new DData(
				"legion", legion,
				"role", role,
				"value", active));
		}

		#endregion

		#region LegionWarTeam

		public static void AddScore(this LegionWarTeam self, int score, long time)
		{
			// The score is added without a sign check. A time ≤ 0 stamps the current game time.
			self.Score += score;
			self.Time = time > 0 ? time : DateMgr.Game.Now;
		}

		public static void SetEnemy(this LegionWarTeam self, string enemy)
		{
			self.Enemy = enemy;
		}

		/// 生产Client用{Name, Dist, Icon, Level, Active}，Active为精力
		private static DData ExportToClient(this LegionWarTeam self)
		{
			DData data = new DData(5);
			// On a game server the live local legion is used. Elsewhere the legion figure comes
			// through Api.Legion.GetFigure, with level defaulting to 1. When neither is found, the
			// team's own stored copy is used. Active always comes from the team.
			if (App.AppType.Is(AppType.GameServer))
			{
				Legion legion = SingleComponent<LegionComponent>.Instance.GetZoneLegion(self.Guid);
				if (legion != null)
				{
					data.Set("name", legion.Name);
					data.Set("dist", legion.Dist);
					data.Set("icon", legion.Icon);
					data.Set("level", legion.Level);
					data.Set("active", self.Active);
					return data;
				}
			}
			else
			{
				DData figure = Api.Legion.GetFigure(self.Guid);
				if (figure != null)
				{
					data.Set("name", figure.Query("name"));
					data.Set("dist", figure.Query("dist"));
					data.Set("icon", figure.Query("icon"));
					data.Set("level", figure.QueryInt("level", 1));
					data.Set("active", self.Active);
					return data;
				}
			}
			data.Set("name", self.Name);
			data.Set("dist", self.Dist);
			data.Set("icon", self.Icon);
			data.Set("level", self.Level);
			data.Set("active", self.Active);
			return data;
		}

		public static DData GetMatchList(this LegionWarTeamContainer self, string guid)
		{
			// Entries are removed from the MatchList list as it is read, pairing each team with
			// its enemy. position stays 9999 when guid is in no entry, and "s" is 1 only when guid
			// is on the rhs side.
			self.RefreshMatch();
			var teams = self.MatchList;
			var position = 9999;
			var status = 0;
			var j = 0;
			var mu = new List<DData>(teams.Count / 2 + 1);
			while (teams.Count > 0)
			{
				var lhs = teams[0];
				teams.RemoveAt(0);
				// Teams without an enemy, or whose enemy is not found, form a single-team entry.
				var rhs = string.IsNullOrEmpty(lhs.Enemy) ? null : self.GetTeam(lhs.Enemy);
				if (rhs == null)
				{
					mu.Add(new DData("lhs", lhs.ExportToClient()));
					if (lhs.Guid == guid)
					{
						position = j;
					}
					j++;
					continue;
				}
				// Removing the enemy keeps the pair from being listed a second time when its turn
				// would come. Example: [A vs B, B vs A, C] gives [(A,B), (C)]; guid B yields mine
				// 0 with s 1, and guid C yields mine 1 with s 0.
				teams.Remove(rhs);
				if (lhs.Guid == guid)
				{
					position = j;
				}
				else if (rhs.Guid == guid)
				{
					status = 1;
					position = j;
				}
				j++;
				mu.Add(new DData("lhs", lhs.ExportToClient(), "rhs", rhs.ExportToClient()));
			}
			return new DData("list", mu.ToArray(), "mine", position, "s", status);
		}

		#endregion

		#region LegionAid

		public static bool IsAid(this Legion self, string guid)
		{
			return self.Aids.Contains(guid);
		}

		public static LegionAid GetAid(this Legion self, string guid)
		{
			return self.Aids.Query<LegionAid>(guid);
		}

		public static bool HasAid(this Legion self, string role, int type)
		{
			// Linear scan; true on the first aid matching both player and type.
			foreach (LegionAid aid in self.Aids.Values)
			{
				if (aid.PlayerGuid == role && aid.AidType == type)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 根据玩家和类型查询是否有对应的互助信息
		/// </summary>
		/// <param name="type">1-科技 2-修理</param>
		public static LegionAid GetAid(this Legion self, string playerGuid, int type)
		{
			// Returns the first matching aid, or null.
			foreach (LegionAid aid in self.Aids.Values)
			{
				if (aid.PlayerGuid == playerGuid && aid.AidType == type)
				{
					return aid;
				}
			}
			return null;
		}

		//返回当前互助信息，用于通知其他成员
		//角色退出军团的时候需要调用
		public static DData QuitAids(this Legion self, string guid)
		{
			// Only types 1 and 2 are collected. Each found aid's data is copied into the result
			// under its key and removed from the legion; the result is null when the role had
			// neither.
			LegionAid tech = GetAid(self, guid, 1);
			LegionAid repair = GetAid(self, guid, 2);
			if (tech == null && repair == null)
			{
				return null;
			}
			DData data = new DData(2);
			if (tech != null)
			{
				data.Set(tech.Guid, tech.GetDData());
				self.Aids.Remove(tech.Guid);
			}
			if (repair != null)
			{
				data.Set(repair.Guid, repair.GetDData());
				self.Aids.Remove(repair.Guid);
			}
			return data;
		}

		//包含参数验证，成员加入军团成功，需要更新自己的互助信息
		public static void JoinAids(this Legion self, DData aidInfo)
		{
			if (aidInfo == null || aidInfo.Count == 0)
			{
				return;
			}
			// Entries are skipped when their type p2 is 2 and the legion level is below 1, when
			// the p1 config is missing, or when p5 has reached the config's Times and ct is not
			// today. Example: Times 5, p5 5 and ct from yesterday is dropped; the same entry
			// created today is kept.
			foreach (KeyValuePair<string, object> pair in aidInfo)
			{
				DData item = pair.Value as DData;
				if (item.QueryInt("p2") == 2 && self.Level < 1)
				{
					continue;
				}

				LegionAidConfig conf = LegionAidConfigCategory.Instance.Get(item.QueryInt("p1"));
				if (conf == null)
				{
					continue;
				}
				if (item.QueryInt("p5") >= conf.Times && !DateMgr.Game.IsSameDay(item.QueryLong("ct")))
				{
					continue;
				}
				self.Aids.New(pair.Key, item);
			}
		}

		#endregion

		#region LegionApplicant

		public static bool IsApplicant(this Legion self, string guid)
		{
			return self.Applicants.Contains(guid);
		}

		public static bool IsApplicant(this Legion self, Role role)
		{
			return self.Applicants.Contains(role.Guid);
		}

		public static int GetOfflineTimeAgo(this LegionApplicant self)
		{
			// When the applicant is online (no offline stamp, or offline before online) the result
			// is lastOnline - now, zero or negative. Otherwise it is the seconds since going
			// offline.
			long lotime = self.LastOfflineTime;
			long lotime2 = self.LastOnlineTime;
			if (lotime <= 0 || lotime < lotime2)
			{
				return (int)(lotime2 - DateMgr.Game.Now);
			}
			return (int)(DateMgr.Game.Now - lotime);
		}

		#endregion

		#region LegionBoss

		/// <summary>
		/// 取得指定难度的单次伤害排名的奖励
		/// </summary>
		public static int[] GetRewardArray(this LegionBoss self, int difficulty, int rank)
		{
			LegionBossConfig config = LegionBossConfigCategory.Instance.GetConfig(difficulty);
			int index = 0;
			// Takes the first rank band with Upper ≤ rank ≤ Lower, where Lower 0 means open-ended.
			// Example: bands 1–1, 2–10 and 11–0 put rank 15 in the third. Because of the break,
			// the order of Values decides overlapping bands, and a rank matching no band uses
			// MaxId.
			foreach (LegionBossRankConfig rankConfig in LegionBossRankConfigCategory.Instance.Values)
			{
				if (rank >= rankConfig.Upper && (rank <= rankConfig.Lower || rankConfig.Lower == 0))
				{
					index = rankConfig.Id;
					break;
				}
			}
			if (index == 0)
			{
				index = LegionBossRankConfigCategory.Instance.MaxId;
			}
			return config.GetRankReward(index);
		}

		//返回值：key-奖励唯一ID value-道具ID,数量
		public static List<BonusInfo> GetReward(this LegionBoss self, int difficulty, int rank)
		{
			int[] rewards = self.GetRewardArray(difficulty, rank);
			var bonusInfos = new List<BonusInfo>(rewards.Length / 2);
			// The reward array is read as (item id, count) pairs, so it needs an even length.
			for (int i = 0; i < rewards.Length; i += 2)
			{
				bonusInfos.Add(BonusInfo.Build(rewards[i], rewards[i + 1]));
			}
			return bonusInfos;
		}
		
		public static int[] GetKillerRewardArray(this LegionBoss self, int difficulty)
		{
			// Kill reward array for the difficulty, in the same pair layout.
			return LegionBossConfigCategory.Instance.GetConfig(difficulty).KillReward;
		}

		//返回值: key-奖励唯一ID value-道具ID,数量
		public static List<BonusInfo> GetKillerReward(this LegionBoss self, int difficulty)
		{
			int[] rewards = self.GetKillerRewardArray(difficulty);
			// Same pair decoding as GetReward, applied to the kill reward.
			var bonusInfos = new List<BonusInfo>(rewards.Length / 2);
			for (int i = 0; i < rewards.Length; i += 2)
			{
				bonusInfos.Add(BonusInfo.Build(rewards[i], rewards[i + 1]));
			}
			return bonusInfos;
		}

		#endregion

		#region LegionSetting

		public static LegionMember GetLeader(this Legion self)
		{
			// Returns null when Profile.Leader does not name a current member.
			return self.GetMember(self.Profile.Leader);
		}

		public static bool IsRenameCooling(this Legion self)
		{
			// Renaming is locked for 1800 seconds after RenameTime; the matching countdown turns
			// negative once that window is over.
			return DateMgr.Game.Now < self.Profile.RenameTime + 1800;
		}

		public static long GetRenameCountdown(this Legion self)
		{
			return self.Profile.RenameTime + 1800 - DateMgr.Game.Now;
		}

		public static bool IsSloganCooling(this Legion self)
		{
			// Same 1800-second rule for the slogan, measured from SloganTime.
			return DateMgr.Game.Now < self.Profile.SloganTime + 1800;
		}

		public static long GetSloganCountdown(this Legion self)
		{
			return self.Profile.SloganTime + 1800 - DateMgr.Game.Now;
		}

		public static bool HasIcon(this Legion self, int classId)
		{
			// False for unknown ids; otherwise the config's own unlock rule for this legion
			// decides.
			FigureItemConfig conf = FigureItemConfigCategory.Instance.Get(classId);
			return conf != null && conf.IsUnlock(self);
		}

		//是否已经领取过某个军团Icon的奖励
		public static bool CheckBonusIcon(this Legion self, int classId)
		{
			// Flag index is classId - 38001, so 38001 maps to bit 0 and 38005 to bit 4.
			return LegionProfile.IconFlags.Check(self.Profile, classId - 38001);
		}

		public static void SetBonusIcon(this Legion self, int classId, bool got = true)
		{
			LegionProfile.IconFlags.Set(self.Profile, classId - 38001, got);
		}

		#endregion

		public static int GetTotalActive(this Legion self)
		{
			// Sums the lifetime activity of all current members into an int.
			int total = 0;
			foreach (LegionMember member in self.Members.Values)
			{
				total += member.TotalActive;
			}
			return total;
		}

		public static string CheckDismiss(this Legion self)
		{
			// Returns a localization key for the blocking reason, or null when dismissal is
			// allowed. The war check applies only when one member remains.
			if (self.MemberCount == 1 && self.HasPlayingWar())
			{
				return "Legion_War_In_Battle_Error";
			}
			if (self.HasPlayingWildRoar())
			{
				return "Legion_WildRoar_In_Battle_Error";
			}
			return null;
		}

		public static bool IsJoinWar(this Legion self)
		{
			// True between a war being scheduled (BalanceTime set) and BalanceLegionWar marking it
			// settled.
			return self.LegionWar.BalanceTime > 0 && !self.LegionWar.IsBalance;
		}

		public static bool HasPlayingWar(this Legion self)
		{
			return self.LegionWar.BalanceTime > 0 && !self.LegionWar.IsBalance;
		}

		public static bool HasPlayingWildRoar(this Legion self, string guid)
		{
			bool playDay = false;
			int todayOfWeek = DateMgr.Game.GetDayOfWeek();
			// In cross mode only the configured play days count; otherwise the unlock day counts
			// as well. Off a play day, or outside the play state, the result is false.
			if (WildRoarComponentSystem.IsCross(SingleComponent<WildRoarComponent>.Instance, 0))
			{
				playDay = WildRoarConfig.PlayDays.Contains(todayOfWeek);
			}
			else
			{
				playDay = todayOfWeek == SingleComponent<WildRoarComponent>.Instance.UnlockDay || WildRoarConfig.PlayDays.Contains(todayOfWeek);
			}
			if (!playDay)
			{
				return false;
			}

			if (!WildRoarState.IsPlay(SingleComponent<WildRoarComponent>.Instance.Data.Profile.State))
			{
				return false;
			}

			// A one-member legion counts as playing once the day and state checks pass. Otherwise
			// it is true only when guid is the single participant.
			if (self.MemberCount == 1)
			{
				return true;
			}

			if (self.LegionWildRoarInfo.Members == null || self.LegionWildRoarInfo.Members.Count == 0)
			{
				return false;
			}

			if (self.LegionWildRoarInfo.Members.Count == 1 && self.LegionWildRoarInfo.Members.Contains(guid))
			{
				return true;
			}

			return false;
		}

		public static bool HasPlayingWildRoar(this Legion self)
		{
			// True whenever the participant set has at least one entry.
			if (self.LegionWildRoarInfo.Members == null || self.LegionWildRoarInfo.Members.Count == 0)
			{
				return false;
			}
			return true;
		}
		
		public static bool HasBalanceBox(this LegionWarInfo self)
		{
			// A settled war offers the box unless it was settled as a bye.
			return self.IsBalance && !self.Bye;
		}

		public static bool IsInactive(this Legion self)
		{
			// Two or more missed wars mark the legion inactive.
			return self.LegionWar.MissTimes >= 2;
		}

		public static bool IsFull(this Legion self)
		{
			// The capacity comes from the MemberNum of the current level's config.
			return self.MemberCount >= self.GetMaxMembers();
		}
		public static int GetMaxMembers(this Legion self)
		{
			return LegionLevelConfigCategory.Instance.Get(self.Level).MemberNum;
		}

		public static bool IsMember(this Legion self, string guid)
		{
			return self.Members.Contains(guid);
		}

		//军团成员
		public static bool IsMember(this Legion self, Role role)
		{
			return self.Members.Contains(role.Guid);
		}

		public static bool IsLeader(this Legion self, Role role)
		{
			return self.IsLeader(role.Guid);
		}

		public static bool IsLeader(this Legion self, string guid)
		{
			LegionMember member = self.GetMember(guid);
			return member != null && member.IsLeader();
		}

		public static bool IsLeader(this LegionMember self)
		{
			return self.Post == 50;
		}

		public static bool IsViceLeader(this Legion self, Role role)
		{
			return self.IsViceLeader(role.Guid);
		}

		public static bool IsViceLeader(this Legion self, string guid)
		{
			LegionMember member = self.GetMember(guid);
			return member != null && member.IsViceLeader();
		}

		public static bool IsViceLeader(this LegionMember self)
		{
			return self.Post == 40;
		}

		public static int GetPost(this Legion self, string guid)
		{
			LegionMember member = self.GetMember(guid);
			return member != null ? member.Post : 0;
		}

		public static LegionMember GetMember(this Legion self, string guid)
		{
			return self.Members.Query<LegionMember>(guid);
		}

		//军团权限管理
		//检索是否允许人员进行某些行为
		public static bool IsPermit(this Legion self, object role, int privilege, int targetPost = 0)
		{
			string guid = null;
			// Accepts either a Role or a guid string; any other object gives a null guid, which is
			// passed on to the string overload.
			if (role is Role legion)
			{
				guid = legion.Guid;
			}
			else if (role is string text)
			{
				guid = text;
			}
			return self.IsPermit(guid, privilege, targetPost);
		}
		
		public static bool IsPermit(this Legion self, string role, int privilege, int targetPost = 0)
		{
			LegionMember member = self.GetMember(role);
			if (member == null)
			{
				return false;
			}
			return member.IsPermit(privilege, targetPost);
		}

		public static bool IsPermit(this Role self, Legion legion, int privilege, int targetPost = 0)
		{
			// A null or empty legion denies every privilege.
			if (legion == null || legion.IsEmpty)
			{
				return false;
			}
			return legion.IsPermit(self, privilege, targetPost);
		}

		public static bool IsPermit(this LegionMember self, int privilege, int targetPost = 0)
		{
			int post = self.Post;
			// Two checks must both pass: the post has the privilege, and the actor's post is
			// strictly above the target's. Example: a post-40 member may act on post 0 but not on
			// another post 40.
			if (!LegionPrivilege.IsPermit(post, privilege))
			{
				return false;
			}
			return post > targetPost;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static int GetOfflineTimeAgo(this LegionMember self)
		{
			return self.GetOfflineTimeAgo(DateMgr.Game.Now);
		}
		
		public static int GetOfflineTimeAgo(this LegionMember self, long time)
		{
			long lotime = self.LastOfflineTime;
			long lotime2 = self.LastOnlineTime;
			//最后一次在线，或者最近在线
			if (lotime <= 0 || lotime <= lotime2)
			{
				return (int)(lotime2 - time);
			}
			//最后一次离线时间
			return (int)(time - lotime);
		}

		public static bool CanBeImpeach(this LegionMember self, int post)
		{
			int secs = 0;
			// The threshold follows the post argument, not self.Post: 259200 seconds for 40,
			// 432000 for other posts, and post 50 can never be impeached.
			switch (post)
			{
				case 40:
					secs = 259200;
					break;
				case 50:
					return false;
				default:
					secs = 432000;
					break;
			}
			return self.GetOfflineTimeAgo() >= secs;
		}

		#region 据点

		public static bool IsPoint(this Legion self, string guid)
		{
			return self.Points.Contains(guid);
		}

		public static LegionPoint GetPoint(this Legion self, string guid)
		{
			return self.Points.Query<LegionPoint>(guid);
		}

		public static LegionPoint GetPoint(this Legion self, int id)
		{
			// Linear search by PointId; returns null when no point has that id.
			foreach (var kv in self.Points)
			{
				LegionPoint point = (LegionPoint) kv.Value;
				if (point.PointId == id)
				{
					return point;
				}
			}
			return null;
		}

		public static DData GetRandomRobot(this LegionPoint self, TeamType teamType)
		{
			return GetRandomRobot(self.Guid, self.Power, teamType);
		}
		
		public static DData GetRandomRobot(string guid, long power, TeamType teamType)
		{
			DData team = new DData();
			// Levels, qualities and counts come from the war level config chosen by power.
			LegionWarLevelConfig conf = LegionWarLevelConfigCategory.Instance.GetConfig(power);
			int castleLv = conf.CastleLv;
			int guardLv = conf.GuardLv;
			int chargerLv = conf.ChargerLv;
			int guardQuality = conf.GuardQuality;
			int chargerQuality = conf.ChargerQuality;
			List<DData> slotInfos = new List<DData>();
			using RandomX random = RandomX.Get(RadixHelper.UID(guid) + (int) teamType);
			// Slot 10000 holds unit 90001 at the castle level; slots 301, 304 and 302 take one
			// random pick each from the robot army, armor and turret tables.
			slotInfos.Add(new DData(
				"Slot", 10000,
				"UnitId", 90001,
				"Level", castleLv));
			team.Add("Shape", CommonConfig.RobotShape[random.Next(CommonConfig.RobotShape.Length)]);
			slotInfos.Add(SingleComponent<SlotHelper>.Instance.BuildSlot(301, CommonConfig.RobotArmy[random.Next(CommonConfig.RobotArmy.Length)], castleLv, conf.ArmyQuality));
			slotInfos.Add(SingleComponent<SlotHelper>.Instance.BuildSlot(304, CommonConfig.RobotArmor[random.Next(CommonConfig.RobotArmor.Length)], castleLv, conf.ArmorQuality));
			slotInfos.Add(SingleComponent<SlotHelper>.Instance.BuildSlot(302, CommonConfig.RobotTurret[random.Next(CommonConfig.RobotTurret.Length)], castleLv, conf.TurretQuality));

			List<int> ids = new List<int>();
			ids = UnitConfigCategory.Instance.GetUnitIdList(UnitType.Guard, Quality.Orange);
			// Walking backwards lets RemoveAt drop robot-disabled units without shifting indices
			// that have not been visited yet.
			for (int i = ids.Count - 1; i >= 0; i--)
			{
				if (UnitConfigCategory.Instance.GetRobotDisable(ids[i]))
				{
					ids.RemoveAt(i);
				}
			}
			// Picks GuardNum distinct indices from the filtered list; the i-th pick goes into
			// GuardRoboteSlot[i].
			int[] first = random.SelectNFromM(ids.Count, conf.GuardNum);
			for (int i = 0; i < first.Length; i++)
			{
				int level = guardLv;
				int quality = guardQuality;
				slotInfos.Add(new DData(
					"Slot", GlobalConstant.GuardRoboteSlot[i],
					"UnitId", ids[first[i]],
					"Level", level,
					"Quality", quality,
					"HolyItemLv", conf.HolyItemLv));
			}
			ids.Clear();
			ids = UnitConfigCategory.Instance.GetUnitIdList(UnitType.Charger, Quality.Orange);
			for (int i = ids.Count - 1; i >= 0; i--)
			{
				if (UnitConfigCategory.Instance.GetRobotDisable(ids[i]))
				{
					ids.RemoveAt(i);
				}
			}

			// Chargers follow the same filtering and distinct-pick steps as guards, using
			// ChargerRoboteSlot.
			int[] second = random.SelectNFromM(ids.Count, conf.ChargerNum);
			for (int i = 0; i < second.Length; i++)
			{
				int level = chargerLv;
				int quality = chargerQuality;
				slotInfos.Add(new DData(
					"Slot", GlobalConstant.ChargerRoboteSlot[i],
					"UnitId", ids[second[i]],
					"Level", level,
					"Quality", quality,
					"HolyItemLv", conf.HolyItemLv));
			}

			// 机器人头像储存
			team.Add("Icon", 30001);

			team.Add("TeamType", TeamType.Robot);
			team.Add("SlotInfos", slotInfos);
			team.Add("ConfigId", conf.Id);
			return new DData("team", team);
		}

		//此处不适合主动更新据点数据
		public static int GetPointPlayerCount(this Legion self)
		{
			int count = 0;
			// Counts only non-robot points.
			foreach (LegionPoint point in self.Points.Values)
			{
				if (!point.IsRobot)
					count++;
			}
			return count;
		}

		#endregion

		#region LegionRedPacket

		public static bool IsRedPacket(this Legion self, string guid)
		{
			return self.RedPackets.Contains(guid);
		}

		public static LegionRedPacket GetRedPacket(this Legion self, string guid)
		{
			return self.RedPackets.Query<LegionRedPacket>(guid);
		}

		/// <summary>
		/// 领取红包算法，参与玩家随机,发红包的人手气独立随机
		/// 已经领取过的玩家不能参与随机
		/// </summary>
		public static int RandomAndSetRedPacketReward(this Legion self, LegionRedPacket redPacket, string roleGuid)
		{
			// The candidate slots come from the packet's random config, and PlayerData maps each
			// claimer's guid to the slot index they received.
			var randomList = LegionRedPacketRandomConfigCategory.Instance.Get(redPacket.RandomId).GetRandomList();
			int reward = 0;
			DData playerData = redPacket.PlayerData;

			//发红包的玩家首次打开
			if (roleGuid == redPacket.PlayerGuid && playerData.Count == 0)
			{
				// The sender's first open, before anyone has claimed, draws uniformly from the
				// first min(5, slot count) slots.
				reward = RandomX.I.Next(Math.Min(5, randomList.Count));
			}
			else
			{
				// Every other claim weights unclaimed slots 1 and claimed slots 0. Example: 10
				// slots with 2 and 7 taken leave weights summing to 8, so only the 8 free slots
				// can be drawn.
				int[] helper = new int[randomList.Count];
				for (int i = 0; i < randomList.Count; i++)
				{
					helper[i] = 1;
				}
				foreach (string key in playerData.Keys)
				{
					helper[playerData.QueryInt(key)] = 0;
				}
				reward = RandomX.I.Select(helper, helper.Length - playerData.Count);
			}

			redPacket.PlayerData.Set(roleGuid, reward);
			// Reassigning PlayerData to itself runs its setter, which the in-place Set above does
			// not.
			redPacket.PlayerData = redPacket.PlayerData;
			return reward;
		}

		#endregion

		#region LegionDaily

		public static void Update(this Legion self)
		{
			int now = DateMgr.Game.Now;
			// Daily runs before weekly, each with the same timestamp.
			self.UpdateDaily(now);
			self.UpdateWeekly(now);
		}

		private static bool Update(this LegionDailyData self, long time, bool force = false)
		{
			// Resets the data and stores the new local day when the day differs from the stored
			// one, or when force is set; returns true only when it reset.
			int day = DateMgr.Game.GetLocalDay(time);
			if (false == (day == self.Day) || force)
			{
				self.Clear();
				self.Day = day;
				return true;
			}
			return false;
		}

		public static void UpdateDaily(this Legion self, long now, bool force = false)
		{
			if (self.Daily.Update(now, force))
			{
				self.OnUpdateDaily(force);
			}
		}
		
		//刷新当日互助信息
		private static void OnUpdateDaily(this Legion self, bool force = false)
		{
			// Members go first so their DailyActive is totalled before being cleared. Aids, the
			// "p2", "p3" and "p4" logs, red packets and the bargain follow.
			self.Members.OnDaily(force);
			self.Aids.OnDaily();
			SingleComponent<LegionComponent>.Instance.GetLogHandler("p2")?.Clear(self, self.Guid);
			SingleComponent<LegionComponent>.Instance.GetLogHandler("p3")?.Clear(self, self.Guid);
			SingleComponent<LegionComponent>.Instance.GetLogHandler("p4")?.Clear(self, self.Guid);
			self.RedPackets.OnDaily();
			self.BargainInfo.OnDaily();
		}

		private static void OnDaily(this LegionMembers self, bool force = false)
		{
			int donate = 0;
			int active = 0;

			// 清理成员的记录
			foreach (LegionMember member in self.Values)
			{
				if (member.DailyActive > 0)
				{
					donate++;
				}
				active += member.DailyActive;
				member.DailyExp = 0;
				member.DailyActive = 0;
			}

			UpdateActive(self.Domain, donate, active);
		}

		/// <summary>
		/// Calls to this method are compiled only when the SERVER symbol is defined. Example: with
		/// yesterday at 300 and today's total at 500, ThirdDayActive becomes 300 and
		/// YesterdayActive 500.
		/// </summary>
		[Conditional("SERVER")]
		private static void UpdateActive(Legion legion, int donate, int active)
		{
			legion.Boss.DonateBuff = donate;
			legion.Profile.ThirdDayActive = legion.Profile.YesterdayActive;
			legion.Profile.YesterdayActive = active;
		}

		//刷新当日互助信息
		private static void OnDaily(this LegionAids self)
		{
			List<string> expired = null;
			// Expired keys are collected first and removed after the loop, since removing while
			// enumerating Values would break the enumeration.
			foreach (LegionAid aid in self.Values)
			{
				if (aid.OnDaily())
				{
					expired ??= new List<string>();
					expired.Add(aid.Guid);
				}
			}
			if (expired != null)
			{
				foreach (string guid in expired)
				{
					self.Remove(guid);
				}
			}
		}

		//更新当日任务信息，完成的发送邮件
		private static bool OnDaily(this LegionAid self)
		{
			// A true result removes the aid. A missing config removes it straight away.
			LegionAidConfig conf = LegionAidConfigCategory.Instance.Get(self.AidID);
			if (conf == null)
			{
				return true;
			}
			// Progress is capped at Times; dis is the part not yet rewarded. Fully rewarded aids
			// are removed; otherwise today's progress resets.
			int fix = Math.Min(self.AidProgress, conf.Times);
			int dis = fix - self.RewardProgress;
			//该项任务已领取所有奖励,次日清空，跨天的话清理
			if (dis <= 0 && fix >= conf.Times)
			{
				return true;
			}

			self.TodayProgress = 0;

			//重置进度
			if (conf.Type == 2 && fix < conf.Times)
			{
				return false;
			}

			if (dis <= 0)
			{
				return true;
			}
			//跳过当次
			int count = dis * conf.Count / (conf.Times);
			if (count <= 0)
			{
				return true;
			}

			BonusInfo bonusInfo = BonusInfo.Build(conf.ItemId, count);

			//通过留言邮件发送
			MailComponentSystem.Post(Mail.Personal.Create(Mail_LegionAidTitle, Mail.Localize(Mail_LegionAidContent)).SetAttach(bonusInfo, "军团互助").SetSendTime(DateMgr.Game.GetDayStartTime()), self.PlayerGuid);
			return true;
		}

		private static readonly string Mail_LegionAidTitle = Mail.Localize(nameof(Mail_LegionAidTitle));
		private static readonly string Mail_LegionAidContent = nameof(Mail_LegionAidContent);

		private static void OnDaily(this LegionRedPackets self)
		{
			List<string> expired = null;
			foreach (LegionRedPacket redPacket in self.Values)
			{
				var redPacketDay = DateMgr.Game.GetDayStartTime(redPacket.CreateTime);
				var packetDay = DateMgr.Game.GetDayStartTime();
				//红包有效期必须为6天, 红包领取完了次日清理
				if (redPacket.PlayerData.Count >= 10 || redPacketDay <= packetDay - 432000)
				{
					expired ??= new List<string>();
					expired.Add(redPacket.Guid);
				}
			}
			if (expired != null)
			{
				foreach (string guid in expired)
				{
					self.Remove(guid);
				}
			}
		}

		#region legion bargain

		//更新当日砍价信息
		private static bool OnDaily(this LegionBargainInfo self)
		{
			// Zeroing yesterday's gift weight keeps it from being chosen again, as long as another
			// gift in this level's table has weight.
			Dictionary<int, int> keys = LegionBargainConfigCategory.Instance.GetKeysByLevel(self.Domain.Level);
			// 如果存在原来的奖励, 玩家则不会参与砍价
			if (keys.ContainsKey(self.GiftId))
			{
				keys[self.GiftId] = 0;
			}
			self.GiftId = RandomX.I.Select(keys);
			// A zero result from the weighted pick falls back to gift 1 and logs the level.
			if (self.GiftId == 0)
			{
				self.GiftId = 1;
				Log.Error($"随机错误id，等级{self.Domain.Level}");
			}

			LegionBargainConfig conf = LegionBargainConfigCategory.Instance.Get(self.GiftId);
			//清理砍价状态
			self.BuyCost = conf.Price;
			if (self.BargainData == null)
			{
				self.BargainData = new DData();
			}
			else
			{
				self.BargainData.Clear();
				self.BargainData = self.BargainData;
			}
			return true;
		}

		#endregion

		#endregion

		#region LegionWeekly

		private static bool Update(this LegionWeeklyData self, long time, bool force = false)
		{
			// Same reset rule as the daily data, keyed by local week.
			int week = DateMgr.Game.GetLocalWeek(time);
			if (false == (week == self.Week) || force)
			{
				self.Clear();
				self.Week = week;
				return true;
			}
			return false;
		}

		//跨服周排名奖励不影响原服军团数据，为保证网关下发数据一致,需要同步刷新原服
		public static void UpdateWeekly(this Legion self, long time, bool force = false)
		{
			// OnUpdateWeekly runs only when the week actually changed or force was set.
			if (self.Weekly.Update(time, force))
			{
				self.OnUpdateWeekly();
			}
		}

		private static void OnUpdateWeekly(this Legion self)
		{
		}

		#endregion
	}
}
