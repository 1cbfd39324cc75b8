/*
 * Provides extension methods on ThroneEns that read its Units slots and its config tables.
 * RefreshThroneAttr pushes a refresh to every seated unit, CheckEmpty and GetUnitPos inspect the
 * slots, and Config and GetQuality look up ThroneConfig by ClassId. GetAttrs builds the stat
 * bonus: it starts from GetEnegyAttrs, which gives a quarter of the injected throne's level and
 * star stats when Inject is positive. It then adds this throne's own level and star stats, both
 * looked up by quality.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 船给随从增加的属性部分
    /// </summary>
    public static class ThroneEnsExtension
    {
        //刷新船如果用随从时
        public static void RefreshThroneAttr(this ThroneEns self)
        {
            // A null Units list counts as zero slots, and ids of 0 or less mark empty slots that
            // are skipped.
            for (int i = 0, count = self.Units?.Count ?? 0; i < count; i++)
            {
                if (self.Units[i] > 0)
                {
                    UnitEnsExtension.RefreshThrone(self.Domain.GetUnit(self.Units[i]));
                }
            }
        }

        public static int GetUnitPos(this ThroneEns self, long unitIID)
        {
            // Returns -1 when the unit is not in Units.
            return self.Units.IndexOf(unitIID);
        }

        public static bool CheckEmpty(this ThroneEns self)
        {
            // A null Units list counts as empty; true means no slot holds a positive id.
            if ( self.Units==null)
            {
                return true;
            }
            foreach (var VARIABLE in self.Units)
            {
                if (VARIABLE > 0)
                {
                    return false;
                }
            }

            return true;
        }
        
        public static ThroneConfig Config(this ThroneEns self)
        {
            return ThroneConfigCategory.Instance.Get(self.ClassId);
        }

        public static int GetQuality(this ThroneEns self)
        {
            return self.Config().Quality;
        }
        
        /// <summary>
        /// 获取船给随从的属性吸收提升
        /// self 船
        /// injectThrone 存在注入关系 会有属性提升
        /// </summary>
        /// <param name="self"></param>
        /// <param name="injectThrone"></param>
        /// <returns></returns>
        public static Dictionary<string, Fix64> GetAttrs(this ThroneEns self, ThroneEns injectThrone)
        {
            //合体部分
            var dic = self.GetEnegyAttrs(injectThrone);
            var quality = self.Config().Quality;
            // This throne's own star and level rows are keyed by its quality.
            var star = ThroneStarConfigCategory.Instance.GetConfig(quality, self.Star);
            var level = ThroneLevelConfigCategory.Instance.GetConfig(quality, self.Level);

            dic.AddValue("Hp", (Fix64)(level.Hp + star.Hp));
            dic.AddValue("Atk", (Fix64)(level.Atk + star.Atk));
            dic.AddValue("Defend", (Fix64)(level.Defend + star.Defend));
            // Only DamageReduce is scaled to a fraction, so a combined 15 becomes 0.15; the other
            // stats are added as whole values.
            dic.AddValue("DamageReduce", (level.DamageReduce+star.DamageReduce)/Fix64.hundred);
            
            return dic;
        }

    
        public static Dictionary<string, Fix64> GetEnegyAttrs(this ThroneEns self, ThroneEns injectThrone)
        {
            Dictionary<string, Fix64> dic = new Dictionary<string, Fix64>();
            if (self.Inject > 0)
            {
                // When Inject is positive but no injectThrone is given, the bonus stays empty.
                if (injectThrone == null)
                {
                    return dic;    
                }
                // The injected stats are taken at a quarter rate: level Hp 400 plus star Hp 100
                // gives 500, which contributes 125.
                var rate = (Fix64)0.25f;
            
                // These config rows come from the injected throne's quality, level and star, not
                // this throne's.
                var quality = injectThrone.Config().Quality;
            
                var level = ThroneLevelConfigCategory.Instance.GetConfig(quality, injectThrone.Level);
                var star = ThroneStarConfigCategory.Instance.GetConfig(quality,injectThrone.Star);
            
                dic.Add("Hp", (level.Hp + star.Hp)* rate);
                dic.Add("Atk",  (level.Atk + star.Atk)* rate);
                dic.Add("Defend",  (level.Defend + star.Defend)* rate);
                // A combined DamageReduce of 20 becomes 20 / 100 * 0.25 = 0.05.
                dic.Add("DamageReduce",  (level.DamageReduce + star.DamageReduce)/Fix64.hundred*rate );
            }
            return dic;
        }
    }
}
