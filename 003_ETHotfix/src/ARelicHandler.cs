/*
 * Validates and applies uses of relics, with one handler per relic type. The public CheckUse first
 * returns an empty string for a null relic, then rejects the use if energy is below the level's
 * first consume entry, then defers to the subclass check, where null means the use may go ahead.
 * Use overrides spend energy through CostEnergy, record the chosen arguments on the relic and
 * grant rewards through its Domain. They do not re-check energy or currency, so CheckUse has to
 * run first.
 */
using ETModel;

namespace ETHotfix
{
    public abstract class ARelicHandler : IRelicHandler
    {
        public abstract int Type { get; }

        public virtual DData Use(RelicEns self, int times, int arg, int arg1)
        {
            return null;
        }

        /// <summary>
        /// Every Use override spends energy here, so each spend is also logged.
        /// </summary>
        protected void CostEnergy(RelicEns self, int value)
        {
            self.CostEnergy(value);
            TA.LogRelicUse(self);
        }

        /// <summary>
        /// 检查使用
        /// </summary>
        public string CheckUse(RelicEns self, int times = 1, int arg = 0)
        {
            if (self == null)
            {
                return string.Empty;
            }
            var config = self.GetLevelConfig();
            // This baseline check uses consume entry 0 for every type, even where the subclass
            // charges another entry or multiplies by times.
            if (self.GetEnergy() < config.GetConsume(0))
            {
                return ErrTypes.RelicNoEnergy;
            }
            return CheckUse(self, config, times, arg);
        }

        protected virtual string CheckUse(RelicEns self, RelicLevelConfig config, int times, int arg)
        {
            return null;
        }
    }

    public class Relic_DrawToken : ARelicHandler
    {
        public override int Type => RelicConfig.DrawToken;

        protected override string CheckUse(RelicEns self, RelicLevelConfig config, int times, int arg)
        {
            if (!config.HasIntArg(arg))
            {
                return ErrTypes.RelicDrawToken;
            }
            if (times <= 0)
            {
                return ErrTypes.DataError;
            }
            // The cast to long keeps consume * times from overflowing in the comparison. For
            // example, a consume of 1000 with times 3 needs 3000 energy.
            if (self.GetEnergy() < (long)config.GetConsume(config.IntArgIndex(arg)) * times)
            {
                return ErrTypes.RelicNoEnergy;
            }
            // RelicDust is needed as well, times the sub-argument for the chosen entry, and the
            // CheckCostX result becomes this check's result.
            return self.Domain.CheckCostX(CurrencyType.RelicDust, times * config.GetSubIntArg(config.IntArgIndex(arg)));
        }

        public override DData Use(RelicEns self, int times, int arg, int arg1)
        {
            var config = self.GetLevelConfig();
            CostEnergy(self, config.GetConsume(config.IntArgIndex(arg)) * times);
            self.Domain.CostItem(CurrencyType.RelicDust, times * config.GetSubIntArg(config.IntArgIndex(arg)), "至宝使用");
            self.OldValue1 = arg;
            // Floors is a random target in [1, Args1] for the draw count at which a debut happens,
            // and it is drawn only when it is unset.
            if (config.Args1 > 0 && self.Floors <= 0)
            {
                self.Floors = RandomX.I.Next(1, config.Args1 + 1);
            }
            var debut = false;
            var room = 0;
            const int weight = 1;
            // Each draw adds one to room, and the draw that hits Floors adds one more. For
            // example, with times 3, FloorsNum 0 and Floors 2, room ends at 4 and debut is true.
            for (var i = 0; i < times; i++)
            {
                self.FloorsNum++;
                if (self.FloorsNum > 0 && self.Floors == self.FloorsNum)
                {
                    debut = true;
                    self.Floors = 0;
                    room += weight;
                }
                room += weight;
            }
            // Once FloorsNum reaches Args1, the cycle restarts with a fresh target.
            if (config.Args1 > 0 && self.FloorsNum >= config.Args1)
            {
                self.FloorsNum = 0;
                self.Floors = RandomX.I.Next(1, config.Args1 + 1);
            }
            // Here arg serves as the bonus id and room as its count.
            self.Domain.GiveBonus(arg, room, "至宝使用");

            var result = new DData();
            // The d flag and the exported bonus are present only on a debut; otherwise the caller
            // gets an empty DData.
            if (debut)
            {
                result.Set("d", true);
                result.Set("bonus", self.Domain.ExportBonus());
            }
            return result;
        }
    }

