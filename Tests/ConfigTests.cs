/*
 * Tests how ACategory loads tables, using a small row type and table files written under
 * ../Config/ConfigTests. Prepare writes the files, prepares the app and creates a ConfigComponent
 * once, under a lock so that concurrent callers set it up only once. Load then sets the
 * component's GetChannelConfig hook and runs BeginInit on a new table pointed at the chosen file.
 */
using System;
using System.IO;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Tables load from ../Config (relative to the working directory) through ServerResources,
	/// as the server does from Bin/; these tests write their own table files there.
	/// </summary>
	public class ConfigTests
	{
		class ItemRow : IConfig
		{
			public string Name => QueryString("Name");
		}

		class ItemTable : ACategory<ItemRow>
		{
			/// <summary>
			/// File is a field, so each test can point a table at its own file before BeginInit
			/// reads ConfigFile.
			/// </summary>
			public string File = "ConfigTests/ItemRow";
			public override string ConfigFile => File;
		}

		static readonly object s_Lock = new object();
		static bool s_Ready;

		static void Write(string name, params DData[] rows)
		{
			string path = Path.GetFullPath(Path.Combine("../Config/ConfigTests", name + ".bytes"));
			File.WriteAllBytes(path, new DData(ConfigHelper.DatasKey, rows).ToProtoBytes());
		}

		static DData Row(object id, string name) => new DData("Id", id, "Name", name);

		static void Prepare()
		{
			lock (s_Lock)
			{
				if (s_Ready) return;
				Directory.CreateDirectory("../Config/ConfigTests");
				Write("ItemRow", Row(1, "base1"), Row(2, "base2"));
				Write("ItemRow_a", Row(2, "a2"), Row(3, "a3"));
				Write("ItemRowX", Row(3, "x3"), Row(4, "x4"));
				Write("BadRow", Row(1, "ok"), Row("one", "bad"));
				App.Prepare(new Options { TempRoot = Path.GetFullPath("ConfigTestsTemp") });
				new ConfigComponent();
				s_Ready = true;
			}
		}

		static ItemTable Load(string file, Func<string, DData> channels)
		{
			Prepare();
			// The hook is on the shared component and is replaced on every call, so one test's
			// channels do not carry over to the next.
			SingleComponent<ConfigComponent>.Instance.GetChannelConfig = channels;
			var table = new ItemTable { File = file };
			table.BeginInit();
			return table;
		}

		[Fact]
		public void ATableFileBuildsOneRowPerIdAndAMissingFileLeavesItEmpty()
		{
			var table = Load("ConfigTests/ItemRow", null);
			Assert.Equal(2, table.Count);
			Assert.Equal("base2", table.Get(2).Name);
			Assert.Equal(2, table.GetMax().Id);

			Assert.Equal(0, Load("ConfigTests/NoSuchTable", null).Count);
		}

		[Fact]
		public void EarlierChannelsWinOverTheBaseAndAnXChannelEndsTheLoad()
		{
			var overlay = Load("ConfigTests/ItemRow", name => name == "ItemRow" ? new DData("a", "ConfigTests/ItemRow_a") : null);
			Assert.Equal(new[] { "base1", "a2", "a3" }, new[] { overlay.Get(1).Name, overlay.Get(2).Name, overlay.Get(3).Name });

			// With x listed, the rows come only from ItemRow_a and ItemRowX, giving ids 2 to 4.
			// Row 3 keeps a's name, and the b channel that names the base file adds nothing.
			var replaced = Load("ConfigTests/ItemRow", name => new DData("a", "ConfigTests/ItemRow_a", "x", "ConfigTests/ItemRowX", "b", "ConfigTests/ItemRow"));
			Assert.Equal(new[] { 2, 3, 4 }, replaced.GetKeys());
			Assert.Equal("a3", replaced.Get(3).Name);
		}

		[Fact]
		public void ABadRowFailsTheLoadNamingTheTableAndFile()
		{
			// Row "one" has a string Id, which fails the parse; the wrapping exception names the
			// row type and the file.
			var e = Assert.Throws<Exception>(() => Load("ConfigTests/BadRow", null));
			Assert.StartsWith("parse config fail: ItemRow-ConfigTests/BadRow", e.Message);
			Assert.IsType<FormatException>(e.InnerException);
		}
	}
}
