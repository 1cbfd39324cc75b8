/*
 * Node that computes the skill's world position and stores it on the runtime tree with
 * SetPosition. DoArray chooses the reference unit: the caster when placement is not target-based,
 * otherwise the stored impact Target, the first incoming target, or none. Execute derives a base
 * point from that unit's configured Place, from the release's SkillData when not target-based, or
 * from map defaults when there is no unit. It may record AssignFloor or AssignColumn in the tree
 * data, then validates the point with CheckPosCheck and adds Offset with x mirrored by the
 * caster's facing.
 */
using ETModel;

namespace ETHotfix
{
    ///<summary>
    ///设置技能位置
    /// </summary>
    [NPBehave.NodeMenuLabel("1_技能位置/设置技能位置")]
    [System.Serializable]
    public class NPSetSkillPos : NPImpactData
    {
        [NPBehave.Popup("GetSkillReleasePos", isNotEnum: true)]
        [NPBehave.CustomLabel(label: "目标释放位置")]
        public int ReleasePos;
        [NPBehave.SerializeReference()]
        [NPBehave.SharedValueReference(label: "偏移")]
        public SharedFix3 Offset = new SharedFix3();
        [NPBehave.Conditional("GetIsTarget", NPBehave.BoolTest.ShowIfTrue)]
        [NPBehave.Popup("GetEffectPlaces", isNotEnum: true)]
        [NPBehave.CustomLabel(label: "单位绑定位置")]
        public int Place;
        [NPBehave.Popup("GetSkillPosCheckType", isNotEnum: true)]
        [NPBehave.CustomLabel(label: "位置类型")]
        public int PosType;
        [NPBehave.CustomLabel(label: "以技能目标为主")]
        public bool IsTarget;

        public NPBehave.PopupValues<int> GetSkillReleasePos => BehaviourHelper.GetSkillReleasePos();
        public NPBehave.PopupValues<int> GetEffectPlaces => BehaviourHelper.EffectPlaces;
        public NPBehave.PopupValues<int> GetSkillPosCheckType => BehaviourHelper.SkillPosCheckType;
        /// <summary>
        /// Placement is target-based when IsTarget is set or the release position is FixRelease.
        /// This also decides whether Place is shown in the editor.
        /// </summary>
        public bool GetIsTarget => IsTarget || ReleasePos == (int)SkillReleasePos.FixRelease;

