/*
 * Unit checks for the shared helpers: checksums and MD5, the lucky-code Feistel cipher, the
 * Encrypt64 text cipher, SharpZip compression, the two serializers (FastBJson binary and
 * JsonText), list shuffling and the word filter. Each test builds its inputs inline and needs no
 * server, so they run in any order.
 */
using System;
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	public class UtilTests
	{
		[Fact]
		public void ChecksumIsStableAndChangesWithAnyValue()
		{
			// the auth check recomputes the checksum from the same values and compares
			Assert.Equal(Security.MakeChecksum(7, 1000L, 42, "salt"), Security.MakeChecksum(7, 1000L, 42, "salt"));
			// Moving the long from 1000 to 1001 must change the sum, so every argument feeds into
			// it.
			Assert.NotEqual(Security.MakeChecksum(7, 1000L, 42, "salt"), Security.MakeChecksum(7, 1001L, 42, "salt"));
			// The same characters split differently between the arguments must not collide, so the
			// pieces are not simply run together before hashing.
			Assert.NotEqual(Security.MakeChecksum("1", "23"), Security.MakeChecksum("12", "3"));
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Security.MD5("abc"));
		}

		[Fact]
		public void LuckyCodeCipherGivesEveryCodeItsOwnScrambledValue()
		{
			// lucky codes are printed from the cipher's output, so two codes must never share one
			var cipher = new FeistelCipher(1193046, 4);
			// Encrypting 0..69999 and finding no repeat shows the cipher is one-to-one over that
			// range.
			var outputs = Enumerable.Range(0, 70000).Select(i => cipher.Encrypt((uint)i)).ToList();
			Assert.Equal(outputs.Count, outputs.Distinct().Count());
			// Codes 1 and 2 must not come out as neighbours, so a printed code does not give away
			// the next one.
			Assert.NotEqual(outputs[1] + 1, outputs[2]);
			// A new cipher built with the same two arguments gives the same output, so codes can
			// be recomputed later.
			Assert.Equal(outputs[5], new FeistelCipher(1193046, 4).Encrypt(5));
		}

		[Fact]
		public void Encrypt64RoundTripsOnlyWithTheSameKey()
		{
			string text = Security.Encrypt64("10.0.0.5:20001");
			Assert.NotEqual("10.0.0.5:20001", text);
			Assert.Equal("10.0.0.5:20001", Security.Decrypt64(text));
			// A key passed explicitly round-trips the same way as the default key.
			Assert.Equal("10.0.0.5:20001", Security.Decrypt64(Security.Encrypt64("10.0.0.5:20001", "k"), "k"));
			// Decrypting with a key other than the default throws rather than returning wrong
			// text.
			Assert.ThrowsAny<Exception>(() => Security.Decrypt64(text, "other"));
		}

		[Fact]
		public void CompressReservesHeaderBytesAndDecompressRestores()
		{
			// Bytes repeating with period 7 compress well, so the packed result must be shorter
			// than the 1000 inputs.
			byte[] data = Enumerable.Range(0, 1000).Select(i => (byte)(i % 7)).ToArray();
			ArraySegment<byte> packed = CompressHelper.SharpZipCompress(new ArraySegment<byte>(data), 1);
			Assert.Equal(0, packed.Offset);
			Assert.True(packed.Count < data.Length);
			byte[] bytes = packed.ToArray();
			ArraySegment<byte> unpacked = CompressHelper.SharpZipDecompress(new ArraySegment<byte>(bytes, 1, bytes.Length - 1));
			Assert.Equal(data, unpacked.ToArray());
		}

		[Fact]
		public void AnOptimizedMapLeavesOutItsNullAndZeroValuesAndKeepsTheRest()
		{
			// The pairs make the map a=null, b=1, c={x:0, y:2}, d="e"; after the round trip "a"
			// and the zero entry "x" are gone, while 1, 2 and "e" remain.
			var data = new DData("a", null, "b", 1, "c", new System.Collections.Generic.Dictionary<string, int> { ["x"] = 0, ["y"] = 2 }, "d", "e");
			var got = Serializer.FastBJson.Deserialize<DData>(Serializer.FastBJson.Serialize(data));
			Assert.Equal((1, 2, "e"), (got.QueryInt("b"), ((System.Collections.Generic.Dictionary<string, int>)got["c"])["y"], got.QueryString("d")));
			Assert.False(got.ContainsKey("a") || ((System.Collections.Generic.Dictionary<string, int>)got["c"]).ContainsKey("x"));
		}

		[Fact]
		public void EmptyJaggedArraysAndEnumValuedMapsRoundTrip()
		{
			// An empty jagged array, an empty list and a map with enum values all survive
			// FastBJson; the enum comes back as its number.
			var data = new DData("a", new int[0][], "b", 5, "l", new System.Collections.Generic.List<int[]>(),
				"m", new System.Collections.Generic.Dictionary<string, DayOfWeek> { ["x"] = DayOfWeek.Monday });
			var got = Serializer.FastBJson.Deserialize<DData>(Serializer.FastBJson.Serialize(data));
			Assert.Empty((int[][])got["a"]);
			Assert.Equal(5, got.QueryInt("b"));
			Assert.Empty((System.Collections.ICollection)got["l"]);
			Assert.Equal((int)DayOfWeek.Monday, ((System.Collections.IDictionary)got["m"])["x"]);
			// JsonText also writes the enum as a number: Monday is 1, so the map becomes {"x":1}.
			Assert.Equal("{\"x\":1}", Serializer.JsonText.Serialize(data["m"]));
		}

		[Fact]
		public void JsonTextWritesCharsDatesAndNullStringsAsItsReaderReadsThem()
		{
			Assert.Equal(new[] { 1.0, 2.5 }, Serializer.JsonText.ToArray<double>("[1,2.5]"));
			Assert.Equal(new[] { 1L, 2L }, Serializer.JsonText.ToArray<long>("[1,2]"));
			// Read as object, the whole number comes back as an int and 2.5 as a double.
			Assert.Equal(new object[] { 1, 2.5 }, Serializer.JsonText.ToArray<object>("[1,2.5]"));
			// A quote character needs escaping, and the date has no zone.
			var data = new DData("c", '"', "d", new DateTime(2024, 1, 2, 3, 4, 5), "l", new System.Collections.Generic.List<string> { "a", null },
				"m", new System.Collections.Generic.Dictionary<string, string> { ["k"] = null });
			var got = Serializer.JsonText.Deserialize<DData>(Serializer.JsonText.Serialize(data));
			Assert.Equal('"', got.QueryChar("c"));
			// The date is read back as a plain ISO string, not as a DateTime.
			Assert.Equal("2024-01-02T03:04:05", got["d"]);
			// A list comes back as object[] and keeps its null element; a map comes back as DData
			// and keeps its null value.
			Assert.Equal(new object[] { "a", null }, (object[])got["l"]);
			Assert.Null(((DData)got["m"])["k"]);
		}

		[Fact]
		public void SortRandomLeavesATwoItemListInItsOrderAboutHalfTheTime()
		{
			// every order of a shuffled list can come up, the one it had included
			int kept = 0;
			// With 100 seeds, a fair shuffle of two items keeps the order about 50 times, so the
			// range 20..80 rejects a shuffle that always or never swaps.
			for (int seed = 1; seed <= 100; seed++)
			{
				var list = new System.Collections.Generic.List<int> { 1, 2 };
				ETHotfix.ListHelper.SortRandom(list, new RandomX(seed));
				kept += list[0] == 1 ? 1 : 0;
			}
			Assert.InRange(kept, 20, 80);
		}

		[Fact]
		public void WordFilterChecksListsAndRegexesAndMasksWords()
		{
			var filter = new WordFilter();
			filter.BanWord.Init("bad\r\nworse");
			filter.BanName.Init("admin|gm");
			filter.RegexFraud.Init(@"qq\d{5,}");
			// CheckWord returns false on a hit, matching regardless of case; a null text passes.
			Assert.False(filter.CheckWord("so BAD"));
			Assert.True(filter.CheckWord(null));
			Assert.False(filter.CheckName("TheAdmin"));
			// A name also fails on a banned word ("bad" comes from the word list, not the name
			// list).
			Assert.False(filter.CheckName("badguy"));
			Assert.False(filter.CheckFraud("add qq123456"));
			// Each banned word is replaced by one '*' per character: "bad" by 3, "worse" by 5.
			Assert.Equal("a *** and *****", filter.Filter("a bad and worse"));
			// stored filter text is validated by compiling it
			Assert.ThrowsAny<ArgumentException>(() => new RegexFilter().Init("a|(b"));
		}
	}
}
