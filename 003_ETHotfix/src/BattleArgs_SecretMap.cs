/*
 * Secret map battles use a 180-second limit and NeedLog false. The fill block is built from the
 * player's secret map state plus request fields.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 秘境地图战斗
    /// </summary>
    public class BattleArgs_SecretMap : BaseBattleArgs
    {
        public override bool NeedLog
        {
            get { return false; }
        }

        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            // Only wins are considered, and a missing config or one with LvType above 0 is never
            // verified.
            if (args.QueryBoolean("isWin") == false) return BattleCheckKind.None;
            var configId = args.QueryInt("configId");
            var secretMapConfig = SecretMapConfigCategory.Instance.Get(configId);
            if (secretMapConfig == null || secretMapConfig.LvType > 0) return BattleCheckKind.None;
            // The level comes from the 55000 group by the config's LvID. Verification is Direct
            // only when its first detail entry has Num 1 and IsTeam set; every other outcome,
            // including a missing level, detail list or detail config, is None.
            LevelConfig levelConfig = SingleComponent<LevelHelper>.Instance
                .GetLevel(55000, secretMapConfig.LvID);
            if (levelConfig != null && levelConfig.Detail != null)
            {
                LevelDetailConfig subConfig = SingleComponent<LevelHelper>.Instance
                    .GetDetail(levelConfig.Chapter, levelConfig.Detail[0]);
                if (subConfig != null && subConfig.Num == 1 && subConfig.IsTeam)
                {
                    return BattleCheckKind.Direct;
                }
            }
            return BattleCheckKind.None;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var secretMapInfo = player.Role.SecretMapInfo;
            var data = new DData();
            var configId = args.QueryInt("configId");
            SecretMapConfigCategory.Instance.Get(configId);
            var level = args.QueryInt("level");
            // cpt is fixed at 1, and the request level is reported both as lv and as slv. scpt
            // comes from the player's secret map Chapter.
            data.SetInt("cpt", 1);
            data.SetInt("lv", level);
            data.SetInt("scpt", secretMapInfo.Chapter);
            data.SetInt("slv", level);
            data.SetInt("spos", args.QueryInt("TriggerPos"));
            data.SetInt("slayer", args.QueryInt("Layer"));
            data.SetInt("sid", configId);
            // The attribute dictionary is copied entry by entry as Fix64 values under attr. When
            // GetAttrDict returns null, no attr key is added.
            var dict = secretMapInfo.GetAttrDict();
            if (dict != null)
            {
                var attrDb = new DData();
                dict.Foreach((key, value) => attrDb.SetFix64(key, value));

                data.SetData("attr", attrDb);
            }
            return data;
        }
    }
}
