/*
 * Keeps the relic handler registry and the preconditions for upgrading and drawing relics. Load
 * rebuilds the registry by creating an instance of each ARelicHandler subclass that the event
 * system reports and keying it by its Type. The check methods return an error string or the result
 * of the role's cost check.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public static class RelicComponentSystem
    {

        public static void Load(this RelicComponent self)
        {
            // Clearing first lets a reload replace the old handler instances.
            self.Handlers.Clear();
            foreach (var type in Game.EventSystem.GetSubclass(typeof(ARelicHandler)))
            {
                var entry = Activator.CreateInstance(type) as ARelicHandler;
                self.Handlers.Add(entry.Type, entry);
            }
        }

        public static ARelicHandler GetHandler(this RelicComponent self, int type)
        {
            return self.Handlers.GetValue(type) as ARelicHandler;
        }

        public static string CheckUpgrade(this RelicComponent self, Role role, RelicEns relic)
        {
            if (relic == null)
            {
                return string.Empty;
            }
            // No config for the next level means the relic is already at its top level.
            var cfg = RelicLevelConfigCategory.Instance.GetConfig(relic.ClassId, relic.Level + 1);
            if (cfg == null)
            {
                return ErrTypes.RelicMaxLevel;
            }
            return role.CheckCostX(CurrencyType.ImperialLy, cfg.Cost);
        }

        public static string CheckDrawGuard(this RelicComponent self, Role role)
        {
            var id = RelicConfigCategory.Instance.GetDrawItem(role);
            var cfg = RelicConfigCategory.Instance.Get(id);
            // string.Empty is returned when there is no config, when draw progress is below the
            // guard, or when the relic is already owned; null comes back only when the guard is
            // reached for a relic the role lacks.
            if (cfg == null || role.Profile.RelicDrawProg < cfg.Guard)
            {
                return string.Empty;
            }
            if (role.HasRelic(id))
            {
                return string.Empty;
            }
            return null;
        }

        /// <summary>
        /// 至宝抽卡
        /// </summary>
        public static string CheckDraw(this RelicComponent self, Role role, int times)
        {
            return role.CheckCostX(CurrencyType.RelicDictum, times);
        }
    }
}
