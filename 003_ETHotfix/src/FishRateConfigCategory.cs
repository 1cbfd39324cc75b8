/*
 * Picks a random fish quality for a level, using the weights in that level's FishRateConfig row.
 */
namespace ETHotfix
{
    [ETModel.Config(ConfigGroup.Main)]
	public partial class FishRateConfigCategory: ETModel.ACategory<FishRateConfig>
	{
		/// <summary>
		/// These are the candidate quality values. Each one is converted to the Quality enum, and
		/// the enum name is used as the column to read.
		/// </summary>
		public static int[] Qualities = new []{1, 2, 3, 4};
		public static FishRateConfigCategory Instance;

		public int GetRandomQuality(int level)
		{
			var rate = this.Get(level);

			// Each weight is scaled by 1000 and truncated to an int before it is passed to Select.
			// For example, a column value of 0.25 becomes 250.
			return ETModel.RandomX.I.Select(Qualities, v => (rate.QueryFix64($"{(Quality)v}") * 1000).int_value);
		}
		
		public override System.Type ConfigType
		{
			get
			{
				return typeof(ETHotfix.FishRateConfig);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "Fish/FishRateConfig";
			}
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
