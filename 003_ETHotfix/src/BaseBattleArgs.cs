/*
 * Builds the server-side battle record for a finished battle and decides how that battle should be
 * verified. Create maps a BattleType to a subclass named ETHotfix.BattleArgs_<type> by reflection,
 * and falls back to this base class when no such class exists. Init stores the type, the optional
 * player and the request args, then calls the OnInit hook. GetBattleCheckKind applies the global
 * switches before asking the subclass. GetBattleRecordDb collects team, seed, tactics, fill data
 * and version fields into a new DData, and subclasses add play-specific values through the
 * protected FillData hook.
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// 战斗参数
    /// </summary>
    public class BaseBattleArgs
    {
        /// <summary>
        /// Set once by Init; subclasses use it to look up per-play data on the player.
        /// </summary>
        protected BattleType battleType;
        /// <summary>
        /// May be null (see Create). The base class guards every use with ?. or a null check, but
        /// most subclass hooks dereference it directly, so those plays need a player.
        /// </summary>
        protected Player player;
        /// <summary>
        /// Request parameters. IsPure and GetBattleRecordDb read them unconditionally, so they must
        /// not be null.
        /// </summary>
        protected DData args;

        /// <summary>
        /// Defaults to true; several plays override it to false. Nothing in this class reads it.
        /// </summary>
        public virtual bool NeedLog
        {
            get { return true; }
        }

        /// <summary>
        /// True when the request flag isHook is set. The record is then built only from what the
        /// request carries, and the player's stored team, seed, tactics and battle fills are not
        /// pulled in.
        /// </summary>
        public bool IsPure
        {
            get { return args.QueryBoolean("isHook"); }
        }

        /// <summary>
        /// 构造函数
        /// [player] 可能为空
        /// </summary>
        /// <param name="args"></param>
        public static BaseBattleArgs Create(BattleType battleType, Player player, DData args)
        {
            // Interpolating the enum uses its name, so BattleType.Arena resolves to
            // ETHotfix.BattleArgs_Arena. Type.GetType without an assembly name searches only the
            // calling assembly and the core library, so the subclass must live in this assembly.
            string classname = $"ETHotfix.BattleArgs_{battleType}";
            Type type = Type.GetType(classname);
            if (null == type)
            {
                Log.Error("没有实现战斗参数类: " + classname);
            }

            // A missing class falls back to the base behaviour: no check, a 300-second limit and
            // no fill data. A found type must derive from BaseBattleArgs and have a public
            // parameterless constructor; otherwise CreateInstance throws or the as-cast yields
            // null.
            BaseBattleArgs obj = (null == type) ? new BaseBattleArgs() : Activator.CreateInstance(type) as BaseBattleArgs;
            obj.Init(battleType, player, args);
            return obj;
        }

        /// <summary>
        /// [player] 可能为空
        /// </summary>
        /// <param name="args"></param>
        public void Init(BattleType battleType, Player player, DData args)
        {
            this.battleType = battleType;
            this.player = player;
            this.args = args;
            // OnInit runs after all three fields are set, so overrides can read them.
            OnInit();
        }

        /// <summary>
        /// 子类修改重写此方法
        /// </summary>
        protected virtual void OnInit() { }

        /// <summary>
        /// Order matters. A subclass PreCheck of true skips verification even when
        /// Define.CheckBattle would force it, and NoCheckBattle wins over CheckBattle. The per-play
        /// GetCheckKind decides only when neither global switch is set.
        /// </summary>
        public BattleCheckKind GetBattleCheckKind()
        {
            if (PreCheck()) return BattleCheckKind.None;
            if (Define.NoCheckBattle) return BattleCheckKind.None;
            if (Define.CheckBattle) return BattleCheckKind.Direct;
            return GetCheckKind();
        }

        /// <summary>
        /// 获取战报DB
        /// [isBattle] 有客户端玩法参与验算
        /// 还是直接服务端验算
        /// </summary>
        /// <returns></returns>
        public DData GetBattleRecordDb(bool isBattle)
        {
            var db = new DData();
            db.SetInt("type", (int)this.battleType);
            var isHook = IsPure;
            // 队伍ID
            if (args.ContainsKey("team"))
            {
                // An explicit team in the request always wins. The player's stored battle team is
                // used only for non-hook battles.
                db.Set("team", args.QueryData("team"));
            }
            else if (isHook == false)
            {
                // Yields null when player is null.
                db.Set("team", player?.GetBattleTeam(battleType));
            }
            // 随机种子
            if (args.ContainsKey("seed"))
            {
                db.SetLong("seed", args.QueryLong("seed"));
            }
            else if (isHook == false)
            {
                // Falls back to seed 0 when there is no player.
                db.SetLong("seed", player?.GetBattleSeed(battleType) ?? 0);
            }
            // 战术
            var tacticList = args.QueryBooleanList("tacticList");
            // Tactics resolve in this order: the request's tacticList, then the player's tactics
            // for this battle type, then a list derived from the player's profile. Hook battles
            // and battles without a player keep whatever the request sent, possibly null.
            if (tacticList == null && player != null && isHook == false)
            {
                tacticList = player.GetBattleTactics(battleType);
                if (tacticList == null) tacticList = BattleHelper.GetTacticsList(player.Profile);
            }
            var tacticLogStr = BattleHelper.GetTacticsLog(tacticList);
            // The tactics key is written only when GetTacticsLog produces a non-empty string.
            if (string.IsNullOrEmpty(tacticLogStr) == false)
            {
                db.SetString("tactics", tacticLogStr);
            }
            // 特殊操作
            var optList = args.QueryStringList("op");
            // An absent or empty op list leaves no opt key.
            if (optList != null && optList.Count > 0)
            {
                db.Set("opt", optList);
            }
            // 战斗到次数需求
            CheckFillData(db);
            // 同时进行的玩法项
            var ts = player?.GetBattleTeams(battleType);
            if (ts != null && ts.Count > 0)
            {
                db.CopyDeeply(ts);
            }
            // 先前战斗版本
            db.SetLong("fseed", args.QueryLong("fseed"));
            db.SetLong("cbv", args.QueryLong("cbv"));
            // sbv records this server's BattleMgr.FVersion next to the client-sent cbv and fseed.
            db.SetLong("sbv", BattleMgr.FVersion);
            db.SetBoolean("iswin", args.QueryBoolean("isWin"));
            // Server-only verification (isBattle false) stores the client's stat block and flags
            // over-long battles. Client-assisted verification instead tags the record with the
            // district id and the player guid.
            if (!isBattle)
            {
                float time = BattleHelper.Frame2Time(args.QueryInt("frame"));
                int maxTime = GetMaxTime();
                var statData = args.QueryData("stat");
                db.Set("stat", statData);
                // Allows a 10-second margin. With the default 300-second limit, a battle converted
                // to 311 seconds is logged and one of 305 is not. Only a log is written; the
                // record is still returned.
                if (time > maxTime + 10)
                {
                    int lv = args.QueryInt("level");
                    Log.Error($"[{player?.Name}-{player?.Role.Guid}] 服务端-v{BattleMgr.FVersion} [{BattleHelper.GetBattleName(battleType)}-{lv}]超时({time}|{maxTime}秒), {(args.QueryBoolean("isWin") ? "胜利" : "失败")}，疑似存在作弊情况，请检查\n{db}");
                }
            }
            else
            {
                // 分庭
                db.SetInt("dist", App.DistId);
                // 玩家ID
                if (player != null)
                {
                    db.SetString("guid", player.Role.Guid);
                }
            }
            return db;
        }

        /// <summary>
        /// Merges three sources into the fill block in order: the subclass FillData result, the
        /// request's battlefills, then (non-hook only) the player's battle fills for this type.
        /// Each later non-empty source is deep-copied onto the result, which is created if the
        /// subclass returned null. fill is written only when a non-null block results.
        /// </summary>
        void CheckFillData(DData battleDb)
        {
            bool isHook = IsPure;
            // 子类报数据
            var fillData = FillData(battleDb);
            // 通常是请求中带的参数
            var fillData2 = args.QueryData("battlefills");
            if (fillData2 != null && fillData2.Count > 0)
            {
                fillData ??= new();
                fillData.CopyDeeply(fillData2);
            }
            if (isHook == false)
            {
                // 可能通过玩法配置获得的参数
                fillData2 = player?.GetBattleFills(battleType);
                if (fillData2 != null && fillData2.Count > 0)
                {
                    fillData ??= new();
                    fillData.CopyDeeply(fillData2);
                }
            }
            if (fillData != null)
            {
                battleDb.SetData("fill", fillData);
            }
        }

        /// <summary>
        /// 检查是否需要拦截战斗上报
        /// </summary>
        /// <returns></returns>
        protected virtual bool PreCheck()
        {
            return false;
        }

        /// <summary>
        /// 获取战斗验算类型
        /// </summary>
        /// <returns></returns>
        protected virtual BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.None;
        }

        /// <summary>
        /// 玩法最大耗时
        /// </summary>
        /// <returns></returns>
        protected virtual int GetMaxTime()
        {
            return 300;
        }

        /// <summary>
        /// 请求上报数据
        /// </summary>
        /// <returns></returns>
        protected virtual DData FillData(DData battleDb)
        {
            return null;
        }
    }
}
