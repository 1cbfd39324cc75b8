/*
 * The legion's profile, stored under data key "p". It exposes name, district, icon, level,
 * experience, leader, activity totals, notice, slogan, join-approval settings and timestamps as
 * properties over short keys. Each getter returns a default when the key is missing: 0 or false
 * for numbers and flags, null for Name and Leader, an empty string for Notice and Slogan, and 1
 * for Level. On flush it publishes the dirty data through LegionFigureFulsh before the base flush
 * runs.
 */
using System;

namespace ETModel
{
    public class LegionProfile : ILegionObject
    {
        public static readonly BitFlagValue32 IconFlags = new BitFlagValue32("0a", 1);

        public override string DataKey { get { return "p"; } }

        public LegionProfile(DDomain domain, DData db)
            :
        base(domain, db)
        { }

        // 创建时间
        public long CreateTime
        {
            get { return GetLong("ct", 0); }
            set { SetLong("ct", value); }
        }

        // 军团名
        public string Name
        {
            get { return GetString("name", null); }
            set { SetString("name", value); }
        }

        // 军团战区
        public int Dist
        {
            get { return GetInt("dist", 0); }
            set { SetInt("dist", value); }
        }

        // 军团图标
        public int Icon
        {
            get { return GetInt("icon", 0); }
            set { SetInt("icon", value); }
        }

        // 军团等级
        public int Level
        {
            // A new legion with no stored level reads as level 1 rather than 0.
            get { return GetInt("level", 1); }
            set { SetInt("level", value); }
        }

        // 军团经验
        public int Exp
        {
            get { return GetInt("exp", 0); }
            set { SetInt("exp", value); }
        }

        // 军团长
        public string Leader
        {
            get { return GetString("leader", null); }
            set { SetString("leader", value); }
        }

        // 成员大前天的totalActive
        public int ThirdDayActive {
            // ThirdDayActive and YesterdayActive use keys p1 and p2, which have nothing to do with
            // the named keys used above.
            get { return GetInt("p1", 0); }
            set { SetInt("p1", value); }
        }

        // 成员昨天的totalActive
        public int YesterdayActive {
            get { return GetInt("p2", 0); }
            set { SetInt("p2", value); }
        }

        //军团改名时间
        public long RenameTime
        {
            get { return GetLong("p3", 0); }
            set { SetLong("p3", value); }
        }

        // 军团公告
        public string Notice
        {
            // Notice and Slogan default to an empty string rather than null, so callers can use
            // them without a null check.
            get { return GetString("p4", string.Empty); }
            set { SetString("p4", value); }
        }
        // 军团宣言
        public string Slogan
        {
            get { return GetString("p5", string.Empty); }
            set { SetString("p5", value); }
        }
        // 军团宣言更改时间
        public long SloganTime
        {
            get { return GetLong("p6", 0); }
            set { SetLong("p6", value); }
        }
        // 入队是否所有互相是否需要审核
        public bool NeedAuth
        {
            get { return GetBoolean("p7", false); }
            set { SetBoolean("p7", value); }
        }
        // 战力审核战力值
        public int AuthPower
        {
            // AuthPower is stored as an int, while Power elsewhere in this model is a long.
            get { return GetInt("p8", 0); }
            set { SetInt("p8", value); }
        }
        // 解散时间
        public long BanTime
        {
            get { return GetLong("p9", 0); }
            set { SetLong("p9", value); }
        }

        protected override async ETTask OnFlushAsync(DData dirty)
        {
            // The event is awaited first, so its subscribers finish handling the dirty data before
            // the base flush begins.
            await AsyncEvent.LegionFigureFulsh.Publish(this, dirty);
            await base.OnFlushAsync(dirty);
        }
    }
}
