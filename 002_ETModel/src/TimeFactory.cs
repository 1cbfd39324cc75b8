using System;

namespace ETModel
{
    /// <summary>
    /// 自动补充数值。比如每天会自动恢复精力、接受资源
    /// </summary>
    public struct TimeFactory
    {
        /// <summary>
        /// 当数量已经充满时，是否更新所处周期，如果不更新，那么在这一周期内就不会再恢复，而是从上一次刷新开始计时。如游戏中的精力则不应补充。
        /// </summary>
        public bool UpdateIfFull;
        /// <summary>
        /// 数量
        /// </summary>
        public int Value;
        /// <summary>
        /// 上次刷新时间（创建伙伴/goto时等跳动状态时需要更新刷新时间
        /// </summary>
        public long Time;
        public TimeFactory(int value, long time, bool updateIfFull = true)
        {
            this.Time = time;
            Value = value;
            UpdateIfFull = updateIfFull;
        }

        /// <summary>
        /// 补充时间。时间不满一个周期时，时间不会推进。因此补充时仅补充周期数量和推进时间；未启用时，只推进时间到now。
        /// </summary>
        /// <param name="period">周期,毫秒</param>
        /// <param name="product">每周期产量</param>
        /// <param name="now">时间</param>
        /// <returns>本次补充数量</returns>
        public int Balance(int period, int product, long now)
        {
            return Balance(period, product, -1, now);
        }

        public int Balance(int period, int product, int capacity, long now)
        {
            // A Time of 0 means the value was never used. It is filled to capacity and the
            // capacity is returned; with no capacity (0 or less) Value becomes 0 and 0 is returned.
            if (Time == 0) // 首次使用默认满
            {
                Time = now; Value = Math.Max(capacity, 0);
                return Value;
            }

            // 时间有变化则更新资源
            int balance = 0;
            if (now > Time)
            {
                // A capacity of 0 or less means there is no cap.
                if (capacity > 0 && Value >= capacity) // 满储量
                {
                    // If UpdateIfFull is false, Time stays put, so once the value drops the
                    // elapsed full time counts at once.
                    if (UpdateIfFull)
                        Time = now;
                }
                else
                {
                    // The elapsed time is divided as a long before the cast to int. Whole periods
                    // only: 250 ms elapsed with a period of 100 gives pass 2.
                    int pass = (int)((now - Time) / period);
                    if (pass != 0)
                    {
                        // The cap limits what is added. For example, with Value 8, capacity 10,
                        // pass 3 and product 1, only 2 is added.
                        balance = capacity > 0 ? Math.Min(pass * product, capacity - Value) : (pass * product);
                        // Time moves by whole periods only, keeping the leftover. For example, 250
                        // ms elapsed with a period of 100 leaves 50 ms toward the next period.
                        // This happens even when the cap trims the amount added.
                        Time += (long)period * pass;
                        Value += balance;
                    }
                }
            }

            return balance;
        }

        /// <summary>
        /// 获取下次刷新倒计时
        /// </summary>
        public int GetCountdown(int period, long now)
        {
            // This is the time left in the current period. For example, with a period of 100 and
            // 30 elapsed, it returns 70. It returns a full period, not 0, on a boundary.
            return period - (int)((now - Time) % period);
        }

        /// <summary>
        /// 获取周期通过时间（下一周期和最近周期的间隙）
        /// </summary>
        public int GetPeriodPassTime(int period, long now)
        {
            return (int)((now - Time) % period);
        }
    }

    /// <summary>
    /// 时间生产工具
    /// </summary>
    public struct TimeProduct
    {
        /// <summary>
        /// 周期
        /// </summary>
        public int Period;
        /// <summary>
        /// 生成数量
        /// </summary>
        public int Product;
        /// <summary>
        /// 目前进度
        /// </summary>
        public int Progress;
        /// <summary>
        /// 生成次数
        /// </summary>
        public int Times;

        public TimeProduct(int period, int product, int initial = 0)
        {
            Times = 0;
            Period = period;
            Product = product;
            Progress = initial;
        }

        /// <summary>
        /// Times is the number of periods completed by this call, or 0 when none completes.
        /// </summary>
        public void Update(int pass)
        {
            Progress += pass;
            if (Progress >= Period)
            {
                // Leftover progress carries over. For example, a period of 10 and progress 25 give
                // Times 2 and leave Progress 5.
                Times = Progress / Period;
                Progress -= Times * Period;
            }
            else
                Times = 0;
        }
    }
}
