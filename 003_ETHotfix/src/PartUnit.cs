/*
 * Models a composite unit whose parts are child PartUnit instances, tracked by id in Children.
 * RefreshChildren creates, moves or removes children to match UnitData.Num, and OnInited runs it
 * when the data configures children. Death and teardown pass between parent and children: the
 * parent's death kills its children, and losing the last child kills a parent that has no model of
 * its own. On entering the Attack state, the parent drives each child's attack, either through the
 * child's normal-attack skill or by playing a scaled attack animation and firing a bullet after
 * it.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public sealed class PartUnit : SubUnit
    {
        /// <summary>
        /// Set by the parent in RefreshChildren and reset to 0 when this part is disposed.
        /// </summary>
        public int ChildNo;
        public long ParentID;
        /// <summary>
        /// Holds unit ids rather than unit references, so each use looks the child up through
        /// BattleField.GetUnit and must cope with null.
        /// </summary>
        public List<long> Children;
        /// <summary>
        /// Length of the Attack animation, or 1 when the unit has no SpineBone; OnStateChanged uses
        /// it to scale the children's attack animations.
        /// </summary>
        public Fix64 AtkAnimTime;
        public override void Awake(UnitData data, Fix3 worldPos)
        {
            base.Awake(data, worldPos);
            Logic.SetUnitLayer(LayerType.Partner);
            if (SpineBone != null)
            {
                AtkAnimTime = (Fix64)GetAnimTime(UnitState.Attack.ToString());
            }
            else
            {
                AtkAnimTime = Fix64.one;
            }
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Each child is cleared and then disposed, so a disposed part leaves no child units
            // behind.
            if (Children != null)
            {
                for (int i = 0; i < Children.Count; ++i)
                {
                    var child = BattleField.GetUnit(Children[i], true);
                    child?.Clear();
                    child?.Dispose();
                }
                Children = null;
            }
            ChildNo = 0;
            ParentID = 0;
        }

        public override void OnInited()
        {
            // Children are built only when the data configures them and asks for at least one.
            if (UnitData.ConfigChild != 0 && UnitData.Num > 0)
            {
                RefreshChildren();
            }
        }

        /// <summary>
        /// Passes the same isDispose down to every child before clearing this part; the list is
        /// emptied but kept, unlike OnDisposed, which drops it.
        /// </summary>
        public override void Clear(bool isDispose = true)
        {
            if (Children != null)
            {
                for (int i = 0; i < Children.Count; ++i)
                {
                    BattleField.GetUnit(Children[i], true)?.Clear(isDispose);
                }
                Children.Clear();
            }
            base.Clear(isDispose);
        }

        /// <summary>
        /// Matches Children to UnitData.Num by index. Existing entries move to Position plus
        /// GetChildPos(i), missing ones are created there as Single-type PartUnits, and extra
        /// entries at the end are removed from the battle. Example: with 3 children and Num now 2,
        /// index 2 is removed; with 1 child and Num 3, indices 1 and 2 are created.
        /// </summary>
        public void RefreshChildren()
        {
            if (Children == null) Children = new List<long>();
            UnitData.RefreshChildNum();
            for (int i = 0; i < UnitData.Num; ++i)
            {
                var pos = UnitData.GetChildPos(i);
                if (Children.Count <= i)
                {
                    var data = UnitData.CreateChild(i);
                    var child = UnitFactory.Create<PartUnit>(BattleField, data, UnitType.Single, Position + pos);
                    child.ChildNo = i;
                    child.ParentID = UnitData.Id;
                    Children.Add(child.Id);
                }
                else
                {
                    var child = BattleField.GetUnit(Children[i], true);
                    UnitData.GetChildLevel(i, UnitData.Level);
                    var worldPos = pos + Position;
                    child.Position = worldPos;
                }
            }
            // Runs backwards so that RemoveAt does not shift entries that are still to be visited.
            for (int i = Children.Count - 1; i >= UnitData.Num; i--)
            {
                BattleField.BattleUnit.RemoveBattleUnit(Children[i], false);
                Children.RemoveAt(i);
            }
        }

        protected override void RegisterMsg()
        {
            // The handler also receives other units' deaths, so it checks whose id died. This
            // part's death kills every child, while a child's death removes that child and, when
            // none is left and this part has no model of its own, kills this part too.
            this.Subscribe<long>("UnitDie", (id) =>
            {
                if (Children != null)
                {
                    if (id == Id)
                    {
                        for (int i = Children.Count - 1; i >= 0; i--)
                        {
                            BattleField.GetUnit(Children[i], false)?.Dead(0);
                        }
                    }
                    else
                    {
                        if (Children.Contains(id))
                        {
                            Children.Remove(id);
                            if (Children.Count == 0 && ExistModel == false)
                            {
                                Dead(0);
                            }
                        }
                    }
                }
            }, true);

        }

        protected override void OnStateChanged()
        {
            // Without children, the base handler is skipped entirely.
            if (Children == null || Children.Count == 0)
            {
                return;
            }
            if (UnitState != UnitState.Attack)
            {
                base.OnStateChanged();
                return;
            }

            // count advances only for ids that resolve to a PartUnit. The parent returns to Idle
            // when count equals Children.Count, which happens on the last entry only if every
            // earlier id resolved.
            int count = 1;
            for (int i = 0; i < Children.Count; i++)
            {
                int index = count;
                var child = BattleField.GetUnit(Children[i], true) as PartUnit;
                if (child != null)
                {
                    // A child whose main skill is a normal attack attacks through that skill;
                    // otherwise the attack is played step by step below.
                    if (child.SkillComponent.MainSkill != null && child.SkillComponent.MainSkill.Config.SkillReleaseType == SkillReleaseType.NormalAtk)
                    {
                        child.SkillComponent.MainSkill.ReleaseSkill();
                    }
                    else
                    {
                        BattleField.FightComponent.UpdateSelfTarget(child);
                        var target = BattleField.FightComponent.GetEnemyUnit(child.Id, true);
                        if (target != null)
                        {
                            var targetId = target.Id;
                            var atkSpeed = child.UnitData.AtkSpeed;
                            Fix64 animMultipler = Fix64.one;
                            // SpecialAtkSpeed replaces CfgAtkSpeed when above 0. Example: with
                            // cfgAtkSpeed 1, atkSpeed 1 and a parent AtkAnimTime of 0.5, which is
                            // below 0.8, the multiplier is 1. With parent and child AtkAnimTime of
                            // 1.2 it becomes 1.2 / 0.8 × 1 = 1.5, so the animation plays faster to
                            // fit the 0.8 window.
                            var cfgAtkSpeed = (child.UnitData.BattleData.SpecialAtkSpeed > 0 ? child.UnitData.BattleData.SpecialAtkSpeed : child.UnitData.BattleData.CfgAtkSpeed);
                            if (AtkAnimTime < cfgAtkSpeed - 0.2f)
                            {
                                animMultipler = cfgAtkSpeed / atkSpeed;
                            }
                            else
                            {
                                animMultipler = child.AtkAnimTime / Fix64.Max((Fix64)0.1f , cfgAtkSpeed - (Fix64)0.2f) * (cfgAtkSpeed / atkSpeed);
                            }
                            child.UnitData.BattleData.AtkNums++;
                            // The child returns to Idle when its attack animation ends, unless the
                            // parent has been disposed or has lost its Children by then.
                            child.SetUnitState(UnitState, () =>
                            {
                                if (IsDisposed || Children == null) return;
                                child.SetUnitState(UnitState.Idle, null, true, 1f);
                            }, true, animMultipler.flt_value);
                            // The bullet and the attack-triggered buffs fire after the child's
                            // reference attack time divided by the multiplier, so a faster
                            // animation hits sooner. Nothing fires if this part has died in the
                            // meantime, and the target captured now is used even if the child
                            // picks another.
                            child.BattleField.FrameTimer.Delay(FixHelper.MicroSec(child.RefData.AtkAnimTime / animMultipler), () =>
                            {
                                if (IsDie) return;
                                BulletFactory.ShootBullet(child, target);
                                SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, child.Id, targetId, MethodTriggerType.Attack);
                            });
                        }
                    }
                    if (index == Children.Count)
                    {
                        SetUnitState(UnitState.Idle, null, true, 1f);
                    }
                    count++;
                }
            }
            base.OnStateChanged();
        }
    }
}
