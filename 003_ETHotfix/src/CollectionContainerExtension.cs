/*
 * Extension methods for collection entities and their container. They count owned collections by
 * quality and read a collection's quality, star cap and level cap from config tables. They also
 * compute a collection's collect value and apply star gains and activation. AddStar and SetActive
 * both end in UpdateFigure. UpdateFigure writes encoded (id, star) entries into the role's
 * Figure.Artifacts slots, placing the changed collection ahead of entries whose collect value is
 * lower; it reads those other collections back through role.Collections to compare them.
 */
using ETModel;

namespace ETHotfix
{
    public static class CollectionContainerExtension
    {
        public static void Awake(this CollectionContainer self)
        {
        }


        /// <summary>
        /// Entries with no ItemConfig are skipped rather than counted, so asking for quality 0
        /// matches only configs that really have quality 0. This differs from GetQuality, which
        /// returns 0 when the config is absent.
        /// </summary>
        public static int GetQualityCount(this CollectionContainer self, int quality)
        {
            var count = 0;
            foreach (CollectionEns entity in self.Values)
            {
                ItemConfig config = ItemConfigCategory.Instance.Get(entity.ID);
                if (config == null)
                    continue;
                if (config.Quality == quality)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// The star cap comes from the grow config of the item's quality. With no grow config for
        /// that quality the result is false, so the stars are never reported as capped.
        /// </summary>
        public static bool IsMaxStar(this CollectionEns self)
        {
            int quality = ItemConfigCategory.Instance.Get(self.ID).Quality;
            var config = CollectionGrowConfigCategory.Instance.Get(quality);
            return config != null && self.Star >= config.MaxStar;
        }
        public static bool IsMaxLevel(this CollectionEns self)
        {
            // GetQuality gives 0 when the item has no config. If no level group exists for the
            // quality, the cap falls back to int.MaxValue, so IsMaxLevel stays false at any level.
            var config = CollectionLevelConfigCategory.Instance.GetGroupConfig(self.GetQuality());
            return self.Level >= (config?.MaxLevel ?? int.MaxValue);
        }
        public static int GetQuality(this CollectionEns self)
        {
            ItemConfig itemConfig = ItemConfigCategory.Instance.Get(self.ID);
            return itemConfig != null ? itemConfig.Quality : 0;
        }
        
        public static int GetCollectValue(this CollectionEns self)
        {
            var config = CollectionGrowConfigCategory.Instance.Get(self.GetQuality());
            if (config == null)
            {
                return 0;
            }
            // Worked case: AddCollect 10, StarCollect 5 and Star 3 give 10 + 3 * 5 = 25. With no
            // grow config the value is 0, which ranks the collection below any configured one in
            // UpdateFigure.
            return config.AddCollect + self.Star * config.StarCollect;
        }
        

        public static void AddStar(this CollectionEns self, int star = 1)
        {
            self.Star += star;
            // The record stores the new star total, not the increment. UpdateFigure runs after the
            // change so the figure encodes the updated star.
            self.Domain.AddRecord(RecordKey.CollectionStarAmount, self.Star);
            self.Domain.RefreshTaskProg(1031);
            self.UpdateFigure();
            ETModel.SingleComponent<GiftPackComponent>.Instance.TryPushArtifact(self.Domain, self);
        }

        public static void SetActive(this CollectionEns self)
        {
            self.IsActive = true;
            self.Domain.AddTaskRecord(1032, 1);
            self.UpdateFigure();
        }

        public static void UpdateFigure(this CollectionEns self)
        {
            Role role = self.Domain;
            var artifacts = role.Figure.Artifacts;
            // With no array yet, a three-slot array is made with this collection in slot 0. The
            // other slots stay 0, which the scan below treats as empty.
            if (artifacts == null)
            {
                artifacts = new int[3];
                artifacts[0] = CollectionConfig.BuildFigure(self.ID,self.Star);
                role.Figure.Artifacts = artifacts;
                return;
            }
            var sameIndex = -1;
            var suitableIndex = -1;
            var collectValue = self.GetCollectValue();
            // The scan runs from the last slot down and overwrites suitableIndex on every match.
            // It therefore ends at the lowest slot that is empty, holds this same collection, or
            // holds a collection with a lower collect value. Example: [A worth 30, B worth 10, 0]
            // with this collection worth 20 gives suitableIndex 1.
            for (var i = artifacts.Length - 1; i >= 0; i--)
            {
                var figure = artifacts[i];
                if (figure == 0)
                {
                    suitableIndex = i;
                    continue;
                }
                var (id, _) = CollectionConfig.ParseFigure(figure);
                if (id == self.ID)
                {
                    sameIndex = i;
                    suitableIndex = i;
                    continue;
                }
                var collection = role.Collections.Get(id);
                if(collection != null && collection.GetCollectValue() < collectValue)
                    suitableIndex = i;
            }
            
            // No candidate means every slot holds another collection worth at least as much, so
            // the figure is left unchanged.
            if(suitableIndex < 0)
                return;
            
            // suitableIndex is never above sameIndex, because the same slot is itself a candidate.
            // Shifting only up to sameIndex overwrites the old entry, so each id appears once.
            if (sameIndex >= 0)
            {
                // 从根部开始 把原来的移动下去
                for (var k = sameIndex; k > suitableIndex; k--)
                {
                    var figure = artifacts[k - 1];
                    artifacts[k] = figure;
                }
            }
            else
            {
                // 从末尾开始 把小的往下丢
                for (var k = artifacts.Length - 1; k > suitableIndex; k--)
                {
                    // Without an old entry, the whole tail shifts down one slot and the last
                    // slot's entry falls off. In the example, B moves to slot 2 and the result is
                    // [A, this, B].
                    var figure = artifacts[k - 1];
                    artifacts[k] = figure;
                }
            }

            
            artifacts[suitableIndex] = CollectionConfig.BuildFigure(self.ID,self.Star);
            role.Figure.Artifacts = artifacts;
        }
        
        

    }

    
}