    public class Relic_Explore : ARelicHandler
    {
        public override int Type => RelicConfig.Explore;

        public override DData Use(RelicEns self, int times, int arg, int arg1)
        {
            // The target is level 1 of the next chapter, or the last level of the current chapter
            // once the maximum battle chapter is reached.
            var (ch, lv) = self.Domain.Explore.GetChapterLevel();
            if (ch >= SingleComponent<LevelHelper>.Instance.MaxBattleChapter)
            {
                lv = SingleComponent<LevelHelper>.Instance.GetLevelNum(ch);
            }
            else
            {
                ch++;
                lv = 1;
            }
            var config = self.GetLevelConfig();
            CostEnergy(self, config.GetConsume(0));
            self.OldValue1 = arg;
            // Int argument 0 is multiplied by 3600 before it is passed to ExploreAhead.
            self.Domain.ExploreAhead(ch, lv, config.GetIntArg(0) * 3600, "至宝使用");
            return null;
        }
    }

    public class Relic_Box : ARelicHandler
    {
        public override int Type => RelicConfig.Box;

        protected override string CheckUse(RelicEns self, RelicLevelConfig config, int times, int arg)
        {
            if (times <= 0)
            {
                return ErrTypes.DataError;
            }
            if (self.GetEnergy() < (long)config.GetConsume(0) * times)
            {
                return ErrTypes.RelicNoEnergy;
            }
            return null;
        }

        public override DData Use(RelicEns self, int times, int arg, int arg1)
        {
            var config = self.GetLevelConfig();
            CostEnergy(self, config.GetConsume(0) * times);
            self.OldValue1 = arg;
            // Int argument 0 is the bonus id, granted once per use.
            self.Domain.GiveBonus(config.GetIntArg(0), times, "至宝使用");
            return null;
        }
    }

    public class Relic_Hammer : ARelicHandler
    {
        public override int Type => RelicConfig.Hammer;

        protected override string CheckUse(RelicEns self, RelicLevelConfig config, int times, int arg)
        {
            if (times <= 0)
            {
                return ErrTypes.DataError;
            }
            // A single use skips this check because the base check already required consume entry
            // 0, which is the whole cost when times is 1.
            if (times > 1 && self.GetEnergy() < (long)config.GetConsume(0) * times)
            {
                return ErrTypes.RelicNoEnergy;
            }
            return null;
        }

        public override DData Use(RelicEns self, int times, int arg, int arg1)
        {
            var config = self.GetLevelConfig();
            RelicHammerConfig cfg = null;
            // The value arg picks a hammer config through IntArgs, and arg1 then picks the item,
            // which must be in range in both Items and Nums.
            if (arg >= 0 && arg < config.IntArgs.Length)
            {
                var realArg = config.IntArgs[arg];
                cfg = RelicHammerConfigCategory.Instance.Get(realArg);
            }
            if (cfg != null && arg1 >= 0 && arg1 < cfg.Items.Length && arg1 < cfg.Nums.Length)
            {
                CostEnergy(self, config.GetConsume(0) * times);
                self.OldValue1 = arg;
                self.OldValue2 = arg1;
                self.Domain.GiveBonus(cfg.Items[arg1], times * cfg.Nums[arg1], "至宝使用");
            }
            else
            {
                // Bad indices return an error response before any energy is spent.
                return ResponseUtil.CommonError(ErrTypes.DataError);
            }
            return null;
        }
    }
}
