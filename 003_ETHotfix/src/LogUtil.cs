/*
 * Each resource change or role event becomes one Log_Resource or Log_Action entry made through
 * LogBase<T>.Create().Log, and most are then passed on to TA with the same figures. The resource
 * methods all pass through LogResource, which takes a kind string, class id, instance id, the
 * current value and the change. The action methods pass through LogAction with a DData of named
 * fields. Only the order overload of LogCharge skips these helpers, because it has no Role.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// The game log: resource changes and role events written to the log database
    /// (Log_Resource, Log_Action), each also handed to the analytics log (TA) where it has an
    /// event for it. Callers that report to TA themselves only get the database entry here.
    /// </summary>
    public static class LogUtil
    {
        #region 资源
        /// <summary>
        /// As an extension with isGot defaulting to false, a plain role.LogDiamond call records a
        /// spend; current and num reach both logs unchanged.
        /// </summary>
        public static void LogDiamond(this Role role, long current, long num, string logFrom, bool isGot = false)
        {
            LogResource(role, "Diamond", 0, null, current, num, logFrom, isGot);
            // The database entry is made before TA is called, so if TA throws, the entry has
            // already been written.
            TA.LogDiamond(role.Player, current, num, logFrom, isGot);
        }

        public static void LogGold(Role role, long current, long num, string logFrom, bool isGot)
        {
            LogResource(role, "Gold", 0, null, current, num, logFrom, isGot);
            TA.LogGold(role.Player, current, num, logFrom, isGot);
        }

        public static void LogVoucher(Role role, long current, long num, string logFrom, bool isGot)
        {
            LogResource(role, "Voucher", 0, null, current, num, logFrom, isGot);
            TA.LogVoucher(role.Player, current, num, logFrom, isGot);
        }

        /// <summary>
        /// Unit experience gets only the database entry, with no TA event.
        /// </summary>
        public static void LogUnitExp(Role role, long current, long num, string logFrom, bool isGot)
        {
            LogResource(role, "UnitExp", 0, null, current, num, logFrom, isGot);
        }

        public static void LogItem(this Role role, int classId, long current, long num, string logFrom, bool isGot = true)
        {
            LogResource(role, "Item", classId, null, current, num, logFrom, isGot);
            // TA takes ints, so current and num are narrowed here, while the database entry keeps
            // the full long values.
            TA.LogItem(role.Player, classId, (int)current, (int)num, logFrom, isGot);
        }

        /// <summary>
        /// Relics and artifacts are always logged as gains, with no instance id and no TA event.
        /// </summary>
        public static void LogRelic(Role role, int classId, long current, long num, string logFrom)
        {
            LogResource(role, "Relic", classId, null, current, num, logFrom, true);
        }

        public static void LogArtifact(Role role, int classId, long current, long num, string logFrom)
        {
            LogResource(role, "Artifact", classId, null, current, num, logFrom, true);
        }

        /// <summary>
        /// The unit's Index is the instance id, and fromType goes only to the database; TA gets
        /// level and quality instead.
        /// </summary>
        public static void LogUnit(Role role, UnitEns unit, int current, int num, string logFrom, bool isGot, int fromType)
        {
            LogResource(role, "Unit", unit.UnitId, unit.Index, current, num, logFrom, isGot, fromType);
            TA.LogUnit(role.Player, unit.UnitId, unit.Index, unit.Level, unit.Quality, current, num, logFrom, isGot);
        }

        public static void LogSpecialUnit(Role role, UnitEns unit, int current, int num, string logFrom, bool isGot)
        {
            LogResource(role, "SpecialUnit", unit.UnitId, unit.Index, current, num, logFrom, isGot);
            TA.LogSpecialUnit(role.Player, unit.UnitId, unit.Index, unit.Level, unit.Quality, current, num, logFrom, isGot);
        }

        public static void LogEquip(Role role, EquipEns equip, int current, int num, string logFrom, int fromType)
        {
            LogResource(role, "Equip", equip.ClassId, equip.Index, current, num, logFrom, true, fromType);
            // TA.LogEquip gets fromType first and the class id as a string, but not current or
            // isGot.
            TA.LogEquip(role.Player, fromType, equip.ClassId.ToString(), equip.Index, num, logFrom);
        }

        /// <summary>
        /// Each call creates a new Log_Resource. Currencies pass class id 0 and a null instance id,
        /// and callers without an origin leave fromType at 0.
        /// </summary>
        private static void LogResource(Role role, string kind, int classId, string iid, long current, long num, string logFrom, bool isGot, int fromType = 0)
        {
            LogBase<Log_Resource>.Create().Log(role, kind, classId, iid, current, num, logFrom, isGot, fromType);
        }
        #endregion

        #region 行为
        public static void LogLogin(Player player, int state)
        {
            // The login state is wrapped as a one-field DData; no TA event.
            LogAction(player.Role, "Login", new DData("state", state));
        }

        public static void LogCharge(Role role, DData order)
        {
            // This overload and the Owner one both write kind "Charge" with the order DData as
            // given.
            LogAction(role, "Charge", order);
        }

        /// <summary>
        /// An order settled while its role is not loaded is logged under the order's owner.
        /// </summary>
        public static void LogCharge(OrderComponent.Owner owner, DData order)
        {
            LogBase<Log_Action>.Create().Log(owner, "Charge", order);
        }

        public static void LogRebate(Role role, int id)
        {
            LogAction(role, "Rebate", new DData("id", id));
        }

        /// <summary>
        /// Activity and Theme entries share the same four fields and differ only in kind.
        /// </summary>
        public static void LogActivity(Player player, int id, int no, bool expired = false, bool vip = false)
        {
            LogAction(player.Role, "Activity", new DData("id", id, "no", no, "expired", expired, "vip", vip));
        }

        public static void LogTheme(Player player, int id, int no, bool expired = false, bool vip = false)
        {
            LogAction(player.Role, "Theme", new DData("id", id, "no", no, "expired", expired, "vip", vip));
        }

        public static void CastleLevelUp(Player player, int beforeLevel, int currentLevel)
        {
            LogAction(player.Role, "CastleLevelUp", new DData("before", beforeLevel, "now", currentLevel));
        }

        /// <summary>
        /// level is the unit's level after the upgrade of upgradeLv levels.
        /// </summary>
        public static void UnitLevelUp(Player player, UnitEns unit, int level, int upgradeLv, bool isBreak)
        {
            // The before level is derived: level 12 with upgradeLv 3 logs before 9 and now 12, and
            // TA gets that before value of 9.
            LogAction(player.Role, "UnitLevelUp", new DData("uid", unit.Index, "id", unit.UnitId, "before", level - upgradeLv, "now", level, "break", isBreak));
            TA.LogUnitLevel(player, unit, level - upgradeLv, isBreak);
        }

        public static void UnitQualityUp(Player player, UnitEns unit, int oldQuality)
        {
            // The new quality is read from unit.Quality, so the unit must already be updated
            // before this is called; the same holds for unit.Level in UnitRebirth.
            LogAction(player.Role, "UnitQualityUp", new DData("uid", unit.Index, "id", unit.UnitId, "before", oldQuality, "now", unit.Quality));
            TA.LogUnitQuality(player, unit, oldQuality);
        }

        public static void UnitRebirth(Player player, UnitEns unit, int oldLevel)
        {
            LogAction(player.Role, "UnitRebirth", new DData("uid", unit.Index, "id", unit.UnitId, "before", oldLevel, "now", unit.Level));
            TA.LogUnitRebirth(player, unit, oldLevel);
        }

        public static void ArtifactActive(Player player, CollectionEns artifact)
        {
            LogAction(player.Role, "ArtifactActive", new DData("id", artifact.ID));
            TA.LogArtifactActive(player, artifact);
        }

        public static void ArtifactStarUp(Player player, CollectionEns artifact, int collect)
        {
            // collect goes only into the database entry; TA receives just the artifact.
            LogAction(player.Role, "ArtifactStarUp", new DData("id", artifact.ID, "star", artifact.Star, "collect", collect));
            TA.LogArtifactStarUp(player, artifact);
        }

        /// <summary>
        /// Each call creates a new Log_Action, and args are stored under the given kind.
        /// </summary>
        private static void LogAction(Role role, string kind, DData args)
        {
            LogBase<Log_Action>.Create().Log(role, kind, args);
        }
        #endregion
    }
}
