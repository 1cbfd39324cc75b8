/*
 * Routes WebSocketBenchmarkComponent's awake, with its string address argument, through an
 * ObjectSystem to a static helper extension with the same parameters.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class WebSocketBenchmarkComponentSystem: AwakeSystem<WebSocketBenchmarkComponent, string>
	{
		public override void Awake(WebSocketBenchmarkComponent self, string address)
		{
			WebSocketBenchmarkComponentHelper.Awake(self, address);
		}
	}

	public static class WebSocketBenchmarkComponentHelper
	{
		public static void Awake(this WebSocketBenchmarkComponent self, string address)
		{
		}
	}
}
