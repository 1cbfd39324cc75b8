/*
 * Game-server commands for Repl: granting fake money to a role, sending horns through
 * PlayerComponent, setting the open time, clearing chat and running DrawHelper debug draws. The
 * fake-money commands can first compare the role's stored name, looked up through GetNameByGuid,
 * with a given name and stop on a mismatch. After that they either run an action on the online
 * player through PlayerComponent.SendAction or push a message with PlayerComponent.Push.
 */
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.Serializers;

using System;
using ETModel;

namespace ETHotfix
{
    public partial class Repl
    {
        #region Role

        public async ETTask AddFakeMoney(string guid, int amount, string name = null)
        {
            AssertG();
            // A null or empty name skips the check. Otherwise the grant stops unless the stored
            // name for guid is exactly equal to name.
            if (!string.IsNullOrEmpty(name))
            {
                var n = await this.GetNameByGuid(guid);
                if (n != name)
                {
                    Print($"The name of {guid}/{n} not match the target {name}");
                    return;
                }
            }
            // Local function handed to SendAction. It captures amount and grants it through
            // RoleExtension.AddFakeMoney with the source "GM".
            void PushFakeMoney(Role r)
            {
                RoleExtension.AddFakeMoney(r, amount, "GM", 0);
            }
            // A false result from SendAction means the action was not delivered, which the message
            // reports as the player being offline. Nothing is granted in that case.
            if (!SingleComponent<PlayerComponent>.Instance.SendAction(guid, PushFakeMoney, nameof(AddFakeMoney)))
            {
                Print("Fail this action, player must be online");
                return;
            }

            Print("success");
        }

        public async ETTask AddFakeMoney2(string guid, int amount, string name)
        {
            AssertG();
            if (!string.IsNullOrEmpty(name))
            {
                var n = await this.GetNameByGuid(guid);
                if (n != name)
                {
                    Print($"The name of {guid}/{n} not match the target {name}");
                    return;
                }
            }
            // Unlike AddFakeMoney, this pushes a PushFakeMoney message that holds only num, and it
            // prints success without checking the outcome of Push.
            var args = new DData
            {
                ["num"] = amount,
            };
            SingleComponent<PlayerComponent>.Instance.Push(guid, "PushFakeMoney", args);
            Print("success");
        }
        #endregion            

        #region GM
        /// <summary>
        /// 发送全局跑马灯
        /// </summary>
        public void Horn(params object[] args)
        {
            AssertG();
            // Both Horn overloads pass 0 as the first argument to ServerHorn. The string form
            // wraps content in a one-element array, so it reaches ServerHorn the same way as the
            // params form.
            SingleComponent<PlayerComponent>.Instance.ServerHorn(0, args);
        }

        public void Horn(string content)
        {
            AssertG();
            SingleComponent<PlayerComponent>.Instance.ServerHorn(0, new object[] { content });
        }

        /// <summary>
        /// 设置开服时间
        /// </summary>
        /// <param name="time">yyyyMMddHHmmss</param>
        public ETTask SetOpenTime(string time)
        {
            AssertG();
            // time is parsed as yyyyMMddHHmmss game time and passed to SetOpenTime with false as
            // the last argument.
            return ServerStateComponentSystem.SetOpenTime(SingleComponent<ServerStateComponent>.Instance, DateMgr.Game.GetTime(time, "yyyyMMddHHmmss"), false);
        }
        #endregion

        #region Test
        public void Draw(int times)
        {
            // The Draw commands forward their counts straight to DrawHelper debug routines and do
            // not call AssertG.
            SingleComponent<DrawHelper>.Instance.Debug_Draw(times, DrawType.None, UnitRace.None, true);
        }

        public void DrawRace(int times, int drawCount, UnitRace race = UnitRace.Human)
        {
            SingleComponent<DrawHelper>.Instance.Debug_DrawRace(times, drawCount, race);
        }

        public void DrawRaceKR(int times, int drawCount, UnitRace race = UnitRace.Human)
        {
            SingleComponent<DrawHelper>.Instance.Debug_DrawRaceKR(times, drawCount, race);
        }

        public void DrawTheme(int times)
        {
            SingleComponent<DrawHelper>.Instance.Debug_DrawTheme(times);
        }

        public void DrawFriend(int times)
        {
            SingleComponent<DrawHelper>.Instance.Debug_DrawFriend(times);
        }

        public void DrawShape(int times, int themeId = 0)
        {
            SingleComponent<DrawHelper>.Instance.Debug_DrawThemeShape(times, themeId);
        }

        /// <summary>
        /// 清空某个频道
        /// </summary>
        public void ClearChat(int channel)
        {
            AssertG();
            // Clears one channel. The overload without a channel clears everything held by
            // ChatComponent.
            ChatComponentSystem.Clear(SingleComponent<ChatComponent>.Instance, channel);
        }

        /// <summary>
        /// 清空已加载的全部数据
        /// </summary>
        public void ClearChat()
        {
            AssertG();
            ChatComponentSystem.Clear(SingleComponent<ChatComponent>.Instance);
        }

        #endregion        
    }
}
