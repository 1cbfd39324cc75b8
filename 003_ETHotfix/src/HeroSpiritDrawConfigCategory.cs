/*
 * Category of hero spirit draw configs keyed by item id. It maps draw box item ids to box settings
 * from CommonConfig and builds a cached candidate item list for each box and quality pair.
 * Instance is published in EndInit.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class HeroSpiritDrawConfigCategory : ACategory<HeroSpiritDrawConfig>
	{
		public static HeroSpiritDrawConfigCategory Instance;

		private Dictionary<int, List<int>> m_ItemLists = new Dictionary<int, List<int>>();

		public int[] GetBoxProp(int itemId)
		{
			// Box items are numbered from 1320, so 1320 gives box 1 and 1323 gives box 4; ids
			// outside that run get null from GetBoxPropByBox.
			int box = itemId - 1320 + 1;
			return GetBoxPropByBox(box);
		}

		public int[] GetBoxPropByBox(int box)
		{
			switch (box)
			{
				case 1:
					return CommonConfig.HeroSpiritBox1;
				case 2:
					return CommonConfig.HeroSpiritBox2;
				case 3:
					return CommonConfig.HeroSpiritBox3;
				case 4:
					return CommonConfig.HeroSpiritBox4;
			}
			return null;
		}

		/// <summary>
		/// Collects the config ids flagged for the box whose item has the wanted kind: Piece items
		/// for Red quality, otherwise Gem items of exactly that quality. A box outside 1 to 4
		/// applies no box filter. The list is built once per key and the same instance is returned
		/// afterwards, so changing it changes later results.
		/// </summary>
		public List<int> GetItemList(int box, int quality)
		{
			// box: 1234, quality: 1234
			int key = box * 10 + quality;
			// The cache key packs box and quality, e.g. box 2 with quality 3 gives 23.
			List<int> itemLst;
			if (!m_ItemLists.TryGetValue(key, out itemLst))
			{
				itemLst = new List<int>();
				dict.Foreach((int id, HeroSpiritDrawConfig cfg) =>
				{
					if (box == 1 && !cfg.Box1)
					{
						return false;
					}
					if (box == 2 && !cfg.Box2)
					{
						return false;
					}
					if (box == 3 && !cfg.Box3)
					{
						return false;
					}
					if (box == 4 && !cfg.Box4)
					{
						return false;
					}
					// Config ids double as item ids, and ids with no item config are skipped.
					var item = ItemConfigCategory.Instance.Get(id);
					if (item == null)
					{
						return false;
					}
					int type = item.GetChildType();
					if (quality == (int)Quality.Red)
					{
						if (type == (int)ItemChildType.Piece)
						{
							itemLst.Add(id);
						}
					}
					else
					{
						if (type == (int)ItemChildType.Gem && item.Quality == quality)
						{
							if (item.Quality == quality)
							{
								itemLst.Add(id);
							}
							else
							{
								if (quality == (int)Quality.Blue && QualityExtension.IsQualitySmaller(item.Quality, quality))
								{
									itemLst.Add(id);
								}
							}
						}
					}
					return false;
				});
				m_ItemLists[key] = itemLst;
			}
			return itemLst;
		}

		public override Type ConfigType
		{
			get
			{
				return typeof(HeroSpiritDrawConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "HeroSpiritDrawConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
