/*
 * Builds the set of shared helper components held by InformationComponent. Both awake and
 * hot-reload load run the same Awake helper. Awake creates each helper as a child of the component
 * and keeps it in CompList. Some children are added only for battle or game servers. It then
 * initialises BattleDataSystem. On load, the old list is emptied first, so every reload rebuilds
 * all children from scratch instead of adding a second set after the first.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class InformationLoadSystem : LoadSystem<InformationComponent>
    {
        public override void Load(InformationComponent self)
        {
            // Clearing first keeps a reload from leaving the previous load's entries in the list
            // beside the new ones that Awake adds.
            if (self.CompList != null)
                self.CompList.Clear();
            InformationComponentHelper.Awake(self);
        }
    }

    [ObjectSystem]
    public class InformationAwakeSystem : AwakeSystem<InformationComponent>
    {
        public override void Awake(InformationComponent self)
        {
            InformationComponentHelper.Awake(self);
        }
    }

    public static class InformationComponentHelper
    {
        public static void Awake(this InformationComponent self)
        {
            // Only the list creation depends on this check. The indented Add calls below run on
            // every call, whether the list is new or reused.
            if (self.CompList == null)
                self.CompList = new List<Component>();
                // Each helper type is created as a child of this component and stored in CompList
                // in this fixed order.
                self.CompList.Add(epo<CollectionUtil>(self));
                self.CompList.Add(epo<AssetHelper>(self));
                self.CompList.Add(epo<CommonExHelper>(self));
                self.CompList.Add(epo<ZodiacHelper>(self));
                self.CompList.Add(epo<UnitHelper>(self));
                self.CompList.Add(epo<CollageHelper>(self));
                self.CompList.Add(epo<ThroneHelper>(self));
                self.CompList.Add(epo<ItemHelper>(self));
                self.CompList.Add(epo<BuffHelper>(self));
                self.CompList.Add(epo<CastleHelper>(self));
                self.CompList.Add(epo<LevelHelper>(self));
                self.CompList.Add(epo<SlotHelper>(self));
                self.CompList.Add(epo<UnlockHelper>(self));
                self.CompList.Add(epo<DrawHelper>(self));
                self.CompList.Add(epo<PlayerHelper>(self));
                self.CompList.Add(epo<ShopHelper>(self));
                self.CompList.Add(epo<SkillHelper>(self));
                self.CompList.Add(epo<GlobalAttrHelper>(self));
                self.CompList.Add(epo<PowerHelper>(self));
                self.CompList.Add(epo<LadderHelper>(self));
                self.CompList.Add(epo<SecretMapHelper>(self));
                self.CompList.Add(epo<TutorialMgr>(self));
                self.CompList.Add(epo<DiceMapHelper>(self));
                self.CompList.Add(epo<DroneHelper>(self));

                // Because of the else-if, a process whose AppType matches BattleServer gets the
                // battle components and never BehaviourComponent, even if it also matches
                // GameServer.
                if (App.AppType.Is(AppType.BattleServer))
                {
                    self.CompList.Add(epo<BattleMgr>(self));
                    self.CompList.Add(epo<BattleServerComponent>(self));
                }
                else if(App.AppType.Is(AppType.GameServer))
                {
                    self.CompList.Add(epo<BehaviourComponent>(self));
                }

            // Runs after all children have been created, on both awake and load.
            BattleDataSystem.Init();
        }
        /// <summary>
        /// Shorthand that creates a T parented to p through ComponentFactory.CreateWithParent,
        /// passing false as its second argument.
        /// </summary>
        internal static Component epo<T>(Component p) where T : Component => ComponentFactory.CreateWithParent<T>(p, false);
    }
}
