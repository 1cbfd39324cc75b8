/*
 * Holds an area gameplay domain's saved state under two keys: on import it builds a profile object
 * and a member container from the same data, then rebuilds the member cache.
 */
using System.Collections.Concurrent;
using MongoDB.Bson;

namespace ETModel
{
	public class AreaGodFall : AreaGameplayDomain
	{

		public class SaveKey
        {
			public const string Profile = "p1";		// 活动信息
			public const string Members = "p2";		// 活动成员

			public static readonly string[] All = { Profile, Members };
        }

		public AreaGodFallProfile Profile;
		public AreaGodFallMemberContainer Members;

		protected override string[] DataKeys => SaveKey.All;

		public AreaGodFall() : base("AreaGodFall") { }

        protected override void Import(DData data)
		{
			Profile = AddDObject(new AreaGodFallProfile(this, data));
			Members = AddDContainer(new AreaGodFallMemberContainer(this, data));
			// Runs last because RefreshCache reads Members, which is only set on the line above.
			RefreshCache();
		}

		// 刷新缓存数据
		public void RefreshCache()
        {
			Members.RefreshMembers(false);
		}
	}
}
