/*
 * Builds a trie split on '/' that ignores case, then checks lookups by segment and that removing a
 * leaf prunes it.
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
			// The same letters split at another '/' find no node.
			Assert.Null(map.FindNode("dat/amaps"));

			Assert.True(map.Remove("data/maps"));
			Assert.False(map.ContainsKey("data/maps"));
			Assert.Equal(new[] { "data" }, map.GetNodes().Select(node => node.Word));
		}
	}
}
