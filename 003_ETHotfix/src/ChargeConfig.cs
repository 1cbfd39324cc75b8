// ReSharper disable ConvertToNullCoalescingCompoundAssignment
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    /// <summary>
    /// Category of charge products. OnInitialized indexes the rows by ProductId, by QQ2 id and by
    /// Type, and EndInit publishes the category through Instance.
    /// </summary>
    [Config(-1073741568)]
    public class ChargeConfigCategory: ACategory<ChargeConfig>
    {
        #region 单例模式
        public static ChargeConfigCategory Instance;

		/// <summary>
		/// Instance is set only after base.EndInit returns, so it never points at a category that
		/// is still ending its initialization.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
		#endregion

        protected Dictionary<int, int> m_Price2Other;
        protected Dictionary<string, ChargeConfig> m_Products;
        protected Dictionary<string, ChargeConfig> m_OtherProducts;
        protected Dictionary<int, List<ChargeConfig>> m_Type2Config;

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key and ArgumentNullException on a
        /// null key. Every row therefore needs a distinct, non-null ProductId and QQ2 for
        /// initialization to finish.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Price2Other = new Dictionary<int, int>();
            m_Products = new Dictionary<string, ChargeConfig>();
            m_OtherProducts = new Dictionary<string, ChargeConfig>();

            m_Type2Config = new Dictionary<int, List<ChargeConfig>>();
            foreach (var kvp in dict)
            {
                m_Products.Add(kvp.Value.ProductId, kvp.Value);
                CollectionHelper.Add(m_Type2Config, kvp.Value.Type, kvp.Value);
                m_OtherProducts.Add(kvp.Value.QQ2, kvp.Value);
            }
        }

        public string[] GetProducts() => m_Products.Keys.ToArray();
        /// <summary>
        /// Builds the store-side ids by putting ChargeConfig.PRODUCT_PREFIX in front of each local
        /// ProductId, in the same order GetProducts yields the keys. For example, a local id gem1
        /// becomes PRODUCT_PREFIX followed by gem1.
        /// </summary>
        public string[] GetRemoteProducts()
        {
            string[] rmProducts = new string[m_Products.Count];
            int iter = 0;
            foreach (var products in m_Products)
            {
                rmProducts[iter++] = ChargeConfig.ToRemoteProduct(products.Key);
            }
            return rmProducts;
        }

        public ChargeConfig GetProduct(string productId) => m_Products.TryGetValue(productId, out var config) ? config : null;
		public ChargeConfig GetOtherProduct(string productId) => m_OtherProducts.TryGetValue(productId, out var config) ? config : null;
		/// <summary>
		/// Returns the given price itself when no mapping exists for it.
		/// </summary>
		public int GetOtherPrice(int price) => m_Price2Other.TryGetValue(price, out var value) ? value : price;
        /// <summary>
        /// Returns the stored list for the type, or null when no row had that Type; type defaults
        /// to 1.
        /// </summary>
        public List<ChargeConfig> GetCharges(int type = 1) => m_Type2Config.TryGetValue(type, out var list) ? list : null;

        #region IConfigContainer
        public override Type ConfigType => typeof(ChargeConfig);
        public override string ConfigFile => "ChargeConfig";
        #endregion
    }

    /// <summary>
    /// One purchasable product row. Most getters call Initialize first, so columns load lazily,
    /// while LocalShowPrice, Currency and PriceCents are filled in OnInitialized.
    /// </summary>
    public class ChargeConfig: IConfig
    {
        #region 常量
        public const int VipNoMonthCard = 1;
        public const int VipNoSeasonCard = 2;
		public const int MonthCardDay = 30;
		public const int SeasonCardDay = 30;
		public const int VipCardRenewLimit = 10;
        public const int ExploreCardMonthDay = 30;
        public const int ExploreCardWeekDay = 14;
		public const int PerAdsTicket = 6;
		public const int PerVipExp = 10;
		public const int WeekCardDay = 7;
        public const int WeekCardSpan = 518400;
		/// <summary>
		/// 今日充值限额
		/// </summary>
		public const int ChargeDayLimit = 12;
		/// <summary>
		/// 一元
		/// </summary>
		public const int Cents = 100;

		public const string CNY_CT = "CNY";
		public const string CNY_CODE = "￥";
		public const string USD_CT = "USD";
		public const string USD_CODE = "$";
		public const string TWD_CT = "TWD";
		public const string TWD_CODE = "NT$";
		public const string KR_CT = "KRW";
		public const string KR_CODE = "원";
		#endregion

		#region 属性
        /// <summary>
        /// 商品Id
        /// </summary>
        public string ProductId
        { 
            get
            {
                Initialize();
                return m_ProductId;
            }
            protected set => m_ProductId = value;
        }
        /// <summary>
        /// KO区的商品Id
        /// </summary>
        public string KO
        { 
            get
            {
                Initialize();
                return m_KO;
            }
            protected set => m_KO = value;
        }
        /// <summary>
        /// 海外QQ区的商品Id
        /// </summary>
        public string QQ2
        { 
            get
            {
                Initialize();
                return m_QQ2;
            }
            protected set => m_QQ2 = value;
        }
        public bool Disable
        { 
            get
            {
                Initialize();
                return m_Disable;
            }
            protected set => m_Disable = value;
        }
        public int Type
        { 
            get
            {
                Initialize();
                return m_Type;
            }
            protected set => m_Type = value;
        }
        public int Price
        { 
            get
            {
                Initialize();
                return m_Price;
            }
            protected set => m_Price = value;
        }
        public int TWD
        { 
            get
            {
                Initialize();
                return m_TWD;
            }
            protected set => m_TWD = value;
        }
        public int HKD
        { 
            get
            {
                Initialize();
                return m_HKD;
            }
            protected set => m_HKD = value;
        }
        public int KRW
        { 
            get
            {
                Initialize();
                return m_KRW;
            }
            protected set => m_KRW = value;
        }
        public int Score
        { 
            get
            {
                Initialize();
                return m_Score;
            }
            protected set => m_Score = value;
        }
        public int Amount
        { 
            get
            {
                Initialize();
                return m_Amount;
            }
            protected set => m_Amount = value;
        }
        public float[] Multiple
        { 
            get
            {
                Initialize();
                return m_Multiple;
            }
            protected set => m_Multiple = value;
        }
        public int Item
        { 
            get
            {
                Initialize();
                return m_Item;
            }
            protected set => m_Item = value;
        }
        public string Name
        { 
            get
            {
                Initialize();
                return m_Name;
            }
            protected set => m_Name = value;
        }
        public string Desc
        { 
            get
            {
                Initialize();
                return m_Desc;
            }
            protected set => m_Desc = value;
        }
        /// <summary>
        /// ToRemoteProduct and ToLocalProduct read this each time they run. It is a mutable static,
        /// so changing it changes how both methods convert ids from then on.
        /// </summary>
        public static string PRODUCT_PREFIX  = "com.example.game.";
		#endregion

		#region 变量
		protected string m_ProductId;
		protected string m_KO;
		protected string m_QQ2;
		protected bool m_Disable;
		protected int m_Type;
		protected int m_Price;
		protected int m_TWD;
		protected int m_HKD;
		protected int m_KRW;
		protected int m_Score;
		protected int m_Amount;
		protected float[] m_Multiple;
		protected int m_Item;
        protected string m_Name;
        protected string m_Desc;
        #endregion

        public ChargeConfig() : base()
		{
            m_HasBonus = false;
        }

        /// <summary>
        /// Loads every column once. TWD and KRW read the columns named by TWD_CT and KR_CT, and
        /// Multiple is read as a float array. The m_Initialized guard makes later calls return
        /// false without reparsing.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            {
                ProductId = QueryString("ProductId");
                KO = QueryString("KO");
                QQ2 = QueryString("QQ2");
                Disable = QueryBoolean("Disable");
                Type = QueryInt("Type");
                Price = QueryInt("Price");
                TWD = QueryInt(TWD_CT);
                HKD = QueryInt("HKD");
                KRW = QueryInt(KR_CT);
                Score = QueryInt("Score");
                Amount = QueryInt("Amount");
                Multiple = QueryFloatArrayS("Multiple");
                Item = QueryInt("Item");
                Name = QueryString("Name");
                Desc = QueryString("Desc");
            }
            return base.Initialize();
        }

        public static string ToRemoteProduct(string localProduct) => PRODUCT_PREFIX + localProduct;
        /// <summary>
        /// Strips PRODUCT_PREFIX using an ordinal comparison and returns the input unchanged when
        /// the prefix is empty or absent. So PRODUCT_PREFIX followed by gem1 gives gem1, and gem1
        /// stays gem1, which makes this method undo ToRemoteProduct.
        /// </summary>
        public static string ToLocalProduct(string remoteProduct)
        { 
            if(string.IsNullOrEmpty(PRODUCT_PREFIX))
            {
                return remoteProduct;
            }
            return remoteProduct.StartsWith(PRODUCT_PREFIX, StringComparison.Ordinal) ? remoteProduct.Substring(PRODUCT_PREFIX.Length) : remoteProduct;
        }

        public bool IsFree => Price == 0;
        public string LocalShowPrice { get; protected set; }
        public string Currency { get; protected set; }
        public int PriceCents { get; protected set; }
        /// <summary>
        /// Price times 10; a Price of 6 gives 60.
        /// </summary>
        public int GetPriceValue() => Price * 10;

        /// <summary>
        /// Derives the cent price and the default CNY display after base initialization. A Price of
        /// 6 gives PriceCents 600, Currency CNY and LocalShowPrice ￥6.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            PriceCents = Price * Cents;
            SyncLocalToCNY();
        }

        protected void SyncLocalToCNY() 
        { 
			Currency = CNY_CT;
			LocalShowPrice = CNY_CODE + Price.ToString();
        }

		protected void SyncLocalToTWD()
		{
			Currency = TWD_CT;
			LocalShowPrice = TWD_CODE + TWD.ToString();
		}

		/// <summary>
		/// N0 formats with group separators and no decimals in the current culture, so 5500 shows
		/// as 5,500원 under an English culture.
		/// </summary>
		protected void SyncLocalToKRW()
		{
			Currency = KR_CT;
			LocalShowPrice = KRW.ToString("N0") + "원";
		}

		public int GetVoucher(string currency) => GetPrice(currency);
		public int GetVoucher() => GetPrice(Currency);

		/// <summary>
		/// Returns the row's value in the column named by the currency code when the row has that
		/// column, otherwise the CNY Price. For example, GetPrice("TWD") reads the TWD column, and
		/// an unknown code falls back to Price.
		/// </summary>
		public int GetPrice(string currency)
        {
            if(DB.ContainsKey(currency))
            {
                return DB.QueryInt(currency, 0);
            }
            return Price;
        }

        /// <summary>
        /// Same lookup as GetPrice, scaled by Cents: a currency column of 170 gives 17000. Without
        /// the column, it returns the PriceCents set in OnInitialized.
        /// </summary>
        public int GetPriceCents(string currency)
		{
			if (DB.ContainsKey(currency))
			{
				return DB.QueryInt(currency, 0)*Cents;
			}
			return PriceCents;
		}

		/// <summary>
		/// 充值完成之后刷新商品名称和描述
		/// </summary>
		public void SyncRemote(string currency, string showPrice, string name, string desc)
        { 
            // Writes the backing fields directly. If the row were still uninitialized, the next
            // getter call would reload the columns over these values.
            m_Name = name;
            m_Desc = desc;
        }

        public const string MonthCard = "m_card";
		public const string SeasonCard = "s_card";
		public const string PermanentCard = "p_card";

        /// <summary>
        /// 第X次购买的系数
        /// </summary>
        public float GetMultiple(int times)
        {
            // Picks the multiplier by purchase index and clamps any index past the end to the last
            // entry. With Multiple [2, 1.5, 1], times 0 gives 2 and times 5 gives 1. A missing or
            // empty array gives 1.
            var mtp = Multiple;
            if (mtp == null || mtp.Length == 0)
            {
                return 1f;
            }
            if (times >= mtp.Length)
            {
                times = mtp.Length - 1;
            }
            
            return mtp[times];
        }

        /// <summary>
        /// Scales Amount by the multiplier and truncates toward zero: an Amount of 45 with a
        /// multiplier of 1.5 gives 67.
        /// </summary>
        public int GetAmount(int times)
        {
            return (int)(GetMultiple(times) * Amount);
        }

        public int GetAmount(float percent)
        {
            return (int)(percent * Amount);
        }

        /// <summary>
        /// Adds the VIP experience item for this purchase to list, unless the player is hidden for
        /// review. The item is added when vouchers count as cash or when the player's voucher
        /// balance is below this product's voucher price in Currency. AddItem skips non-positive
        /// amounts, so a free product adds nothing.
        /// </summary>
        public void GetExtraBonus(Player player, List<BonusInfo> list)
		{
            void AddItem(List<BonusInfo> bonusList, int classId, int amount)
            {
                if (amount > 0)
                {
                    bonusList.Add(BonusInfo.Build(classId, amount));
                }
            }

			if (player.IsInReviewHide)
			{
				return;
			}

            if (VER.UseVoucherAsCash || player.Charge.Voucher < GetVoucher(Currency))
            {
                AddItem(list, 1019, GetBonusVipExp());
            }
		}

		/// <summary>
		/// Adds the same bonus to RewardInfos when the payment is not fake or when vouchers count
		/// as cash.
		/// </summary>
		public void GetExtraBonus(Player player, RewardInfos infos, bool isFake)
		{
			void AddItem(RewardInfos list, int classId, int amount)
			{
				if (amount > 0)
				{
					list.Add(classId, amount);
				}
			}
			if (player.IsInReviewHide)
			{
				return;
			}
			if(!isFake || VER.UseVoucherAsCash)
			{
				AddItem(infos, 1019, GetBonusVipExp());
			}
		}

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
		public int GetChargedScore() => VER.UseChargedScore ? GetBonusVipExp() : GetVoucher();
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public int GetBonusVipExp() => GetVipExp(Price);
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public int GetBonusVipExp(Role role) => VER.UseVoucherAsCash || role.Charge.Voucher < GetVoucher(Currency) ? GetVipExp(Price) : 0;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
		public int GetBonusVipExp(in PayReceipt receipt) => receipt.IsFakePay && !VER.UseVoucherAsCash ? 0 : GetVipExp(Price);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static int GetVipExp(int price) => price * PerVipExp;
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static long GetVipExp(long price) => price * PerVipExp;

		/// <summary>
		/// These titles are localized once, when the type is first used. The content helpers below
		/// localize on every call, with the order id and name.
		/// </summary>
		public static readonly string Mail_ChargeTitle = Mail.Localize("Mail_ChargeTitle");
		public static readonly string Mail_ChargeExpiredTitle = Mail.Localize("Mail_ChargeExpiredTitle");
		public static readonly string Mail_ChargeRepeatTitle = Mail.Localize("Mail_ChargeRepeatTitle");

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static string GetMailTitle() => Mail_ChargeTitle;
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static string GetMailContent(string orderId, string name) => Mail.Localize("Mail_ChargeContent", orderId, name);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static string GetExpiredTitle() => Mail_ChargeExpiredTitle;
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static string GetExpiredContent(string orderId, string name) => Mail.Localize("Mail_ChargeExpiredContent", orderId, name);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static string GetRepeatTitle() => Mail_ChargeRepeatTitle;
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static string GetRepeatContent(string orderId, string name) => Mail.Localize("Mail_ChargeRepeatContent", orderId, name);
	}
}
