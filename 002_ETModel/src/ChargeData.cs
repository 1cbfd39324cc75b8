/*
 * Stores a role's charge record under the "charge" data key: level and experience, totals and
 * counts, card deadlines and buy counts, vouchers and first-charge data. Two first-charge schemes
 * sit side by side. The newer one keeps per-package counts in a nested DData under p10, keyed by
 * the package number as text. GetFirstChargedTimes reads a packed FragmentValue32 instead. The
 * feature and week card methods take the data key from the caller and read or write a long
 * directly, and VIP tier purchases are bit flags. This using is needed for the AggressiveInlining
 * hints on the small accessors.
 */
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// 角色充值信息
    /// </summary>
    public class ChargeData : IRoleObject
    {
        public override string DataKey { get { return "charge"; } }
        

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get => GetInt("lv"); set => SetInt("lv", value); }

        /// <summary>
        /// 经验
        /// </summary>
        public int Exp { get => GetInt("exp"); set => SetInt("exp", value); }

        /// <summary>
        /// 充值总额
        /// </summary>
        public long TotalCharged { get => GetLong("tc"); set => SetLong("tc", value); }
        public int TotalTimes { get => GetInt("tt"); set => SetInt("tt", value); }




        /// <summary>
        /// 代金券
        /// </summary>
        public int VoucherTimes { get => GetInt("vt"); set => SetInt("vt", value); }

        /// <summary>
        /// 月卡结束时间
        /// </summary>
        public long MonthCardDeadLine { get => GetLong("mc_dl"); set => SetLong("mc_dl", value); }
        /// <summary>
        /// 月卡购买次数
        /// </summary>
        public int MonthCardBuyTimes { get => GetInt("mc_bt"); set => SetInt("mc_bt", value); }


        /// <summary>
        /// 季卡结束时间
        /// </summary>
        public long SeasonCardDeadLine { get => GetLong("sc_dl"); set => SetLong("sc_dl", value); }
        /// <summary>
        /// 季卡购买次数
        /// </summary>
        public int SeasonCardBuyTimes { get => GetInt("sc_bt"); set => SetInt("sc_bt", value); }


        /// <summary>
        /// 首充优惠等级赠送版本
        /// </summary>
        public int FirstChargeVersion { get => GetInt("p1"); set => SetInt("p1", value); }


        /// <summary>
        /// 优惠券
        /// </summary>
        public long Voucher { get => GetLong("p2"); set => SetLong("p2", value); }


        /// <summary>
        /// RealCharged, TotalGameCharged and FakeCharged are separate counters, and nothing in this
        /// class keeps them in step with TotalCharged, so callers must update each one.
        /// </summary>
        public long RealCharged { get => GetLong("p3"); set => SetLong("p3", value); }
        public long TotalGameCharged { get => GetLong("gct"); set => SetLong("gct", value); }

        /// <summary>
        /// 虚拟充值额度
        /// </summary>
        public long FakeCharged { get => GetLong("p4"); set => SetLong("p4", value); }


        /// <summary>
        /// 充值礼包分数
        /// </summary>
        public int GiftScore { get => GetInt("p5"); set => SetInt("p5", value); }
        public int GiftPopup { get => GetInt("p6"); set => SetInt("p6", value); }
        /// <summary>
        /// GiftPopup and NoChargeDays are plain ints with no derived logic in this class.
        /// </summary>
        public int NoChargeDays { get => GetInt("p7"); set => SetInt("p7", value); }

        /// <summary>
        /// 最后一次充值时间
        /// </summary>
        public long LastChargeTime { get => GetLong("p8"); set => SetLong("p8", value); }

        /// <summary>
        /// 永久至尊卡持续时间
        /// </summary>
        public long PermanentCardTime { get => GetLong("p9"); set => SetLong("p9", value); }

        /// <summary>
        /// Nested DData under p10 that holds the new first-charge counts; it stays null until
        /// SetFirstChargedTimesNew first creates it.
        /// </summary>
        public DData FirstChargeData { get => GetData("p10"); set => SetData("p10", value); }

        /// <summary>
        /// 首充设置次数（新首充）
        /// </summary>
        /// <param name="no">礼包序号</param>
        /// <param name="times">购买次数</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFirstChargedTimesNew(int no, int times)
        {
            // Creates the nested container on first use, and the property setter stores it under
            // p10.
            if (FirstChargeData == null) FirstChargeData = new DData();
            // Keys the count by the package number as text; for example, no = 3 stores times under
            // "3".
            FirstChargeData.SetInt(no.ToString(), times);
            // Reassigns the property so SetData runs for p10 after the nested SetInt, which on its
            // own works only on the object the getter returned.
            FirstChargeData = FirstChargeData;
        }

        /// <summary>
        /// 首充获取次数(新首充)
        /// </summary>
        /// <param name="no">礼包序号</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetFirstChargedTimesNew(int no)
        {
            // No container means no package was ever set, so the count is 0.
            if (FirstChargeData == null) return 0;
            // Looks up the same text key the setter writes; for example, after
            // SetFirstChargedTimesNew(3, 2) this looks up "3".
            return FirstChargeData.QueryInt(no.ToString(), 0);
        }


        /// <summary>
        /// 重置首充（新首充）
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ResetFirstChargedNew()
        {
            // If nothing was ever stored, there is nothing to reset, and no container is created.
            if(FirstChargeData != null)
            {
                // Clears the counts but keeps the container, so later reads find an empty DData
                // rather than null.
                FirstChargeData.Clear();
                // Same self-assignment as in SetFirstChargedTimesNew, so SetData runs for p10
                // after the in-place Clear.
                FirstChargeData = FirstChargeData;
            }
        }


        /// <summary>
        /// Packed counts under "0v", built with a second argument of 4; this class only reads them
        /// and has no matching setter.
        /// </summary>
        private static readonly FragmentValue32 s_FirstChargeValue = new FragmentValue32("0v", 4);

        /// <summary>
        /// 首充获取次数
        /// </summary>
        /// <param name="no">礼包序号</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetFirstChargedTimes(int no)
        {
            // Reads the older packed count for package no; it is separate from the nested p10
            // data, so this can differ from GetFirstChargedTimesNew for the same package.
            return s_FirstChargeValue.Get(this, no);
        }

        /// <summary>
        /// 特权卡到期时间
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetFeatureCardDeadLine(string key)
        {
            // The caller supplies the key, so a key equal to a fixed one such as "tc" or "p1"
            // would read that field instead.
            return GetLong(key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFeatureCardDeadline(string key, long time)
        {
            // Writes straight under the caller's key, with no check against the current deadline.
            SetLong(key, time);
        }

        //---------------------------新次卡相关-----------------------------
        /// <summary>
        /// 次卡到期时间
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetWeekCardDeadLine(string key)
        {
            // Same bare GetLong as the feature card getter, so week card deadlines and balances
            // are told apart only by the keys the caller passes.
            return GetLong(key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetWeekCardDeadLine(string key, long time)
        {
            SetLong(key, time);
        }

        /// <summary>
        /// 次卡钻石余额
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetWeekCardBalance(string key)
        {
            // Uses the same GetLong as the deadline methods, so passing a deadline key here
            // returns a time.
            return GetLong(key);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetWeekCardBalance(string key, long time)
        {
            // Although the parameter is named time, this writes the balance under key.
            SetLong(key, time);
        }


        /// <summary>
        /// Public and static, so other code can reach this flag set directly as well as through
        /// IsVipBuy and SetVipBuy.
        /// </summary>
        public static readonly BitFlagValue32 VipBuyStatus = new BitFlagValue32("0b"); //客户端通过leveldata0获取VIP档次购买情况 0b_1 ~ 0b_32
        public bool IsVipBuy(int no) => VipBuyStatus.Check(this, no);
        /// <summary>
        /// Takes an explicit flag, so passing false removes a tier's purchase mark.
        /// </summary>
        public void SetVipBuy(int no, bool flag) => VipBuyStatus.Set(this, no, flag);

        public ChargeData(DDomain domain, DData db) : base(domain, db, true) { }
    }
}
