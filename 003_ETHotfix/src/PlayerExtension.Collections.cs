/*
 * Extension methods on Player and Role that look after collection items. They add a collection by
 * class id, apply attribute changes on activation or star-up, re-apply condition-type attributes
 * when a global requirement changes, add collect points, and raise collection group levels. An
 * upgrade runs through CheckCollection, then AdditionCollectionAttr, then RefreshCollectionGroup.
 * RefreshRecordRelative finds the owned, active collections tied to a requirement and hands each
 * one to UpdateConditionAttr, which only ever applies the increase over the level stored on the
 * collection.
 */
using ETModel;
using System;
using UnityEngine;
using System.CodeDom.Compiler;

namespace ETHotfix
{
    public static partial class PlayerExtension
    {
        #region  收藏品



        /// <summary>
        /// 通过id添加收藏品
        /// </summary>
        public static bool AddCollection(this Player self, int classId, string logFrom, int magicType)
        {
            // The amount is fixed at 1. The other arguments are passed through to
            // Role.AddCollection unchanged.
            return self.Role.AddCollection(classId, 1, logFrom, magicType);
        }



        /// <summary>
        /// 设置收藏品相关记录
        /// </summary>
        public static void RefreshRecordRelative(this Player self, GlobalAttrRequire gaRequire)
        {
            // Only the keys of the returned map are used, as collection ids. A null result means
            // no collection is tied to this requirement, and the method does nothing.
            var collections = CollectionConfigCategory.Instance.GetAttrCollections((int)gaRequire);
            if (collections != null)
            {
                var role = self.Role;
                foreach (var id in collections.Keys)
                {
                    // A collection the role does not own, or one that is not active, is skipped.
                    var collection = role.Collections.Get(id);
                    if (collection != null)
                    {
                        if (!collection.IsActive) continue;
                        role.UpdateConditionAttr(collection, gaRequire);

                    }

                }
            }
        }

        /// <summary>
        /// 收藏品升级刷新属性
        /// </summary>
        /// <param name="player"></param>
        /// <param name="collection"></param>
        /// <param name="type"></param>
        public static void UpgradeCollection(this Player player, CollectionEns collection, CollectionUpgrade type)
        {
            // If CheckCollection fails, the method returns before any attribute or group change.
            if (!collection.CheckCollection(out var config)) return;
            switch (type)
            {
                case CollectionUpgrade.Active:
                    collection.AdditionCollectionAttr(config, false);
                    player.Role.RefreshCollectionGroup(collection.ID);
                    break;
                case CollectionUpgrade.StarUp:
                    // A star-up on an inactive collection or a Special-type collection returns
                    // with no attribute change and no group refresh.
                    if (!collection.IsActive) return;
                    if (config.Type == CollectType.Special) return;

                    collection.AdditionCollectionAttr(config, true);
                    player.Role.RefreshCollectionGroup(collection.ID);
                    break;
            }
        }
        /// <summary>
        /// 激活和升级属性修改
        /// </summary>
        /// <param name="self"></param>
        /// <param name="isUp"></param>
        private static void AdditionCollectionAttr(this CollectionEns self, CollectionConfig config, bool isUp)
        {
            // Activation passes 0 and star-up passes 1. The same multiplier goes to
            // RefreshNormalAttr for both the base and the fixed attribute lists.
            var mul = isUp ? 1 : 0;
            self.RefreshNormalAttr(config.BaseAttr, mul);
            self.RefreshNormalAttr(config.FixedAttr, mul);
        }

