/*
 * Describes one shop gift entry and answers the per-role questions a purchase flow asks: whether
 * the entry is shown, whether its purchase limit is used up, what it costs, and how to count or
 * uncount a purchase. Purchase counts live on the role in one of four stores picked by Type
 * (daily, weekly, monthly, or SerProfile for the forever kind). Record, Refund, IsVisible and
 * IsLimit all use that same mapping, so a count written by Record is the one the checks read.
 * Static helpers supply the localized mail texts.
 */
using ETModel;
using System;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    public class EmallConfig : AServerBonusConfig
    {
        //Type
        public const int TypeNormal = 0;
        public const int TypeDaily = 1;
        public const int TypeWeekly = 2;
        public const int TypeMonthly = 3;
        public const int TypeForever = 4; //长期

        //礼包主类型
        public const string GiftType = "emall";


        public virtual string ProductId { get; protected set; }
        public virtual bool IsVoucher { get; protected set; } // 付费则采用代金券的方式进行支付
        public virtual bool Disable { get; protected set; }
        public virtual int Type { get; protected set; }
        public virtual int Limit { get; protected set; }
        public virtual int[] WeekDays { get; protected set; }
        public virtual int Require { get; protected set; } //充值金额要求
        public virtual int Price { get; protected set; }
        public virtual int Voucher { get; protected set; }

        public virtual string Name { get; protected set; }
        public virtual string Title { get; protected set; }
        public virtual string Content { get; protected set; }

        public int PriceCents { get; protected set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Runs only here, so Price 6 gives 600, and a later change to Price is not reflected.
            PriceCents = Price * 100;
        }

        /// <summary>
        /// Reads a column named by the currency code from the row. A positive value there wins,
        /// e.g. 499 returns 499; a non-positive value, or a null or empty currency, falls back to
        /// PriceCents.
        /// </summary>
        public int GetPriceCents(string currency)
        {
            if (!string.IsNullOrEmpty(currency))
            {
                int ps = QueryInt(currency);
                if (ps > 0)
                    return ps;
            }

            return PriceCents;
        }

        /// <summary>
        /// The checks run in order: disabled, real-charge requirement, weekday window, then
        /// purchase limit, and the first failure hides the entry. Require 0 means no charge
        /// requirement, and a null or empty WeekDays means every day.
        /// </summary>
        public bool IsVisible(Role role)
        {
            if (Disable)
                return false;
            if (Require > 0 && role.Charge.RealCharged < Require)
                return false;

            if (WeekDays != null && WeekDays.Length > 0)
            {
                int week = DateMgr.Game.GetDayOfWeek();
                if (Array.IndexOf(WeekDays, week) < 0)
                    return false;
            }

            // Same count lookup as IsLimit, so with Limit 2 and a stored count of 2 the entry is
            // hidden.
            if (Limit > 0)
            {
                int cur = 0;
                switch (Type)
                {
                    case TypeDaily:
                        cur = role.Daily.GetEmall(Id);
                        break;
                    case TypeWeekly:
                        cur = role.Weekly.GetEmall(Id);
                        break;
                    case TypeMonthly:
                        cur = role.Monthly.GetEmall(Id);
                        break;
                    case TypeForever:
                        cur = role.SerProfile.GetEmall(Id);
                        break;
                }
                if (cur >= Limit)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True only when Limit is positive and the count in the store for Type has reached it.
        /// IsVisible repeats this test, so the two must change together.
        /// </summary>
        public bool IsLimit(Role role)
        {
            if (Limit > 0)
            {
                int cur = 0;
                switch (Type)
                {
                    case TypeDaily:
                        cur = role.Daily.GetEmall(Id);
                        break;
                    case TypeWeekly:
                        cur = role.Weekly.GetEmall(Id);
                        break;
                    case TypeMonthly:
                        cur = role.Monthly.GetEmall(Id);
                        break;
                    case TypeForever:
                        cur = role.SerProfile.GetEmall(Id);
                        break;
                }
                if (cur >= Limit)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Adds one under this Id in the store chosen by Type. Entries without a positive Limit are
        /// not counted at all.
        /// </summary>
        public void Record(Role role)
        {
            if (Limit <= 0)
                return;
            switch (Type)
            {
                case TypeDaily:
                    role.Daily.AddEmall(Id, 1);
                    break;
                case TypeWeekly:
                    role.Weekly.AddEmall(Id, 1);
                    break;
                case TypeMonthly:
                    role.Monthly.AddEmall(Id, 1);
                    break;
                case TypeForever:
                    role.SerProfile.AddEmall(Id, 1);
                    break;
            }
        }

        /// <summary>
        /// Undoes one Record on the same store, behind the same Limit guard, so the pair stays
        /// balanced.
        /// </summary>
        public void Refund(Role role)
        {
            if (Limit <= 0)
                return;
            switch (Type)
            {
                case TypeDaily:
                    role.Daily.SubEmall(Id, 1);
                    break;
                case TypeWeekly:
                    role.Weekly.SubEmall(Id, 1);
                    break;
                case TypeMonthly:
                    role.Monthly.SubEmall(Id, 1);
                    break;
                case TypeForever:
                    role.SerProfile.SubEmall(Id, 1);
                    break;
            }
        }

        /// <summary>
        /// A positive Voucher wins; otherwise Price is used, e.g. Voucher 0 and Price 30 gives 30.
        /// </summary>
        public int GetVoucher()
        {
            if (Voucher > 0)
            {
                return Voucher;
            }
            return Price;
        }

        /// <summary>
        /// Localized once during type initialization and then returned by GetExpiredTitle.
        /// </summary>
        public static readonly string Mail_EmallTitle = Mail.Localize("Mail_EmallTitle");

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetExpiredTitle()
        {
            return Mail_EmallTitle;
        }

        /// <summary>
        /// The two-argument overload fills an order-specific text key with orderId and name; the
        /// one-argument overload uses a different key with the name only.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetExpiredContent(string orderId, string name)
        {
            return Mail.Localize("Mail_EmallExpiredContent", orderId, name);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetExpiredContent(string name)
        {
            return Mail.Localize("Mail_EmallContent", name);
        }
    }
}
