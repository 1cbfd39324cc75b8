/*
 * Checks that LimitSortedList keeps at most its capacity of items, ordered by the key selector:
 * ascending by default, descending when the third argument is false.
 */
using ETModel;
using Xunit;

namespace Tests
{
	public class CollectionTests
	{
		[Fact]
		public void LimitSortedListKeepsTheLowestInOrderUpToItsCapacity()
		{
			var list = new LimitSortedList<ulong>(3, v => v);
			foreach (ulong v in new ulong[] { 5, 1, 4, 2, 3 })
			{
				list.Add(v);
			}
			Assert.Equal(new ulong[] { 1, 2, 3 }, list.ToArray());
			// With 1, 2 and 3 kept, 10 sorts after the last kept item, so Add returns false.
			Assert.False(list.Add(10));

			var descending = new LimitSortedList<ulong>(2, v => v, false);
			descending.AddRange(new ulong[] { 1, 7, 3 });
			Assert.Equal(new ulong[] { 7, 3 }, descending.ToArray());
		}
	}
}
