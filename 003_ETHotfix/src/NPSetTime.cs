/*
 * Adds addValue to a counter stored under Key in the owner tree's DData on each DoArray call, and
 * returns false once the total reaches overValue, as a stop signal. For example, adding 0.5 with a
 * limit of 2 gives false on the fourth call. An empty Key always returns true and touches nothing.
 */
using NPBehave;
using System;
using ETModel;
using static ETHotfix.AIConfigHelper;

namespace ETHotfix
{
    /// <summary>
    /// 在循环树中计时间
    /// </summary>
    [Serializable]
    [NodeMenuLabel("98_废弃/当前树循环中计时间")]
    public class NPSetTime : NPImpactData
    {
        [Popup(new []{"", "IsPlasma", "IsTheSky"}, new[] {"无",  "等离子", "天空领域"})]
        [CustomLabel("键")]
        public string Key = "";
        //添加的时间
        [CustomLabel("变化时间")]
        public float addValue;
        //总时间
        [CustomLabel("停止时间")]
        public float overValue;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (string.IsNullOrEmpty(Key))
            {
                return true;
            }
            ETRuntimeTree sun = OwnerRuntimeTree as ETRuntimeTree;
            sun.DData.SetFloat(Key, sun.DData.QueryFloat(Key, 0)+ addValue);
            if (sun.DData.QueryFloat(Key, 0) >= overValue)
            {
                return false;
            }
            return true;
        }
    }
}
