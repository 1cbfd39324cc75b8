/*
 * Runs a level battle and grades it with stars when it ends. OnConfig takes the team type, level
 * config id and sub id from an int array. OnEnterBattle resets the death count and the HP average,
 * and copies the player team's race and job counts. When the battle ends, OverBattle calls
 * DoOverBattle before the base class, so StarBit is already set when base.OverBattle runs.
 * DoOverBattle recounts hero HP and deaths, then checks the level config's two star conditions
 * through CheckStar, which reads those counters, the race and job copies, and the elapsed frame
 * time.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class TohnoBattleField : NormalBattleField
    {
        public override BattleType BattleType => BattleType.Tohno;
        /// <summary>
        /// Returns whatever team type OnConfig stored, cast to the enum.
        /// </summary>
        public override TeamType TeamType => (TeamType) m_TeamType;

        public int ConfigId;
        public int SubId;
        /// <summary>
        /// Bit 0 is set on any win that finds a config, and bits 1 and 2 are set when the second
        /// and third star conditions pass. A loss resets the value to 0.
        /// </summary>
        public int StarBit;

        protected int m_TeamType;
        protected int m_DieHeroNum;
        /// <summary>
        /// Average remaining HP of the counted heroes, on a 0–100 scale. It starts at 100 on
        /// entering battle until RefreshHeroHpAverage replaces it.
        /// </summary>
        protected float m_HeroHpAverage;
        protected int m_MaxRace;
        protected Dictionary<int, int> m_RaceDict;
        protected Dictionary<int, int> m_JobDict;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();

            BattleTime = 180;
            m_DieHeroNum = 0;
            m_HeroHpAverage = 100;
            StarBit = 0;
            // The race and job counts are copied here, at battle entry, so the star checks see the
            // lineup the battle started with.
            m_MaxRace = PlayerTeam.GetMaxRaceNum();
            m_RaceDict = PlayerTeam.CopyRaceNum();
            m_JobDict = PlayerTeam.CopyJobNum();
        }

        public override void FillData(DData data)
        {
            // Unlike the tower variants, this does not call base.FillData. It only reads the
            // chapter from "cpt" and the level from "lv".
            BattleInfo.Chapter = data.QueryInt("cpt");
            BattleInfo.Level = data.QueryInt("lv");
        }

        protected override void OnConfig(object args)
        {
            // A null args leaves the team type and ids unchanged. Otherwise the array needs at
            // least three entries: team type, config id and sub id, in that order.
            if (args != null)
            {
                var argv = (int[]) args;
                m_TeamType = argv[0];
                ConfigId = argv[1];
                SubId = argv[2];
            }
        }

        /// <summary>
        /// True only when the battle info and the player both exist and unlock 111 reports true. A
        /// null at either step gives false.
        /// </summary>
        public override bool BeforeBattleResult => BattleInfo?.Player?.IsUnlock(111) == true;

        /// <summary>
        /// Tests one star condition of the given type against its config values and logs the
        /// measured figure first. Cases 5 to 9 also bound the elapsed time: Frame2Time of the frame
        /// count must be at most value[0] before the second check runs. For example, type 6 with
        /// value {120, 3} fails at 130 seconds, and passes at 100 seconds when m_MaxRace is 3 or
        /// more. Any type not listed returns false, so that star is not awarded.
        /// </summary>
        protected bool CheckStar(int type, int[] value)
        {
            switch (type)
            {
                case 2:
                    BattleInfo.AddLog($"真实数据:死亡数：{m_DieHeroNum}", 0, !GlobalConstant.PrintBattleLog, false);
                    return m_DieHeroNum <= value[0];
                case 3:
                    BattleInfo.AddLog($"真实数据:死亡数：{m_DieHeroNum}", 0, !GlobalConstant.PrintBattleLog, false);
                    return m_DieHeroNum == 0;
                case 4:
                    BattleInfo.AddLog($"真实数据:死亡数：{m_DieHeroNum}", 0, !GlobalConstant.PrintBattleLog, false);
                    BattleInfo.AddLog($"真实数据:剩余血量平均值：{m_HeroHpAverage}", 0, !GlobalConstant.PrintBattleLog, false);
                    // Type 4 needs no dead heroes and an HP average strictly above value[0]. Type
                    // 104 below drops the death rule.
                    if (m_DieHeroNum > 0)
                        return false;
                    return m_HeroHpAverage > value[0];
                case 104:
                    BattleInfo.AddLog($"真实数据:剩余血量平均值：{m_HeroHpAverage}", 0, !GlobalConstant.PrintBattleLog, false);
                    return m_HeroHpAverage > value[0];
                case 5:
                    BattleInfo.AddLog($"真实数据:使用时间：{BattleHelper.Frame2Time(FrameTimer.FrameCount)}", 0, !GlobalConstant.PrintBattleLog, false);
                    return BattleHelper.Frame2Time(FrameTimer.FrameCount) <= value[0];
                case 6:
                    BattleInfo.AddLog($"真实数据:使用时间：{BattleHelper.Frame2Time(FrameTimer.FrameCount)}", 0, !GlobalConstant.PrintBattleLog, false);
                    BattleInfo.AddLog($"真实数据:最大同势力数量：{m_MaxRace}", 0, !GlobalConstant.PrintBattleLog, false);
                    if (BattleHelper.Frame2Time(FrameTimer.FrameCount) > value[0])
                        return false;
                    return m_MaxRace >= value[1];
                case 7:
                    BattleInfo.AddLog($"真实数据:使用时间：{BattleHelper.Frame2Time(FrameTimer.FrameCount)}", 0, !GlobalConstant.PrintBattleLog, false);
                    BattleInfo.AddLog($"真实数据:不允许上阵的职业上了：{m_JobDict.GetValue(value[1])}", 0, !GlobalConstant.PrintBattleLog, false);
                    if (BattleHelper.Frame2Time(FrameTimer.FrameCount) > value[0])
                        return false;
                    return m_JobDict.GetValue(value[1]) == 0;
                case 8:
                    BattleInfo.AddLog($"真实数据:使用时间：{BattleHelper.Frame2Time(FrameTimer.FrameCount)}", 0, !GlobalConstant.PrintBattleLog, false);
                    BattleInfo.AddLog($"真实数据:必须上阵的职业数量：{m_RaceDict.GetValue(value[2])}", 0, !GlobalConstant.PrintBattleLog, false);
                    if (BattleHelper.Frame2Time(FrameTimer.FrameCount) > value[0])
                        return false;
                    return m_RaceDict.GetValue(value[2]) >= value[1];
                case 9:
                    BattleInfo.AddLog($"真实数据:使用时间：{BattleHelper.Frame2Time(FrameTimer.FrameCount)}", 0, !GlobalConstant.PrintBattleLog, false);
                    // Adds the race counts under keys 1 and 5 together and compares the sum with
                    // value[1].
                    BattleInfo.AddLog($"真实数据:必须上阵的光暗数量：{m_RaceDict.GetValue(1)+ m_RaceDict.GetValue(5)}", 0, !GlobalConstant.PrintBattleLog, false);
                    if (BattleHelper.Frame2Time(FrameTimer.FrameCount) > value[0])
                        return false;
                    return m_RaceDict.GetValue(1) + m_RaceDict.GetValue(5) >= value[1];
                case 106:
                    BattleInfo.AddLog($"真实数据:最大同势力数量：{m_MaxRace}", 0, !GlobalConstant.PrintBattleLog, false);
                    return m_MaxRace >= value[0];
                case 107:
                    BattleInfo.AddLog($"真实数据:不允许上阵的职业上了：{m_JobDict.GetValue(value[0])}", 0, !GlobalConstant.PrintBattleLog, false);
                    return m_JobDict.GetValue(value[0]) == 0;
                case 108:
                    // In the 10x cases without a time limit, the threshold shifts to value[0], so
                    // the key moves to value[1] where there is one.
                    BattleInfo.AddLog($"真实数据:必须上阵的种族数量：{m_RaceDict.GetValue(value[1])}", 0, !GlobalConstant.PrintBattleLog, false);
                    return m_RaceDict.GetValue(value[1]) >= value[0];
                case 109:
                    BattleInfo.AddLog($"真实数据:必须上阵的光暗数量：{m_RaceDict.GetValue(1) + m_RaceDict.GetValue(5)}", 0, !GlobalConstant.PrintBattleLog, false);
                    return m_RaceDict.GetValue(1) + m_RaceDict.GetValue(5) >= value[0];
                case 110:
                    BattleInfo.AddLog($"真实数据:必须上阵的职业数量：{m_JobDict.GetValue(value[1])}", 0, !GlobalConstant.PrintBattleLog, false);
                    return m_JobDict.GetValue(value[1]) >= value[0];
                default:
                    return false;
            }
        }

        /// <summary>
        /// Recomputes the death count and HP average from the units that DamageCount lists. Only
        /// heroes that are not reinforcements count. A death counts only when the unit is both dead
        /// and a guard. For example, heroes at 80%, 50% and 0% give 130 / 3 ≈ 43.3.
        /// </summary>
        protected void RefreshHeroHpAverage()
        {
            // Resetting the death count first means repeated calls recount instead of
            // accumulating.
            m_DieHeroNum = 0;
            var list = DamageCount?.GetUnitList(false);
            var count = 0;
            var hpPercent = 0;
            if (list != null && list.Count > 0)
                for (var i = 0; i < list.Count; i++)
                {
                    var unit = GetUnit(list[i]);
                    if (unit?.UnitData != null && unit.UnitData.IsHero && !unit.UnitData.IsReinforcements)
                    {
                        hpPercent += (unit.HpPercent * 100).int_value;
                        count++;
                        if (unit.IsDie && unit.IsGuard)
                            m_DieHeroNum++;
                    }
                }

            // When there are no counted heroes or every one has 0 HP, the average is set to 0
            // rather than dividing by zero.
            if (hpPercent == 0 || count == 0)
                m_HeroHpAverage = 0;
            else
                m_HeroHpAverage = (float) hpPercent / count;
        }

        public override void OverBattle()
        {
            DoOverBattle();
            base.OverBattle();
        }

        /// <summary>
        /// Runs before base.OverBattle. A win with no config found leaves StarBit at the 0 set on
        /// battle entry.
        /// </summary>
        protected virtual void DoOverBattle()
        {
            RefreshHeroHpAverage();
            if (IsWin)
            {
                var cfg = TohnoLevelConfigCategory.Instance.Get(ConfigId);
                if (cfg != null)
                {
                    BitsHelper.SetBit(ref StarBit, 0, true);
                    if (CheckStar(cfg.StarType2, cfg.StarValue2))
                        BitsHelper.SetBit(ref StarBit, 1, true);
                    if (CheckStar(cfg.StarType3, cfg.StarValue3))
                        BitsHelper.SetBit(ref StarBit, 2, true);
                }
            }
            else
            {
                StarBit = 0;
            }
        }
    }
}
