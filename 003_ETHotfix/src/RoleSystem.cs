/*
 * Builds and provisions player roles. CreateRole assembles a new role document from
 * RoleInitConfig.Normal, covering profile, figure, server profile, items, units, teams and
 * records, and writes it to the database. Create, RegisterAccount and CreateAndCopy register an
 * account on the account server and get a role guid from the login server through RegisterDist.
 * They can then boost that role with GenerateSuperPlayer or overwrite it with another role's data
 * through CopyRole. ImportRole replaces a role's stored data with a supplied document, and
 * GetRegistered asks the login server for this dist's account count.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class RoleInitConfig
    {
        public const int TypeNormal = 1;
        public const int TypeSuper = 2;
        /// <summary>
        /// Starting values for a new role: coin and diamond go into the profile, each InitUnits id
        /// becomes a unit, and each InitItems pair becomes an item keyed by ClassId with its count.
        /// </summary>
        public int InitCoin;
        public int InitDiamond;
        public List<int> InitUnits;
        public Dictionary<int, int> InitItems;

        /// <summary>
        /// GetInitRole reads only this Normal preset.
        /// </summary>
        public static RoleInitConfig Normal = new RoleInitConfig
        {
            InitCoin = 0,
            InitDiamond = 0,
            InitUnits = new List<int> { 12002 },
            InitItems = new Dictionary<int, int>()
        };
        public static RoleInitConfig Super = new RoleInitConfig
        {
            InitCoin = 0,
            InitDiamond = 0,
            InitUnits = new List<int> { 12002 },
            InitItems = new Dictionary<int, int>()
        };
    }

    public static class RoleSystem
    {
#pragma warning disable ET0060
        /// <summary>
        /// An actorId of 0 means a new id is generated. The role is stored under actorId.UID() with
        /// the placeholder name N_&lt;uid&gt;, and GameWorldSystem.AddRegister runs only after the
        /// database write completes.
        /// </summary>
        public static async ETTask CreateRole(long actorId = 0, DData extra = null)
        {
            if (actorId == 0)
                actorId = IdGenerater.GenerateId();
            string gguid = actorId.UID();
            //创建角色
            DData role = GetInitRole($"N_{gguid}", extra);
            await Database.Instance.SetRoleDataAsync(gguid, role);
            GameWorldSystem.AddRegister(GameWorld.I);
        }
#pragma warning restore ET0060

        public static async ETTask<int> GetRegistered()
        {
            // Returns the login server's "num" for this dist, or 0 when the reply lacks it.
            DData d = new DData("dist", App.DistId);
            DData reply = await InnerCommand.Send(AppType.LoginServer, Opcode.I4007_AccountNum, d);
            return reply.QueryInt("num", 0);
        }

        /// <summary>
        /// Each top-level key holds one section built by the helpers below. CreateUnits must run
        /// before CreateTeams because it outputs the slots that the teams are built from.
        /// </summary>
        private static DData GetInitRole(string name, DData extra = null)
        {
            DData role = new DData();
            RoleInitConfig config = RoleInitConfig.Normal;
            role.Set("profile", CreateProfile(config));
            role.Set("fi", CreateFigure(name, extra));
            role.Set("sp", CreateSerProfile(extra));
            role.Set("items", CreateItems(config));
            role.Set("units", CreateUnits(config, out DData slots));
            role.Set("teams", CreateTeams(slots));
            role.Set("recordp", CreateRecords(config));
            return role;
        }
        private static DData CreateProfile(RoleInitConfig initConfig)
        {
            DData profile = new DData(3);
            profile.Set("gold", initConfig.InitCoin);
            profile.Set("diamond", initConfig.InitDiamond);
            // The _pn entry is taken from NameComponent through PopValue once for each role
            // created.
            profile.Set("_pn", NameComponentSystem.PopValue(NameComponent.Instance));
            return profile;
        }
        private static DData CreateFigure(string name, DData extra)
        {
            DData figure = new DData(2);
            figure.Set("n", name);
            figure.Set("ct", DateMgr.Game.Now);
            // dist is written only when extra is given; the copy and import paths later overwrite
            // fi.dist with App.DistId.
            if (extra != null)
                figure.Set("dist", extra.Query("dist"));
            return figure;
        }
        private static DData CreateSerProfile(DData args)
        {
            DData ser = new DData(3);
            ser.Set("t_mf", DateMgr.Game.Now);
            // Keys missing from args fall back to null or 0; without args only the timestamp t_mf
            // is stored.
            if (args != null)
            {
                ser.Set("account", args.QueryString("account", null));
                ser.Set("channel", args.QueryInt("channel", 0));
                ser.Set("appId", args.QueryInt("appId", 0));
                ser.Set("dist", args.QueryInt("dist", 0));
            }
            return ser;
        }
        private static DData CreateItems(RoleInitConfig initConfig)
        {
            DData items = new DData();
            if (initConfig.InitItems != null)
            {
                foreach (var entry in initConfig.InitItems)
                {
                    // Each item is keyed by a freshly generated id, so configured entries never
                    // share a key; e.g. InitItems {5:3} yields one entry <uid> → {ClassId 5, num
                    // 3}.
                    long iid = IdGenerater.GenerateId();
                    items.Add(iid.UID(), new DData("ClassId", entry.Key, "num", entry.Value));
                }
            }
            return items;
        }
        private static DData CreateUnits(RoleInitConfig initConfig, out DData slots)
        {
            DData units = new DData();
            slots = new DData();
            // Two fixed units are always created and slotted (at 10000 and 301) before the
            // configured ones. Each unit's key is a newly generated id, and that same id is
            // written into slots.
            long iid = IdGenerater.GenerateId();
            units.Set(iid.UID(), new DData("UnitId", 90001));
            BuildTeamSlot(slots, 10000, iid);
            iid = IdGenerater.GenerateId();
            units.Set(iid.UID(), new DData("UnitId", 91011));
            BuildTeamSlot(slots, 301, iid);
            if (initConfig.InitUnits != null)
            {
                foreach (int unitId in initConfig.InitUnits)
                {
                    UnitConfig config = UnitConfigCategory.Instance.Get(unitId);
                    iid = IdGenerater.GenerateId();
                    DData u = new DData("UnitId", unitId);
                    // Heroes also get their default quality stored as Q.
                    if (config.IsHero)
                        u.SetInt("Q", UnitQualityConfigCategory.Instance.GetDefaultQuality(unitId));
                    units.Set(iid.UID(), u);
                    // Every configured unit targets slot 101, so with several InitUnits entries
                    // they share that slot key.
                    BuildTeamSlot(slots, 101, iid);
                }
            }
            return units;
        }
        private static DData CreateRecords(RoleInitConfig initConfig)
        {
            DData recordp = new DData();
            // Only InitUnits is read here, so the two fixed units from CreateUnits get no records.
            // Unknown ids are logged and skipped.
            foreach (int unitId in initConfig.InitUnits)
            {
                var unitConfig = UnitConfigCategory.Instance.Get(unitId);
                if (unitConfig == null)
                {
                    Log.Error($"不存在单位：{unitId}");
                    continue;
                }
                if (unitConfig.IsHero)
                {
                    // A hero can get three records: its default quality under 1507, a 1 under
                    // 1509, and a 1 under 1501 keyed by its job's GlobalAttrRequire. A job outside
                    // the five listed leaves requirement at None, so no 1501 record is written.
                    recordp.Set(RecordKey.GetKey(1507, unitConfig.Id), UnitQualityConfigCategory.Instance.GetDefaultQuality(unitConfig.Id));
                    recordp.Set(RecordKey.GetKey(1509, unitConfig.Id), 1);
                    GlobalAttrRequire requirement = GlobalAttrRequire.None;
                    switch (unitConfig.UnitJob)
                    {
                        case UnitJob.Summoner: requirement = GlobalAttrRequire.GainSummoner; break;
                        case UnitJob.Mage: requirement = GlobalAttrRequire.GainMage; break;
                        case UnitJob.Archer: requirement = GlobalAttrRequire.GainArcher; break;
                        case UnitJob.Guardian: requirement = GlobalAttrRequire.GainGuardian; break;
                        case UnitJob.Vanguard: requirement = GlobalAttrRequire.GainCharge; break;
                    }
                    if (requirement != GlobalAttrRequire.None)
                        recordp.Set(RecordKey.GetKey(1501, (int)requirement), 1);
                }
            }
            return recordp;
        }
        public static DData GenerateTeam(DData slots)
        {
            // A team stores the slot map under l, a fixed s of 100 and an empty sa.
            return new DData
            {
                { "l", slots },
                { "s", 100 },
                { "sa", new DData() },
            };
        }
        public static void BuildTeamSlot(DData slots, int slot, long unitIID)
        {
            slots.Set(UnitSlotConfig.KEY(slot), unitIID);
        }
        private static DData CreateTeams(DData slots)
        {
            DData team = new DData();
            // Teams 1 and 31 are both built from the same slots DData that is passed in.
            AddTeam(team, 1, slots);
            AddTeam(team, 31, slots);
            return team;
        }
        private static void AddTeam(DData team, int index, DData slots)
        {
            // The index becomes a string key, e.g. "1" and "31".
            team.Add(index.ToString(), GenerateTeam(slots));
        }

        public static DData CreateExploreDBase()
        {
            // Holds only the base time bt, set to the current game time; GenerateSuperPlayer uses
            // it to refresh explore state.
            return new DData() { { "bt", DateMgr.Game.Now } };
        }

        public static async ETTask LoadLadder(Player player)
        {
            await LadderComponentSystem.Join(LadderComponent.Instance, player.Role);
        }

        public static async ETTask Create(string account, string password, bool super = false)
        {
            // The role is created only after the account server accepts the account. RegisterDist
            // then returns the role guid, or null on failure, and only the super flag leads to
            // loading and boosting it.
            if (await CreateAccount(account, password))
            {
                string targetLGuid = await RegisterDist(account);
                if (targetLGuid != null)
                {
                    // 账号所属服务器
                    if (super)
                    {
                        var player = await PlayerComponent.Instance.GetOrLoad(targetLGuid.UID());
                        await GenerateSuperPlayer(player);
                        player.RecycleIfInactive(false);
                    }
                }
            }
        }

        public static async ETTask<string> RegisterAccount(string account, string password)
        {
            // Returns null if either step fails; otherwise returns the role guid from the login
            // server.
            if (!await CreateAccount(account, password))
                return null;
            else
                return await RegisterDist(account);
        }

        public static async ETTask<bool> CopyRole(Player player, string target, string name)
        {
            // The export runs outside the try, so a failure there propagates to the caller instead
            // of returning false.
            DData data = player.Role.ExportToDbase();
            try
            {
                // If the name cannot be set for target, the fallback N_<target> is used, the same
                // form that CreateRole uses.
                if (!await NameComponentSystem.TrySetName(NameComponent.Instance, target, name, false))
                    name = $"N_{target}";
                DData oldFigure = data.QueryData("fi");
                // fi is a new DData filled by Copy from the source figure, and the name and dist
                // changes go into it.
                DData fi = new DData();
                fi.Copy(oldFigure);
                fi.Set("n", name);
                fi.Set("dist", App.DistId);
                data.Set("fi", fi);
                // The server profile is replaced with only _cp = true, and the leg and fri
                // sections are dropped, so none of these come over from the source.
                DData s = new DData();
                s.Set("_cp", true);
                data.Set("sp", s);
                data.Remove("leg");
                data.Remove("fri");
                // items, units and teams are removed from the target first, and then the whole
                // document is written.
                await Database.Instance.RemoveRoleDataAsync(target, new[] { "items", "units", "teams" });
                await Database.Instance.SetRoleDataAsync(target, data);
            }
            catch (System.Exception e)
            {
                Log.Error(e);
                return false;
            }
            return true;
        }

        public static async ETTask<string> ImportRole(string target, DData data)
        {
            // Returns an error message on bad input and null on success; only the presence of fi
            // is checked.
            if (data == null || !data.ContainsKey("fi"))
                return "数据格式不正确，请检查!!!";
            DData oldFigure = data.QueryData("fi");
            DData fi = new DData();
            fi.Copy(oldFigure);
            fi.Set("dist", App.DistId);
            data.Set("fi", fi);
            data.Remove("leg");
            data.Remove("fri");
            // The target's player is recycled before the imported data is written.
            await PlayerComponent.Instance.Recycle(target.UID(), true);
            await Database.Instance.ImportRoleDataAsync(target, data);
            return null;
        }

        public static async ETTask CreateAndCopy(string account, string password, string name, string copyName)
        {
            string guid = await RegisterAccount(account, password);
            if (guid != null)
            {
                // The source role is found by display name, and the new account's guid receives a
                // copy of it named name.
                string targetGuid = await NameComponentSystem.GetGuidByName(NameComponent.Instance, copyName);
                if (targetGuid == null)
                {
                    Log.Info($"Can't find role with name {copyName}");
                }
                else
                {
                    var player = await PlayerComponent.Instance.GetOrLoad(targetGuid.UID());
                    await CopyRole(player, guid, name);
                    player.RecycleIfInactive(false);
                }
            }
        }

        private static async ETTask GenerateSuperPlayer(Player player)
        {
            // 开启所有教学
            foreach (var kv in TutorialMgr.Instance.GetAllType())
                player.SetTutorials(kv.Key);
            // Unlocks every GlobalAttrRequire value from GainGuide up to, but not including,
            // GainDiceBetGamble.
            const int AchieveStart = (int)GlobalAttrRequire.GainGuide;
            const int AchieveEnd = (int)GlobalAttrRequire.GainDiceBetGamble;
            for (int i = AchieveStart; i < AchieveEnd; i++)
                await player.DoUnlock(i);
            // 金币、钻石
            player.AddGold(1000000000, "GM", 1);
            player.AddDiamond(5000000, "GM", 1);
            // 进度
            player.Profile.SetBattleChapter(4, 1, false);
            // 探索
            player.Role.Explore.Refresh(CreateExploreDBase());

            // 排位赛
            await LoadLadder(player);

            // 所有图鉴
            var collections = CollectionConfigCategory.Instance.Values;
            // complete stays true only when no collection had to be added. So the bonus of 5 per
            // collection and the five 200-unit product bonuses are given only on a run that added
            // nothing; a run that adds collections skips them.
            bool complete = true;
            foreach (var config in collections)
            {
                // Collections that CollageHelper hides in review are neither added nor counted as
                // missing.
                if (!player.Role.Collections.Contains(config.Id) && !SingleComponent<CollageHelper>.Instance.HideInReview(player, config.Id))
                {
                    player.AddCollection(config.Id, "GM", 1);
                    complete = false;
                }
            }
            if (complete)
            {
                foreach (var config in collections)
                {
                    if (player.Role.Collections.Contains(config.Id))
                        player.GiveBonus(config.Id, 5, "GM", 1);
                }
                player.GiveBonus((int)ProductType.Aquilaria, 200, "GM", 1);
                player.GiveBonus((int)ProductType.Succinum, 200, "GM", 1);
                player.GiveBonus((int)ProductType.Myrrha, 200, "GM", 1);
                player.GiveBonus((int)ProductType.Olibanum, 200, "GM", 1);
                player.GiveBonus((int)ProductType.Musca, 200, "GM", 1);
            }

            // 全部绘卷，160级
            var list = Pools.GetList<int>();
            list.AddRange(UnitConfigCategory.Instance.Keys);
            foreach (UnitEns item in player.Role.UnitContainer.Values)
                list.Remove(item.UnitId);
            foreach (int unitId in list)
            {
                var unit = UnitConfigCategory.Instance.Get(unitId);
                if (unit.Disable)
                    continue;
                // Disabled units are skipped, and only the Player, Partner, HeroPartner, HeroActor
                // and HeroAssist types are added.
                switch (unit.UnitType)
                {
                    case UnitType.Player:
                    case UnitType.Partner:
                    case UnitType.HeroPartner:
                    case UnitType.HeroActor:
                    case UnitType.HeroAssist:
                        player.AddUnit(unitId, "创角");
                        break;
                    default: continue;
                }
            }
            // The pooled list is returned before the level loop, which walks the unit container
            // instead.
            Pools.Release(list);
            // Every owned unit, including those just added, is set to level 160 before RefreshGrow
            // is called.
            foreach (var unit in player.Role.UnitContainer.Values)
            {
                var unitEns = unit as UnitEns;
                unitEns.Level = 160;
                unitEns.RefreshGrow();
            }

            // All changes above are persisted by one FlushAsync at the end.
            await player.Role.FlushAsync();
        }

        /// <summary>
        /// Unlike the two-argument overload, this sends a caller-chosen guid and distId to the
        /// login server and returns an error description, or null on success.
        /// </summary>
        public static async ETTask<string> RegisterAccount(string account, string password, int distId, string guid)
        {
            if (!await CreateAccount(account, password))
                return "账号注册失败";
            DData d = new DData(3);
            d.Set("account", account.FormatAccount(GameChannel.None));
            d.Set("dist", distId);
            d.Set("guid", guid);
            DData res = await InnerCommand.Send(AppType.LoginServer, Opcode.I4002_AccountGuid, d);
            if (!res.IsSuccess())
            {
                Log.Warning($"创建账号({account})失败，原因：{res.GetErrorDesc()}");
                return res.GetErrorDesc();
            }
            return null;
        }

        private static async ETTask<bool> CreateAccount(string account, string password)
        {
            // 在账号服务器上注册
            DData d = new DData(4);
            d.Set("account", account);
            d.Set("password", password);
            // Every created account uses App.TestIDCard, and its name is a robot name derived from
            // a freshly generated id.
            d.Set("idCard", App.TestIDCard);
            d.Set("name", BattleHelper.GetRobotName(IdGenerater.GenerateId())); // 王八的名字要不一样
            DData res = await InnerCommand.Send(AppType.AccountServer, Opcode.I2005_AccountCreate, d);
            if (!res.IsSuccess())
            {
                Log.Warning($"创建账号({account})失败，原因：{res.GetErrorDesc()}");
                return false;
            }
            return true;
        }

        private static async ETTask<string> RegisterDist(string account)
        {
            DData req = new DData(2);
            // The account is formatted with GameChannel.None for the login server lookup, and the
            // role guid is read from the reply's role field.
            req.Set("account", account.FormatAccount(GameChannel.None));
            req.Set("dist", App.DistId);
            DData reply = await InnerCommand.Send(AppType.LoginServer, Opcode.I4002_AccountGuid, req);
            if (!reply.IsSuccess())
            {
                Log.Warning($"创建账号({account})失败，原因：{reply.GetErrorDesc()}");
                return null;
            }
            return reply.QueryString("role");
        }
    }

}