        /// <summary>
        /// 成就类属性刷新
        /// </summary>
        /// <param name="role"></param>
        /// <param name="collection"></param>
        /// <param name="gaRequire"></param>
        private static void UpdateConditionAttr(this Role role, CollectionEns collection, GlobalAttrRequire gaRequire)
        {
            var cfg = CollectionConfigCategory.Instance.Get(collection.ID);
            for (int i = 0; i < cfg.FixedAttr.Length; i++)
            {
                var attrCfg = CollectionAttrConfigCategory.Instance.Get(cfg.FixedAttr[i]) as CollectionAttrConfig;
                // Only fixed attributes of type Condition whose condition maps to the changed
                // requirement are handled here.
                if (attrCfg.Type == ArtifactAttrType.Condition)
                {
                    var condCfg = CollectionConditionConfigCategory.Instance.GetCollectionCondition(attrCfg.Cond);
                    if (condCfg == gaRequire)
                    {
                        // The applied level comes from GlobalAttrHelper. Its inputs are the role's
                        // state for this requirement, the attribute's Require, and the limit
                        // returned for the collection's current star.
                        int value = SingleComponent<GlobalAttrHelper>.Instance.GetMultiply(role, condCfg, attrCfg.Require, attrCfg.GetLimit(collection.Star));

                        // 作用次数变化   /收藏品状态需提前刷新
                        int levelOld = collection.GetConditionLevel((int)condCfg);
                        // Only a rise is applied, so the stored level and the granted attribute
                        // never go down here. Example: Value 5, stored level 2, new value 4 stores
                        // 4 and adds 5 × (4 − 2) = 10.
                        if (value > levelOld)
                        {
                            collection.SetConditionLevel((int)condCfg, value);

                            role.AddArtifactMsg(attrCfg.Cond);

                            // The level is stored and the artifact message is queued even when the
                            // attribute is not a player attribute. Only the RefreshAttr call
                            // depends on this check.
                            if (PlayerAttrConfigCategory.Instance.IsPlayerAttr(attrCfg.Attr))
                            {
                                role.ProfitData.RefreshAttr(attrCfg.Attr, attrCfg.Value * (value - levelOld), attrCfg.Item, "收藏品属性", 3, false);

                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 收藏品通用
        /// <summary>
        /// 增加收藏积分
        /// </summary>
        /// <param name="role"></param>
        /// <param name="value"></param>
        public static async ETTask AddCollectValue(this Role role, int value)
        {
            // The score is added before it is read back, so sValue is the new total used for both
            // the global record and the rank.
            role.Profile.CollectValue += value;
            role.Player.AddExtraMessage(ResponseType.CollectInfoUpdate);
            int sValue = role.Profile.CollectValue;
            //global 属性  排行榜
            role.Player.SetGlobalAttrRecord(GlobalAttrRequire.CollectDegree, sValue);
            await Api.Rank.TryInsertAsync(role, RankType.ShouCangZhi, sValue, 0, 0);
        }
        #endregion

        #region 收藏品组
        /// <summary>
        /// 刷新收藏品组的等级
        /// </summary>
        /// <param name="role"></param>
        /// <param name="collection"></param>
        public static void RefreshCollectionGroup(this Role role, int collection)
        {
            var gid = CollectionGroupConfigCategory.Instance.GetGroupByCollection(collection);
            // A group id of 0 or less means the collection belongs to no group, and nothing
            // changes.
            if (gid <= 0) return;
            var collections = CollectionGroupConfigCategory.Instance.GetCollectionsById(collection);
            // star starts at the group's MaxLevel and drops to the lowest star among the members.
            // It becomes -1 as soon as any member is missing or inactive.
            int star = CollectionGroupConfigCategory.Instance.Get(gid).MaxLevel;
            foreach (int cid in collections)
            {
                var item = role.Collections.Get(cid);
                if (item == null || !item.IsActive)
                {
                    star = -1;
                    break;
                }
                else if (item.Star < star) star = item.Star;
            }
            // Example: MaxLevel 5 and member stars 3 and 4 give level 4. Any inactive member gives
            // 0, which is never stored.
            int group_level = star + 1;
            int my_level = role.Profile.GetCollectionGroupLevel(gid);
            // The stored group level is only ever raised, never lowered.
            if (group_level > 0 && group_level > my_level)
            {
                role.Profile.SetCollectionGroupLevel(gid, group_level);
            }
        }
        #endregion

    }
}
