/*
 * Checks TrieMap through its assertions: with '/' as separator, lookups ignore case and match
 * whole segments, a remove prunes the emptied node, and a prefix alone is no key.
 */
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	public class TrieMapTests
	{
		[Fact]
		public void PathKeysIgnoreCaseNeedStoredPrefixesAndArePrunedOnRemove()
		{
			var map = new TrieMap<int>('/', true);
			map.Add("Data", 1);
			map.Add("data/Maps", 2);
			Assert.Equal(2, map.Find("DATA/maps"));
			// "dat" is no stored segment, so moving the separator finds nothing.
			Assert.Null(map.FindNode("dat/amaps"));

			Assert.True(map.Remove("data/maps"));
			Assert.False(map.ContainsKey("data/maps"));
			Assert.Equal(new[] { "data" }, map.GetNodes().Select(node => node.Word));
		}

		[Fact]
		public void APrefixOfAnAddedWordIsNotAKeyOfItsOwn()
		{
			var map = new TrieMap<int>();
			map.Add("sword", 3);
			Assert.False(map.ContainsKey("swo"));
			Assert.False(map.TryGetValue("swo", out _));
			Assert.True(map.TryGetValue("sword", out int value));
			Assert.Equal(3, value);
		}
	}
}
