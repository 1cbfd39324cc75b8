using System;

namespace ETModel
{
    /// <summary>
    /// One account, kept under its game account ("account@channel") as Index. The keys written by
    /// the account server (account, password, userId, appId, channelId, token, tokent, idCard,
    /// rname) and the client's device keys named by the reports (ta_osid, ta_mac, ta_devId,
    /// ta_devModel) and the chat ban the login server sets (b_chat, b_chatt) are read as they are;
    /// the other keys are this file's own.
    /// </summary>
    public class User : DDirtyObject
    {
        protected User(string index, DData data, bool markAsDirty) : base(index, data, markAsDirty) { }

        public static User Restore(string index, DData data, bool markAsDirty)
        {
            return new User(index, data, markAsDirty);
        }

        public string Account => GetString("account");
        public string Password => GetString("password");
        public string UserId => GetString("userId");
        public int AppId => GetInt("appId");
        public int ChannelId => GetInt("channelId");

        public string Channel => ChannelHelper.GetChannel(Index);
        public GameChannel ChannelType => Index.GetChannelType();

        /// <summary>
        /// Set from the login, not stored.
        /// </summary>
        public int ClientType { get; set; }

        public string Token { get => GetString("token"); set => SetString("token", value); }
        public long TokenTime { get => GetLong("tokent"); set => SetLong("tokent", value); }

        public string IDCard { get => GetString("idCard"); set => SetString("idCard", value); }
        public string RealName { get => GetString("rname"); set => SetString("rname", value); }

        /// <summary>
        /// An account with an identity card has passed real-name checks.
        /// </summary>
        public bool IsAutiAddicationAuth => !string.IsNullOrEmpty(IDCard);

        /// <summary>
        /// Eighteen or older by the birth date in the identity card (characters 7 to 14, yyyyMMdd).
        /// </summary>
        public bool IsAdult
        {
            get
            {
                var idCard = IDCard;
                if (string.IsNullOrEmpty(idCard))
                {
                    return false;
                }
                var birth = DateTime.ParseExact(idCard.Substring(6, 8), "yyyyMMdd", null);
                return birth.AddYears(18) <= DateMgr.Game.GetDate();
            }
        }

        public bool IsLimitReview => GetBoolean("limitReview");

        public string OSType => GetString("ta_osid");
        public string MacAddress => GetString("ta_mac");
        public string DeviceId => GetString("ta_devId");
        public string DeviceModel => GetString("ta_devModel");
        public string OSVersion => GetString("ta_osv");
        public string Manufacturer => GetString("ta_manu");
        public string UniqueId => GetString("ta_uid");
        public string Imei => GetString("ta_imei");
        public string AdvertId => GetString("ta_adid");
        public string Media => GetString("media");

        public int BlockTime { get => GetInt("blockt"); set => SetInt("blockt", value); }
        public string BlockTips { get => GetString("blocks"); set => SetString("blocks", value); }

        /// <summary>
        /// Zero is no ban, a negative time a ban for ever, otherwise the ban ends at that time.
        /// </summary>
        public int BanChatTime { get => GetInt("b_chatt"); set => SetInt("b_chatt", value); }
        public string BanChatTips { get => GetString("b_chat"); set => SetString("b_chat", value); }
        public bool IsBanChat
        {
            get
            {
                var time = BanChatTime;
                return time < 0 || time > DateMgr.Game.Now;
            }
        }

        /// <summary>
        /// The game server and the player the account is logged in as; zero when offline.
        /// </summary>
        public int LoginDist { get => GetInt("ldist"); set => SetInt("ldist", value); }
        public long LoginPlayer { get => GetLong("lplayer"); set => SetLong("lplayer", value); }
        public bool IsOnline => LoginPlayer != 0;

        /// <summary>
        /// Seconds online today and the amount charged this month, for the anti-addiction rules.
        /// </summary>
        public int DailyOnline { get => GetInt("donline"); set => SetInt("donline", value); }
        public int MonthlyCharge { get => GetInt("mcharge"); set => SetInt("mcharge", value); }
        public long LastUpdateTime { get => GetLong("utime"); set => SetLong("utime", value); }

        /// <summary>
        /// Starts the daily and monthly counts again once now falls in another day or month than
        /// the last update.
        /// </summary>
        public void Update(long now)
        {
            var last = LastUpdateTime;
            if (!DateMgr.Game.IsSameDay(last, now))
            {
                DailyOnline = 0;
            }
            if (!DateMgr.Game.IsSameMonth(last, now))
            {
                MonthlyCharge = 0;
            }
        }

        public string GetStringOrEmpty(string key)
        {
            return GetString(key) ?? string.Empty;
        }

        /// <summary>
        /// The account as sent to a game server: everything but the password.
        /// </summary>
        public DData ExportForUser()
        {
            var data = Dump();
            data.Remove("password");
            return data;
        }
    }
}
