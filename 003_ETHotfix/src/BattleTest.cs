/*
 * Loads battle descriptions from text files under a relative Logs/BattleTest folder and runs them
 * as tests, either as one logged battle or as a batch of battles. Each entry point first awaits
 * CheckBattleEnd, then parses the text and, for directly run battles, tags BattleInfo.Other with
 * an IsTest key. The first benchmark runs battles through BattleHelper.RunBattle and counts false
 * results. The second queues them on BattleServerComponent and logs each PassTime. Both batches
 * start every battle without awaiting it and log a summary when a pooled reference counter's zero
 * action fires.
 */
namespace ETHotfix
{
    public static class BattleTest
    {
        /// <summary>
        /// The path is relative, so it resolves against the process's current directory. A missing
        /// file logs an error and yields an empty string, and every caller stops on an empty
        /// result, which also covers an empty file.
        /// </summary>
        public static string GetText(string name)
        {
            string file = "../Logs/BattleTest/" + name + ".txt";
            if (!System.IO.File.Exists(file))
            {
                ETModel.Log.Error("不存在战斗测试文件路径:" + file);
                return string.Empty;
            }
            return System.IO.File.ReadAllText(file);
        }

        public static async ETModel.ETVoid BenchmarkBattles(int count)
        {
            string text = GetText("Benchmark");
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            await BattleMgr.Instance.BattleProcess.CheckBattleEnd();
            ETModel.Log.Warning($"开始{count}场战斗测试");
            int startTime = ETModel.DateMgr.Game.Now;
            int fail = 0;
            // Retain(count) below raises the counter by the whole batch before any battle starts,
            // and each finished battle releases one. The zero action therefore runs after the last
            // callback, returns the counter to the pool and logs count, failures and the elapsed
            // DateMgr.Game.Now difference.
            var refCounter = ETModel.Pool<ETModel.RefCounter>.Take(true);
            refCounter.SetZeroAction(() =>
            {
                ((ETModel.Pool<ETModel.RefCounter>)refCounter).Dispose();
                ETModel.Log.Warning($"压力战斗测试完成: 总次数：{count}, 失败次数：{fail}, 总测试时间：{ETModel.DateMgr.Game.Now - startTime}秒");
            });
            // Built once from the first parsed battle's type and the start time. Every battle is
            // tagged with the prefix plus its 1-based number, so with prefix P the third battle
            // gets P-3.
            string prefix = string.Empty;
            refCounter.Retain(count);
            for (int i = 0; i < count; i++)
            {
                int no = i + 1;
                // A fresh DData is parsed from the same text on every iteration.
                var battleField = BattleMgr.Instance.BattleProcess.AnalyzeFullData(new ETModel.DData(text), 0L, true, true, null);
                if (i == 0)
                {
                    prefix = $"Benchmark-{battleField.BattleType}-{ETModel.DateMgr.Game.GetTimeDesc(startTime, "MMdd-HH_mm_ss")}";
                }
                battleField.BattleInfo.Other.SetString("IsTest", prefix + $"-{no}");
                // Coroutine() starts the battle without awaiting it, so the loop launches the
                // whole batch and the method returns before the battles finish. The captured fail
                // variable is shared by all callbacks and read by the zero action.
                BattleHelper.RunBattle(battleField, battleField.BattleInfo.Level, null, result =>
                    {
                        if (!result)
                        {
                            fail++;
                        }
                        refCounter.Release(1);
                    })
                    .Coroutine();
            }
        }

        public static async ETModel.ETVoid BenchmarkBattles2(int count)
        {
            string text = GetText("Benchmark2");
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            await BattleMgr.Instance.BattleProcess.CheckBattleEnd();
            ETModel.Log.Warning($"开始{count}场战斗测试");
            int startTime = ETModel.DateMgr.Game.Now;
            var refCounter = ETModel.Pool<ETModel.RefCounter>.Take(true);
            refCounter.SetZeroAction(() =>
            {
                ((ETModel.Pool<ETModel.RefCounter>)refCounter).Dispose();
                ETModel.Log.Warning($"压力战斗测试完成: 总次数：{count}, 总测试时间：{ETModel.DateMgr.Game.Now - startTime}秒");
            });
            refCounter.Retain(count);
            // Taken once from the start time, so the task keys run timeDesc-1 up to
            // timeDesc-count.
            string timeDesc = $"{ETModel.DateMgr.Game.GetTimeDesc(startTime, "MMdd-HH_mm_ss")}";
            for (int i = 0; i < count; i++)
            {
                int no = i + 1;
                DoBenchmarkTask2(text, refCounter, $"{timeDesc}-{no}", no).Coroutine();
            }
        }

        private static async ETModel.ETVoid DoBenchmarkTask2(string text, ETModel.RefCounter refCounter, string testKey, int no)
        {
            var data = new ETModel.DData(text);
            if (!string.IsNullOrEmpty(testKey))
            {
                data.SetString("TestKey", testKey);
            }
            // A null result gives a PassTime of 0. Release runs only after the awaited task
            // returns, so the batch summary waits on every queued battle.
            var result = await ETModel.SingleComponent<BattleServerComponent>.Instance.EnqueueTask(data);
            float passTime = result?.QueryFloat("PassTime", 0f) ?? 0f;
            ETModel.Log.Warning($"第{no}场战斗结束, 实际战斗共计 {passTime} 秒");
            refCounter.Release(1);
        }

        public static async ETModel.ETVoid TestBattle(string name)
        {
            var text = GetText(name);
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            await BattleMgr.Instance.BattleProcess.CheckBattleEnd();
            // The current PrintBattleLog value is saved, forced to true for this one battle, and
            // put back after RunBattle has been awaited.
            bool printLog = GlobalConstant.PrintBattleLog;
            GlobalConstant.PrintBattleLog = true;
            var battleField = BattleMgr.Instance.BattleProcess.AnalyzeFullData(new ETModel.DData(text), 0L, true, true, null);
            string testKey = $"{name}-{battleField.BattleType}-{ETModel.DateMgr.Game.GetTimeDesc(ETModel.DateMgr.Game.Now, "MMdd-HH_mm_ss")}";
            battleField.BattleInfo.Other.SetString("IsTest", testKey);
            await BattleHelper.RunBattle(battleField, battleField.BattleInfo.Level, null, null);
            ETModel.Log.Warning("测试战斗完成！");
            GlobalConstant.PrintBattleLog = printLog;
        }
    }
}
