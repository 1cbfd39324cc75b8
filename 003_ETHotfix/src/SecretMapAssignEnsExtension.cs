/*
 * Restores a secret map assignment when it is loaded. An entry whose config is missing is removed.
 * An entry whose end time has passed is marked complete, with its node state set to 2 and its list
 * cleared. An entry still running gets its list assigned again as busy: artifacts for SubType 1
 * and units for SubType 2, while any other SubType assigns nothing. The completion check runs
 * before the reassignment, so an expired list is never reassigned.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 建筑分配扩展
    /// </summary>
    public static class SecretMapAssignEnsExtension
    {
        public static void Awake(this SecretMapAssignEns self)
        {
            var cfg = Game.Scene.GetComponent<ConfigComponent>().Get<SecretMapConfig>(self.Config);
            if (cfg == null)
            {
                Log.Error($"删除无用配置的秘境分配任务: {self.Config}  - {self.Index}");
                (self.Container as SecretMapAssignContainer).Remove(self.Index);
                return;
            }

            if (!self.IsComplete)
            {
                if (DateMgr.Game.Now >= self.EndTime)
                {
                    self.IsComplete = true;
                    self.RefreshNodeState(2);
                    self.ClearAssignList();
                }
            }
            else
            {
                self.RefreshNodeState(2);
            }

            if (!self.IsComplete)
            {
                if (cfg.SubType == 1)
                    self.Domain.AssignArtifacts(self.List, true);
                else if (cfg.SubType == 2)
                    self.Domain.AssignUnits(self.List, true);
            }
        }
    }
}
