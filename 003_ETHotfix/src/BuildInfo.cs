/*
 * Build metadata as compile-time string constants: build time, configuration, target framework and
 * the compile symbols.
 */
namespace ETHotfix
{
	public static class BuildInfo
	{
		public const string BuildTime = "2026-04-01 12:07:21";
		public const string Configuration = "Release";
		public const string TargetFramework = "net6.0";
		/// <summary>
		/// One semicolon-separated string in the same form as the project's compile symbols;
		/// callers must split it to test a single symbol.
		/// </summary>
		public const string DefineConstants = "SERVER;ENABLE_TDANALYTICS;CHANNEL_DORNETRA;TDSHOOTER_QQ_V1;TRACE;RELEASE";
	}
}
