/*
 * Friend-list operations for a role: adding and removing friends, the daily friend point flags,
 * version queries sent to the client and building the friend figure. The received and sent flags
 * live on each Friend, so RemoveFriend copies them into Daily.FriendPointData keyed by guid, and
 * AddFriend restores them. Removing and re-adding a friend on the same day therefore does not
 * reset them. Version loads run as fire-and-forget coroutines that send their result when the
 * query completes.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class FriendExtension
    {
        /// <summary>
        /// Bit 0x1 records a received point and 0x2 a sent one; the entry is written only when a
        /// bit is set, and the friend is removed whether or not it was found.
        /// </summary>
        public static void RemoveFriend(this Role self, string guid)
        {
            Friend friend = self.GetFriend(guid);
            if (null != friend)
            {
                int flags = 0;

                //已接收
                if (friend.IsPointRecv()) flags |= 0x1;
                //已送
                if (friend.IsPointSend()) flags |= 0x2;

                if (flags != 0)
                {
                    var array = self.Daily.FriendPointData ?? new DData();
                    array.Set(guid, flags);
                    self.Daily.FriendPointData = array;
                }
            }
            self.Friends.Remove(guid);
        }

        /// <summary>
        /// The daily flags are restored only when New returns a Friend. A non-null figure also
        /// notifies the client with the guid mapped to that figure.
        /// </summary>
        public static void AddFriend(this Role self, string guid, DData data, DData figure = null)
        {
            var friend = self.Friends.New(guid, data) as Friend;
            if (null != friend)
            {
                var array = self.Daily.FriendPointData;
                if (null != array)
                {
                    int flags = array.QueryInt(guid);
                    //领取已标识
                    if ((flags & 0x1) > 0) friend.SetPointRecv(true);
                    //赠送已标识
                    if ((flags & 0x2) > 0) friend.SetPointSend(true);
                }
            }

            if (null != figure)
            {
                self.SendMessage(S2C.FriendAdd, new DData(guid, figure));
            }
        }

        public static void SendFriendApplyVersion(this Role self, long version)
        {
            self.SendMessage(S2C.FriendVersion, new DData("version", (int)version));
        }

        /// <summary>
        /// Starts the async query without awaiting it; the client gets the version only when the
        /// query finishes.
        /// </summary>
        public static void LoadFriendApplyVersion(this Role self)
        {
            LoadFriendApplyVersionAsync(self).Coroutine();
        }

        public static void LoadFriendChatVersion(this Role self)
        {
            LoadFriendChatVersionAsync(self).Coroutine();
        }

        internal static async ETVoid LoadFriendApplyVersionAsync(Role role)
        {
            long version = await FriendComponentSystem.GetApplyVersion(SingleComponent<FriendComponent>.Instance, role.Guid);
            role.SendFriendApplyVersion(version);
        }

        internal static async ETVoid LoadFriendChatVersionAsync(Role role)
        {
            var data = await FriendComponentSystem.GetChatVersion(SingleComponent<FriendComponent>.Instance, role.Guid);
            role.SendMessage(S2C.FriendChatVersion, new DData(data));
        }

        /// <summary>
        /// Full once the count reaches the constant cap, not only when it goes past it.
        /// </summary>
        public static bool IsFull(this FriendContainer self)
        {
            return self.Count >= (int)ConstValue.FriendCountMax;
        }

        /// <summary>
        /// Each friend's daily reset clears only the Received flag; Sender and Sent are left as
        /// they are.
        /// </summary>
        public static void UpdateDaily(this FriendContainer self)
        {
            foreach (var kv in self.Values)
            {
                var sender = (Friend)kv;
                sender.OnDaily();
            }
        }

        public static bool IsFriend(this Role self, string guid)
        {
            return self.Friends.Contains(guid);
        }

        public static Friend GetFriend(this Role self, string guid)
        {
            return self.Friends.Get(guid);
        }

        /// <summary>
        /// Returns false once the daily receive count has reached its cap, even if friends have
        /// sent points; otherwise true if any friend has a point sent but not yet received.
        /// </summary>
        public static bool HasNewFriendPoint(this Role self)
        {
            if (self.Daily.FriendPointTimes >= (int)ConstValue.FriendPointBonusCountMax)
            {
                return false;
            }

            foreach (var o in self.Friends.Values)
            {
                var friend = (Friend)o;
                if (friend.HasNewPoint()) return true;
            }

            return false;
        }

        /// <summary>
        /// 是否已领取赠送体力
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool IsPointRecv(this Friend self)
        {
            return Friend.DailyFlags.Check(self, (int)FriendDailyFlag.Received);
        }
        public static void SetPointRecv(this Friend self, bool flag)
        {
            Friend.DailyFlags.Set(self, (int)FriendDailyFlag.Received, flag);
        }

        /// <summary>
        /// 好友是否已赠送
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool HasPoint(this Friend self)
        {
            return Friend.DailyFlags.Check(self, (int)FriendDailyFlag.Sender);
        }
        public static void SetHasPoint(this Friend self, bool flag)
        {
            Friend.DailyFlags.Set(self, (int)FriendDailyFlag.Sender, flag);
        }

        /// <summary>
        /// 是否有新的点赞
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool HasNewPoint(this Friend self)
        {
            return self.HasPoint() && !self.IsPointRecv();
        }

        /// <summary>
        /// 是否发送过
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool IsPointSend(this Friend self)
        {
            return Friend.DailyFlags.Check(self, (int)FriendDailyFlag.Sent);
        }

        /// <summary>
        /// 设置赠送标识
        /// </summary>
        /// <param name="self"></param>
        /// <param name="flag"></param>
        public static void SetPointSend(this Friend self, bool flag)
        {
            Friend.DailyFlags.Set(self, (int)FriendDailyFlag.Sent, flag);
        }

        /// <summary>
        /// 是否锁定
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool IsLocked(this Friend self)
        {
            return Friend.StateFlags.Check(self, (int)FriendStateFlag.Lock);
        }
        /// <summary>
        /// 设置锁定
        /// </summary>
        /// <param name="self"></param>
        /// <param name="flag"></param>
        public static void SetLocked(this Friend self, bool flag)
        {
            Friend.StateFlags.Set(self, (int)FriendStateFlag.Lock, flag);
        }

        /// <summary>
        /// 好友每日更新
        /// </summary>
        /// <param name="self"></param>
        private static void OnDaily(this Friend self)
        {
            Friend.DailyFlags.Clear(self, (int)FriendDailyFlag.Received);
        }

        /// <summary>
        /// 获取离线时间
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static int GetOfflineTimeAgo(this Friend self)
        {
            long offlineTime = self.LastOfflineTime;
            long onlineTime = self.LastOnlineTime;
            if (offlineTime <= 0 || offlineTime <= onlineTime)
            {
                return (int)(onlineTime - DateMgr.Game.Now);
            }
            else
            {
                return (int)(DateMgr.Game.Now - offlineTime);
            }
        }

        /// <summary>
        /// Builds a new DData holding only the eight figure keys listed below.
        /// </summary>
        public static DData BuildFriendFigure(this DData figure)
        {
            var result = new DData(8);
            BuildFriendFigure(result, figure);
            return result;
        }

        /// <summary>
        /// A null figure leaves result unchanged; otherwise each key is copied with whatever Query
        /// returns for it.
        /// </summary>
        public static void BuildFriendFigure(this DData result, DData figure)
        {
            if (null != figure)
            {
                result.Set("n", figure.Query("n"));
                result.Set("lv", figure.Query("lv"));
                result.Set("mpw", figure.Query("mpw"));
                result.Set("ic", figure.Query("ic"));
                result.Set("hf", figure.Query("hf"));
                result.Set("lont", figure.Query("lont"));
                result.Set("loft", figure.Query("loft"));
                result.Set("dist", figure.Query("dist"));
            }
        }
    }
}
