using System;
using System.IO;
using ETModel;

namespace ConfigTables
{
	/// <summary>
	/// Run from the repo root: `dotnet run --project build/ConfigTables`. Each Tables/Path/Name.json
	/// (a JSON array, one object a row) becomes Config/Path/Name.bytes: one DData {"datas": [rows]}
	/// written with ToProtoBytes, which ConfigHelper.GetDatas reads back.
	/// </summary>
	internal static class Program
	{
		static void Main()
		{
			string tables = Path.GetFullPath("build/ConfigTables/Tables");
			foreach (string file in Directory.GetFiles(tables, "*.json", SearchOption.AllDirectories))
			{
				DData[] rows = Serializer.JsonText.ToArray<DData>(File.ReadAllText(file)) ?? Array.Empty<DData>();
				string target = Path.Combine("Config", Path.ChangeExtension(Path.GetRelativePath(tables, file), ".bytes"));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.WriteAllBytes(target, new DData(ConfigHelper.DatasKey, rows).ToProtoBytes());
				Console.WriteLine($"{target}: {rows.Length} rows");
			}
		}
	}
}
