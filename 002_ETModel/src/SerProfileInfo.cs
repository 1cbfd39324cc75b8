/*
 * Keeps a player's server-side profile as values in the keyed store inherited from IRoleObject,
 * with each property reading one short key and falling back to a default when the key is absent.
 * Login-block and chat-ban each keep an end time plus a reason, where 0 means none and a negative
 * time means permanent. Numbered counters and numbered on/off flags live in shared static
 * FragmentValue and BitFlagValue helpers, which are handed this object on every call. Deleted mail
 * ids pile up in a list until GetDeletedMails returns it and clears the key.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;

namespace ETModel
{
	public class SerProfileInfo : IRoleObject
	{
		public override string DataKey => "sp";

		/// <summary>
		/// Per-type counters of race tower battles, reached only through AddRaceTowerTimes and
		/// GetRaceTowerTimes below.
		/// </summary>
		static readonly FragmentValue s_RaceTower = new FragmentValue("ft_r", 16);// 记录武道会战斗次数
		/// <summary>
		/// Numbered status flags; numbers 1 and 2 are taken by GiftFirstFail and IsEmallPushed, so
		/// new statuses need other numbers.
		/// </summary>
		static readonly BitFlagValue s_StatusFlags = new BitFlagValue("sf", 1);
		static readonly BitFlagValue s_FixFlags = new BitFlagValue("fix", 1);
		static readonly FragmentValue s_EmallValue = new FragmentValue("0m", 5);// 记录武道会邮件
		static readonly BitFlagValue s_CodeFlags = new BitFlagValue("code", 1);

		public SerProfileInfo(DDomain domain, DData db) : base(domain, db, true, true) { }

		public long EveryoneMailVersion { get => GetLong("ver_em", 0L); set => SetLong("ver_em", value); }// 群发邮件时间

		public long MailFilterTime { get => GetLong("t_mf", 0); set => SetLong("t_mf", value); }// 邮件精简时间戳

		public List<int> MailDeletedList { get => GetIntList("dl_m"); set => Set("dl_m", value); }// 删除或精简的邮件集合

        public bool IsSandbox { get => GetBoolean("sandbox", false); set => SetBoolean("sandbox", value); }
        public int GmLevel { get => GetInt("gm", 0); set => SetInt("gm", value); }

        public string Account { get => GetString("account", null); set => SetString("account", value); }
        public int Channel { get => GetInt("channel", 0); set => SetInt("channel", value); }
        public int AppId { get => GetInt("appId", 0); set => SetInt("appId", value); }
        public int DistId { get => GetInt("dist", 0); set => SetInt("dist", value); }

        #region 封禁信息
        public long BlockTime { get => GetLong("b_logint", 0L); set => SetLong("b_logint", value); }
        public string BlockReason { get => GetString("b_login", null); set => SetString("b_login", value); }
        public string FirebaseToken { get => GetString("fbt", null); set => SetString("fbt", value); }
        /// <summary>
        /// A time of 0 lifts the block by removing both keys. A positive time is a duration turned
        /// into an absolute end, e.g. Now 1000 and time 600 store 1600. A negative time is stored
        /// unchanged and means permanent.
        /// </summary>
        public void SetBlockLogin(int time, string reason = null)
        {
            if (time == 0)
            {
                Remove("b_login");
                Remove("b_logint");
                return;
            }
            if (time > 0) time += DateMgr.Game.Now;
            BlockTime = time;
            BlockReason = reason;
        }
        public bool IsBlockLogin
        {
            get
            {
                var blockLogin = BlockTime;
                // An unset time of 0 never blocks, a negative time always blocks, and a positive
                // time blocks only while it is still ahead of now; e.g. end 1600 at Now 1700 is no
                // longer blocked.
                return blockLogin != 0 && (blockLogin < 0 || blockLogin > DateMgr.Game.Now);
            }
        }

        public long BanChatTime { get => GetLong("b_chatt", 0L); set => SetLong("b_chatt", value); }
        public string BanChatReason { get => GetString("b_chat", null); set => SetString("b_chat", value); }
        /// <summary>
        /// Works like SetBlockLogin on the chat-ban keys: 0 clears both, a positive duration is
        /// added to now, and a negative value is kept as permanent.
        /// </summary>
        public void SetBanChat(int time, string reason = null)
        {
            if (time == 0)
            {
                Remove("b_chat");
                Remove("b_chatt");
                return;
            }
            if (time > 0) time += DateMgr.Game.Now;
            BanChatTime = time;
            BanChatReason = reason;
        }
        public bool IsBanChat
        {
            get
            {
                var banChat = BanChatTime;
                // Same rule as IsBlockLogin: 0 means no ban, a negative value means permanent, and
                // a positive value bans only until that time has passed.
                return banChat != 0 && (banChat < 0 || banChat > DateMgr.Game.Now);
            }
        }
        #endregion

        #region 经营数据
        // 充值和消耗
        public bool IsRebated { get => GetBoolean("rebate", false); set => SetBoolean("rebate", true); }
        public long GainDiamond { get => GetLong("add_d", 0L); set => SetLong("add_d", value); }
        public long UseDiamond { get => GetLong("use_d", 0L); set => SetLong("use_d", value); }
        #endregion

        public int ChapterFailTimes { get => GetInt("ft_c", 0); set => SetInt("ft_c", value); }
        public int TowerFailTimes { get => GetInt("ft_t", 0); set => SetInt("ft_t", value); }

        public long LastChapterPassTime { get => GetLong("pt_cp", 0L); set => SetLong("pt_cp", value); }	// 战役通关时间记录
        public long LastTowerPassTime { get => GetLong("pt_to", 0L); set => SetLong("pt_to", value); }		// 锁妖塔通关时间记录

        public long RankZoneHeroPower { get => GetLong("hero", 0L); set => SetLong("hero", value); }
        public int GiftCodeTimes { get => GetInt("gc_t", 0); set => SetInt("gc_t", value); }

		#region 竞技场武道会
		/// <summary>
		/// The storage key is looked up in FigureType.RaceHeros by race, so each race keeps its own
		/// power value.
		/// </summary>
		public long GetRankHeroPower(int race) => GetLong(FigureType.RaceHeros[race], 0L);
		public void SetRankHeroPower(int race, long value) => SetLong(FigureType.RaceHeros[race], value);
		/// <summary>
		/// Types 1 to 6 each have their own key; any other value, including 0 and negatives, shares
		/// the single "pt_rt" key.
		/// </summary>
		public void SetLastRaceTowerTime(int type, long time)
        {
			switch (type)
			{
				case 1: SetLong("pt_rt1", time); break;
				case 2: SetLong("pt_rt2", time); break;
				case 3: SetLong("pt_rt3", time); break;
				case 4: SetLong("pt_rt4", time); break;
				case 5: SetLong("pt_rt5", time); break;
				case 6: SetLong("pt_rt6", time); break;
				default: SetLong("pt_rt", time); break;
			}
		}
		/// <summary>
		/// Uses the same key choice as SetLastRaceTowerTime and returns 0 when that type has never
		/// been recorded.
		/// </summary>
		public long GetLastRaceTowerTime(int type)
        {
			return type switch
			{
				1 => GetLong("pt_rt1", 0L),
				2 => GetLong("pt_rt2", 0L),
				3 => GetLong("pt_rt3", 0L),
				4 => GetLong("pt_rt4", 0L),
				5 => GetLong("pt_rt5", 0L),
				6 => GetLong("pt_rt6", 0L),
				_ => GetLong("pt_rt", 0L),
			};
		}
		public void AddRaceTowerTimes(int type) => s_RaceTower.Add(this, type, 1);
		public int GetRaceTowerTimes(int type) => s_RaceTower.Get(this, type);
		#endregion

		#region 限时活动
		public int DailyBossID { get => GetInt("dboss", 0); set => SetInt("dboss", value); }
        public long DailyBossTime { get => GetLong("dbosst", 0L); set => SetLong("dbosst", value); }
        public int RaceTowerTime { get => GetInt("rtowert", 0); set => SetInt("rtowert", value); }
        public int KuroshioBossID { get => GetInt("kuroshis", 0); set => SetInt("kuroshis", value); }
        #endregion

        #region 状态标识符
        public bool GiftFirstFail { get => CheckStatus(1); set => SetStatus(1, value); }
        public bool IsEmallPushed { get => CheckStatus(2); set => SetStatus(2, value); }

        /// <summary>
        /// Each class id keeps an int bit mask under its decimal string as key, with one bit per
        /// stage, so several stages of one class share a single stored value.
        /// </summary>
        public bool IsHeloQualityGiftPush(int classId, int stage) => BitsHelper.CheckBit(GetInt(classId.ToString(), 0), stage);
        public void SetHeroQualityGiftPush(int classId, int stage, bool flag = true)
        {
            // This is a read-modify-write, so other stage bits already stored for the class are
            // kept while one bit changes.
            var key = classId.ToString();
            var value = GetInt(key, 0);
            BitsHelper.SetBit(ref value, stage, flag);
            SetInt(key, value);
        }

        public bool CheckStatus(int no) => s_StatusFlags.Check(this, no);
        public void SetStatus(int no, bool flag = true) => s_StatusFlags.Set(this, no, flag);
        /// <summary>
        /// Returns true only for the call that turns the flag on; if the flag is already set, it
        /// writes nothing and returns false, so callers can run an action once.
        /// </summary>
        public bool TrySetStatus(int no)
        {
            if (s_StatusFlags.Check(this, no)) return false;
            s_StatusFlags.Set(this, no, true);
            return true;
        }

        public bool CheckFixed(int no) => s_FixFlags.Check(this, no);
        public void SetFixed(int no, bool flag = true) => s_FixFlags.Set(this, no, flag);
        /// <summary>
        /// Same once-only check as TrySetStatus, applied to the separate fix flag set.
        /// </summary>
        public bool TrySetFixed(int no)
        {
            if (s_FixFlags.Check(this, no)) return false;
            s_FixFlags.Set(this, no, true);
            return true;
        }
        #endregion

        // 武道会邮件记录
        public int GetEmall(int id) => s_EmallValue.Get(this, id);
        /// <summary>
        /// Sets the counter for one mail id outright, while AddEmall and SubEmall change it by the
        /// given amount, 1 by default.
        /// </summary>
        public void SetEmall(int id, int times) => s_EmallValue.Set(this, id, times);
        public void AddEmall(int id, int times = 1) => s_EmallValue.Add(this, id, times);
        public void SubEmall(int id, int times = 1) => s_EmallValue.Sub(this, id, times);
        public bool IsShareCoded(int id) => s_CodeFlags.Check(this, id);
        public void SetShareCoded(int id, bool flag = true) => s_CodeFlags.Set(this, id, flag);

        public void AddDeletedMail(int id)
        {
            // When no list is stored yet, a new one is created, and the list is always written
            // back so the added id is saved.
            var list = MailDeletedList;
            list ??= new List<int>();
            list.Add(id);
            MailDeletedList = list;
        }

        /// <summary>
        /// Hands over the pending ids and clears the key, so the next call returns null until
        /// AddDeletedMail runs again; it also returns null when nothing is pending.
        /// </summary>
        public List<int> GetDeletedMails()
        {
            var list = MailDeletedList;
            if (list != null) MailDeletedList = null;
            return list;
        }
    }
}
