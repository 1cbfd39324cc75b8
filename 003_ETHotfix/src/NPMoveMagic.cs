/*
 * Moves the runtime tree's position for the whole target array at once and hands the per-frame
 * work to SkillHelper. DoArray computes a start point and registers an update action on the
 * battlefield through the message manager. It then awaits DoMoveTask, removes the action and
 * returns a pooled dictionary that the action and the move task's cleanup share. OnInit registers
 * buff ids for both BuffList and BackBuffList. GetAllModels and GetSkins gather effect names and
 * skins from the move data and from both buff lists.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("4_效果/移动魔法")]
    public class NPMoveMagic: NPImpactData
    {
        [CustomLabel("数据")]
        public MoveData Data = new MoveData();
        [SerializeReference, Reference]
        public NPGetSkillTarget SelectData = new NPGetSkillTarget();
        [CustomLabel("缓存终点位置")]
        public bool IsEndPos;

        protected override void OnInit()
        {
            List<SingleBuffData> buffDatas = this.Data.BuffList?.List;
            if(buffDatas != null)
            {
                for(int i = 0; i < buffDatas.Count; i++)
                {
                    SingleBuffData buffData = buffDatas[i];
                    SingleComponent<SkillHelper>.Instance.InitBuffId(this.RuntimeTree, buffData);
                }
            }
            
            buffDatas = this.Data.BackBuffList?.List;
            if(buffDatas != null)
            {
                for(int i = 0; i < buffDatas.Count; i++)
                {
                    SingleBuffData buffData = buffDatas[i];
                    SingleComponent<SkillHelper>.Instance.InitBuffId(this.RuntimeTree, buffData);
                }
            }
        }

        protected override bool IsChangePos => true;

        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if(UnAvailable) return false;
            // Off the logic battlefield, display runs through D_ExecuteArray as a coroutine that
            // is not awaited; the movement logic below runs on every battlefield.
            if(!battleField.IsLogic)
            {
                this.DoSub(battleField, this.D_ExecuteArray(battleField, releaseID, targets), this.ReleaseId).Coroutine();
            }

            ETRuntimeTree runtimeTree = this.OwnerRuntimeTree as ETRuntimeTree;
            SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            
            Fix3 position = runtimeTree.DData.QueryFix3("Position");
            // halfArea takes its sign from the skill's Forward. With Area 4, Forward 1 starts at
            // position.x - 2 and Forward -1 at position.x + 2.
            Fix64 halfArea = this.Data.Area / 2f * skillData.Forward;
            Fix3 updatePos = position;
            if(this.Data.Area > 0)
            {
                updatePos.x -= halfArea;
            }

            Dictionary<long, Fix64> updateDict = Pools.GetDict<long, Fix64>();
            // Both move-position keys start at the same point before any update runs.
            runtimeTree.DData.Set("Charge_LastMovePos", updatePos);
            runtimeTree.DData.Set("Charge_MovePos", updatePos);
            // 开始更新位置逻辑
            Action<SubUnit> action = (SubUnit target) =>
            {
                // Every call shares updateDict, so entries the helper stores there persist between
                // updates until DoMoveTask's callback clears them.
                SingleComponent<SkillHelper>.Instance.MoveUpdateAction(runtimeTree, this.Data, target, this.SelectData, updateDict);
            };

            // A fresh id from the battlefield's generator identifies this action, so the later
            // remove message refers only to it.
            long actionId = battleField.IDGenerater.Get();
            battleField.MsgManager.Publish("AddBattleUpdateAction", actionId, action);
            
            await SingleComponent<SkillHelper>.Instance.DoMoveTask(runtimeTree, this.Data, () =>
            {
                // 清理位置
                updateDict.Clear();
            });
            
            // 结束更新
            battleField.MsgManager.Publish("RemoveBattleUpdateAction", actionId);
            // Keep this order: the update action is removed first, and only then does the
            // dictionary it captured go back to the pool.
            Pools.Release(updateDict);
            // 回调位置
            if(UnAvailable) return false;
            // With IsEndPos the tree is set to the far end, the original position shifted forward
            // by halfArea, e.g. x + 2 for Area 4 and Forward 1.
            if(this.IsEndPos && this.Data.Area > 0)
            {
                position.x += halfArea;
                runtimeTree.SetPosition(position);
            }
            await ETTask.CompletedTask;
            return true;
        }

        public override List<string> GetAllModels()
        {
            List<string> result = new List<string>();
            if(this.Data != null)
            {
                // Effect and HitEffect are added even when empty. Skin-prefixed names are added
                // only for non-empty effects, e.g. skin "A" and effect "Fx" give "AFx".
                result.Add(this.Data.Effect);
                result.Add(this.Data.HitEffect);
                if(this.Data.Skins != null && this.Data.Skins.Count > 0)
                {
                    for(int i = 0; i < this.Data.Skins.Count; i++)
                    {
                        if(!string.IsNullOrEmpty(this.Data.Effect)) result.Add(this.Data.Skins[i] + this.Data.Effect);
                        if(!string.IsNullOrEmpty(this.Data.HitEffect)) result.Add(this.Data.Skins[i] + this.Data.HitEffect);
                    }
                }

                if(this.Data.BuffList != null)
                {
                    foreach(var buffData in this.Data.BuffList)
                    {
                        result.AddRange(buffData.GetAllModels(buffData));
                    }
                }
                
                if(this.Data.BackBuffList != null)
                {
                    foreach(var buffData in this.Data.BackBuffList)
                    {
                        result.AddRange(buffData.GetAllModels(buffData));
                    }
                }
            }
            
            return result;
        }

        public override List<string> GetSkins()
        {
            List<string> result = new List<string>();
            if(this.Data?.Skins != null) result.AddRange(this.Data.Skins);
            if(this.Data?.BuffList != null)
            {
                foreach(var buffData in this.Data.BuffList)
                {
                    result.AddRange(buffData.GetSkins(buffData));
                }
            }
            if(this.Data?.BackBuffList != null)
            {
                foreach(var buffData in this.Data.BackBuffList)
                {
                    result.AddRange(buffData.GetSkins(buffData));
                }
            }
            
            return result;
        }
    }
}
