/*
 * Arrow projectile unit tied to the SubUnit that fires it. Awake(owner, dBean) takes the battle
 * type from the owner and the prefab and start position from the release data, then spawns the
 * object. Disposal removes the arrow from the battle's arrow list and releases its hold on the
 * skill release record.
 */
using ETModel;
using Model;

namespace ETHotfix
{
    [HideInHierarchy]
    public class ArrowUnit : BaseUnit
    {
        public DData DBean;
        public SubUnit Owner;

        /// <summary>
        /// Use this overload rather than the bare Awake. BattleType, ModelId and Position must be
        /// set before LoadGameObject runs, and LoadGameObject reads Owner.
        /// </summary>
        public void Awake(SubUnit owner, DData dBean)
        {
            Owner = owner;
            DBean = dBean;
            BattleType = owner.BattleType;
            ModelId = DBean.QueryString("arrowPrefab");
            Position = DBean.QueryFix3("fromPos");
            Awake();
            LoadGameObject(SpawnType.Battle);
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            BattleField.BattleUnit.RemoveArrow(Id);
            if (DBean != null)
            {
                long releaseID = DBean.QueryLong("releaseID");
                BattleField.SkillRelease.RefRelease(releaseID);
                DBean = null;
            }
            Owner = null;
            FlipX = false;
        }

        public override void LoadGameObject(SpawnType spawnType)
        {
            base.LoadGameObject(spawnType);
            // The arrow spawns at GlobalConstant.SmallFix3 scale and faces the same way as its
            // owner; ResetScale sets it back to Fix3.one.
            LocalScale = GlobalConstant.SmallFix3;
            FlipX = Owner.FlipX;
        }

        public void ResetScale()
        {
            LocalScale = Fix3.one;
        }
    }
}
