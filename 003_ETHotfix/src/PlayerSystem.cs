/*
 * Creates a Player and runs work on its Role. Awake derives Guid from ActorId, builds and awakens
 * a Role from the DData, then repairs and revises it. After that it fills cultivate groups, sets
 * up the main team, refreshes attributes and cached teams, and finally attaches
 * RoleActionComponent. The Run overloads send an action through PlayerComponent.Dispatch and, once
 * it has finished, queue an empty action on the same actor id.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class PlayerAwakeSystem : AwakeSystem<Player, DData>
    {
        ///<summary>
        /// 创建
        /// </summary>
        public override void Awake(Player self, DData data)
        {
            self.Awake(data);
        }
    }

    public static class PlayerSystem
    {
        /// <summary>
        /// 创建
        /// </summary>
        public static void Awake(this Player self, DData data)
        {
            // Guid comes from ActorId here, the reverse of the guid-to-actor-id conversion used by
            // Kickout(guid).
            self.Guid = RadixHelper.UID(self.ActorId);
            self.Awake();
            self.Role = new Role(self, data);
            self.Role.Awake();
            self.Init();
            // Groups are filled, with OnGroupChange as their callback, only after Init has
            // repaired and revised the player.
            self.Role.CultivateData.InitGroups(self.Role.CacheUnits.OnGroupChange, false);
            self.Role.Team.Awake(self.GetTeam(TeamType.Main));
            // Attributes are refreshed only after groups and the main team are in place, and
            // cached teams after that.
            self.Role.CultivateData.RefreshAllAttr();
            self.Role.CacheUnits.RefreshTeams();
            self.UpdatePushNotification();
            // RoleActionComponent is added last, once the role is fully set up.
            self.AddComponent<RoleActionComponent, Player>(self);
        }

        /// <summary>
        /// 创建的时候初始化
        /// </summary>
        public static void Awake(this Player self)
        {
            self.LastHeartBeatTime = DateMgr.Game.Now;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init(this Player self)
        {
            self.Repair();
            self.Revise();
            // Initialized becomes true only if both Repair and Revise return normally.
            self.Initialized = true;
        }
        
        #region RunPlayer
        /// <summary>
        /// 在玩家中执行Action
        /// 仅适用于刚创建的Player
        /// 不用做队列
        /// </summary>
        public static async ETTask Run(this Player self, System.Action<Role> action, string actionName)
        {
            // This Dispatch overload takes the Player object itself rather than an actor id.
            await SingleComponent<PlayerComponent>.Instance.Dispatch(self, (role) =>
            {
                action.Invoke(role);
            },
            actionName);
            // Only after the dispatched action completes is an empty action queued through
            // SendAction on the actor id.
            SendEmptyAction(self);
        }
        
        public static async ETTask Run(this Player self, System.Func<Role, ETTask> action, string actionName)
        {
            await SingleComponent<PlayerComponent>.Instance.Dispatch(self, async (role) =>
            {
                await action.Invoke(role);
            },
            actionName);
            SendEmptyAction(self);
        }

        public static async ETTask<DData> Run(this Player self, System.Action<Role, DData> action, string actionName)
        {
            // result goes to Dispatch along with a callback that takes (role, args), and the same
            // object is returned once Dispatch completes.
            var result = new DData();
            await SingleComponent<PlayerComponent>.Instance.Dispatch(self, result, (role, args) =>
            {
                action.Invoke(self.Role, args);
            },
            actionName);
            SendEmptyAction(self);
            return result;
        }
        
        public static async ETTask<DData> Run(this Player self, System.Func<Role, DData, ETTask> action, string actionName)
        {
            var result = new DData();
            await SingleComponent<PlayerComponent>.Instance.Dispatch(self, result, async (role, args) =>
            {
                await action.Invoke(role, args);
            },
            actionName);
            SendEmptyAction(self);
            return result;
        }

        private static void SendEmptyAction(this Player self)
        {
            // The action does nothing; it only places one more entry on the actor under the name
            // "SendEmptyAction".
            SingleComponent<PlayerComponent>.Instance.SendAction(self.ActorId, (Role r) => { }, "SendEmptyAction");
        }
        #endregion
    }
}