        /// <summary>
        /// 修改了位置，不中断
        /// </summary>
        protected override bool IsChangePos => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targetIds)
        {
            var runtimeTree = this.OwnerRuntimeTree as ETRuntimeTree;
            if (!GetIsTarget)
            {
                // Without target-based placement the caster is passed as the target, so Execute
                // takes the non-null branch and reads the release's SkillData.
                return await DoTarget(battleField, releaseID, runtimeTree.SubUnit);
            }
            //是否作用目标
            if (runtimeTree.DData.QueryBoolean("ImpactTarget"))
            {
                var targetId = runtimeTree.DData.QueryLong("Target");
                return await this.DoTarget(battleField, releaseID, battleField.GetUnit(targetId));
            }
            //获取第一个目标
            if (targetIds == null || targetIds.Count == 0)
            {
                // With no targets, Execute receives null and falls back to the map-default
                // position.
                return await this.DoTarget(battleField, releaseID, null);
            }
            return await this.DoTarget(battleField, releaseID, battleField.GetUnit(targetIds[0]));
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // Returns false only when the node is unavailable; every computed path ends by setting
            // the position and returning true.
            if (this.UnAvailable) return false;
            var runtimeTree = this.OwnerRuntimeTree as ETRuntimeTree;
            //调整位置
            Fix3 pos;
            if (target == null)
            {
                // The fallback point uses the battlefield's MoveX, the map start height and the
                // matching depth from MapComponent. A Place of Land then lowers y to the land
                // centre.
                pos.x = battleField.MoveX;
                pos.y = BattleField.BattleInfo.MapStartY;
                pos.z = SingleComponent<MapComponent>.Instance.GetWorldZ(pos.y, (int)BattleField.BattleType);
                if (Place == (int)MagicPlace.Land)
                {
                    pos.y = battleField.BattleInfo.LandCenterY;
                }
            }
            else
            {
                var posType = (SkillReleasePos)ReleasePos;
                var releases = battleField.SkillRelease.Get(releaseID);
                //随机所在地的单位位置
                if (GetIsTarget)
                {
                    switch ((MagicPlace)Place)
                    {
                        case MagicPlace.Center:
                            pos = target.CenterPos;
                            break;
                        case MagicPlace.Offset:
                            pos = target.HeadPos;
                            break;
                        case MagicPlace.Hited:
                            pos = target.HitedPos;
                            break;
                        case MagicPlace.Land:
                            pos = target.Position;
                            if (target.InAir)
                            {
                                //获取对方地面位置
                                pos.y = battleField.BattleInfo.LandCenterY;
                            }
                            break;
                        case MagicPlace.ObliqueLine2X:
                            pos = target.Position;
                            if (target.InAir)
                            {
                                //获取对方地面位置
                                if (releases.Query<SkillData>("SkillData").Forward >= 0)
                                {
                                    // For an airborne target, the point is projected along a
                                    // slope-2 line down to the land centre height. With Forward 0
                                    // or more, a target at x 1, y 6 with land height 0 gives c =
                                    // 2·1 + 6 = 8 and x = (0 − 8)/−2 = 4.
                                    var c = Fix64.New(2) * target.Position.x + target.Position.y;
                                    var y = (battleField.BattleInfo.LandCenterY - c) / Fix64.New(-2);
                                    pos.x = y;
                                }
                                else
                                {
                                    // For negative facing the slope flips. A target at x 1, y 6
                                    // with land height 0 gives c = −2·1 + 6 = 4 and x = (0 − 4)/2
                                    // = −2.
                                    var c = Fix64.New(-2) * target.Position.x + target.Position.y;
                                    var y = (battleField.BattleInfo.LandCenterY - c) / Fix64.New(2);
                                    pos.x = y;
                                }
                                pos.y = battleField.BattleInfo.LandCenterY;
                            }
                            break;
                        case MagicPlace.MapCenter:
                            pos = target.Position;
                            pos.y = battleField.BattleInfo.MapStartY;
                            pos.z = SingleComponent<MapComponent>.Instance.GetWorldZ(pos.y, (int)battleField.BattleType);
                            break;
                        case MagicPlace.Floor:
                            // isEnemy is true when the skill config's IsEnemy differs from the
                            // caster's current IsEnemyNow, and it selects the side whose floor is
                            // used.
                            bool isEnemy = runtimeTree.SkillConfig.IsEnemy == !runtimeTree.SubUnit.IsEnemyNow;
                            pos = SingleComponent<SkillHelper>.Instance.CheckPos(runtimeTree, battleField, isEnemy, target.BattleUnitData.RealFloor, false, false, Fix3.zero);
                            break;
                        case MagicPlace.NearFloor:
                            pos = target.Position;
                            //上下层分配
                            int floor = target.BattleUnitData.RealFloor;
                            // Floors 3 and up shift down by 1.2, and floors 1 and below shift up.
                            // A middle floor goes up only if the next floor on the relevant side
                            // has units, and down otherwise; for example, floor 2 with units on
                            // floor 3 gives AssignFloor 3.
                            float offset = 1.2f;
                            //高层往下走，低层往上走, 中间往上走
                            if (floor >= 3)
                            {
                                pos.y -= offset;
                                floor--;
                            }
                            else if (floor <= 1)
                            {
                                pos.y += offset;
                                floor++;
                            }
                            else
                            {
                                bool isEnemy2 = runtimeTree.SkillConfig.IsEnemy == !runtimeTree.SubUnit.IsEnemyNow;
                                var nearUnit = battleField.BattleInfo.GetFloorNum(isEnemy2, floor + 1);
                                if (nearUnit > 0)
                                {
                                    pos.y += offset;
                                    floor++;
                                }
                                else
                                {
                                    pos.y -= offset;
                                    floor--;
                                }
                            }
                            //指定层
                            runtimeTree.DData.SetInt("AssignFloor", floor);
                            break;
                        default:
                            pos = target.Position;
                            break;
                    }
                    // On this path CheckPosCheck runs here and again after the branch, so the
                    // target-based point is checked twice.
                    pos = SingleComponent<SkillHelper>.Instance.CheckPosCheck(runtimeTree, pos, this.PosType);
                    // LandMore records the target's column, but only for guard units. SiteMore
                    // records the target's real floor, which covers airborne units.
                    if (posType == SkillReleasePos.LandMore)
                    {
                        if (target.IsGuard)
                        {
                            //指定卡牌释放列
                            runtimeTree.DData.SetInt("AssignColumn", target.BattleUnitData.Column);
                        }
                    }
                    else if (posType == SkillReleasePos.SiteMore)
                    {
                        //可能在空中
                        runtimeTree.DData.SetInt("AssignFloor", (int)target.BattleUnitData.RealFloor);
                    }
                }
                else//随机所在地的释放者位置
                {
                    //固定位置偏移
                    var posData = releases.Query<SkillData>("SkillData");
                    // Non-target placement reads the position for posType from the release's
                    // SkillData with no offset. SiteMore also records the highest occupied floor
                    // on the relevant side.
                    pos = posData.GetPosition(posType, Fix3.zero);
                    if (posType == SkillReleasePos.SiteMore)
                    {
                        bool isEnemy = posData.Config.IsEnemy == !runtimeTree.SubUnit.IsEnemyNow;
                        //最高层
                        var mostFloor = BattleField.BattleInfo.GetMaxUnitFloor(isEnemy);
                        //指定层
                        runtimeTree.DData.SetInt("AssignFloor", mostFloor);
                    }
                }
            }
            //检查位置
            pos = SingleComponent<SkillHelper>.Instance.CheckPosCheck(runtimeTree, pos, this.PosType);
            //偏移释放
            var diff = Offset.Value;
            // Only the x offset follows the caster's facing, so with Forward −1 an offset x of 1
            // becomes −1. The y and z offsets are added unchanged.
            diff.x *= runtimeTree.SubUnit.Forward;
            pos += diff;
            runtimeTree.SetPosition(pos);
            return true;
        }
    }
}
