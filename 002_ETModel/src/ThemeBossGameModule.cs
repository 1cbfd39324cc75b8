/*
 * Theme module named "ThemeBoss" on the "Common" Redis connection. It wraps each stored entry in
 * ThemeBossData.
 */
namespace ETModel
{
	public class ThemeBossGameModule : DistThemeModule<ThemeBossData>
	{
		public override string Name => "ThemeBoss";

		protected override ThemeBossData Create(string key, DData data, bool markAsDirty)
		{
			return new ThemeBossData(key, data, markAsDirty);
		}
	}
}
