/*
 * Lists the indices of entries in an appellation container whose effects currently apply;
 * CanAdditive decides each entry by config lookup, activation and expiry.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public static class AppellationExtension
    {
        /// <summary>
        /// 获得所有可以激活且属性生效的称号
        /// </summary>
        public static List<int> GetAllAdditive(this AppellationContainer self)
        {
            List<int> results = new();
            foreach(AppellationEns item in self.Values)
            {
                if (item.CanAdditive())
                    results.Add(int.Parse(item.Index));
            }
            return results;
        }
        /// <summary>
        /// 检查称号是否可以激活并生效属性
        /// </summary>
        /// <param name="checkActiva">检查是否需要激活</param>
        public static bool CanAdditive(this AppellationEns self, bool checkActiva = true)
        {
            FigureItemConfig config = FigureItemConfigCategory.Instance.Get(int.Parse(self.Index));
            if (config == null) return false;
            // Passing checkActiva false skips the Type check, so an entry not yet activated can
            // still pass.
            if (checkActiva && self.Type == 0) return false;
            if (!config.IsTimeLimit()) return true;
            // Strictly greater: an entry whose Time equals the current game time already counts as
            // expired.
            return self.Time - DateMgr.Game.Now > 0;
        }
    }
}
