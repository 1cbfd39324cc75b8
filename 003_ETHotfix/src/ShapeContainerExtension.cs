/*
 * Handles unlocking shape entities and checks whether a shape may gain a star. CheckShapeStar
 * returns an error key string, or null when the upgrade is allowed. AddItemShape maps an item to
 * its shape id and forwards it to AddShape. On first unlock, AddShape creates the entity and
 * updates records, task progress and attributes. It always queues a shape-awaken-change message.
 */
using ETModel;

namespace ETHotfix
{
    public static class ShapeContainerExtension
    {
        public static void Awake(this ShapeContainer self)
        {
        }

        public static string CheckShapeStar(this ShapeContainer self, int shape)
        {
            // The checks run in a fixed order: missing entity, already at maximum star, then not
            // enough chips. The key of the first failed check is returned.
            ShapeEns shapeEns = self.Get(shape);
            if (shapeEns == null)
            {
                return "Data_Error";
            }
            
            ShapesConfig config = ShapesConfigCategory.Instance.Get(shape);
            if (shapeEns.Star >= config.GetMaxStar())
            {
                return "ArkLab_MaxStar";
            }

            // The cost is paid in the piece item derived from the shape's item, and the amount
            // comes from the config for the current star.
            int shapeItem = ShapesConfigCategory.Instance.GetShapeItem(shape);
            int num = ItemHelper.GetPieceId(shapeItem);
            int cost = config.GetUpgradeStarChip(shapeEns.Star);
            if (!self.Domain.CheckCost(num, cost))
            {
                return "ArkLab_ShapeChip_NoEnough";
            }

            return null;
        }

        public static void AddItemShape(this ShapeContainer self, int itemId)
        {
            int num = ShapesConfigCategory.Instance.GetShape(itemId);
            // A zero from the config lookup means no shape is tied to this item, so only an error
            // is logged.
            if (num == 0)
            {
                Log.Error($"不存在形态：{itemId}");
            }
            else
            {
                self.AddShape(num);
            }
        }

        public static void AddShape(this ShapeContainer self, int shapeId)
        {
            // 已激活不提示消耗
            if (!self.IsShapeUnlock(shapeId))
            {
                // The entity is keyed by the shape id as a string.
                ShapeEns shape = self.New(shapeId.ToString(), new DData()) as ShapeEns;

                // 激活初始组件&统计进度
                if (shapeId != 100)
                {
                    // Shape 100 skips the global record, the task progress and the quality-4
                    // progress. It still gets the logging, the attribute refresh and the activity
                    // message.
                    self.Domain.Player.AddGlobalAttrRecord(GlobalAttrRequire.GetShape);
                    // task 进度调整
                    self.Domain.RefreshTaskProg(1033); // 战甲觉醒数量
                    self.Domain.AddRecord(1050);       // 已解锁的战甲

                    var shapeCfg = ShapesConfigCategory.Instance.Get(shapeId);
                    if (shapeCfg != null)
                    {
                        if (shapeCfg.Quality.Equals(4)){
                            self.Domain.RefreshTaskProg(1079);// 活动相关，总共点亮角色
                        }
                    }
                }

                TA.LogShapeGain(shape);
                self.Domain.CultivateData.RefreshShapesAttr();
                self.Domain.AddExtraMessage(ExtraMessageType.JudgeActivity, (int)ActivityConditionType.ShapeUnlock);
            }

            // This is sent even when the shape was already unlocked, so a repeat grant also raises
            // the awaken-change message.
            self.Domain.AddExtraMessage(ExtraMessageType.OnShapeAwakenChange, shapeId);
        }
    }
}
