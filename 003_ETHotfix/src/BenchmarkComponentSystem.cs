/*
 * Routes BenchmarkComponent's awake, with its string address argument, through an ObjectSystem to
 * a static helper extension.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class BenchmarkComponentSystem: AwakeSystem<BenchmarkComponent, string>
	{
		public override void Awake(BenchmarkComponent self, string a)
		{
			BenchmarkComponentHelper.Awake(self, a);
		}
	}

	public static class BenchmarkComponentHelper
	{
		public static void Awake(this BenchmarkComponent self, string address)
		{
		}
	}
}
