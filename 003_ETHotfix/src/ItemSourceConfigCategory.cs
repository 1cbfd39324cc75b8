/*
 * Looks up an item's source row by id. When no row exists, Fish items of child type 1 or 2 fall
 * back to the shared rows 9909 and 9910. EndInit publishes the category through the static
 * Instance.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(Constant.ConfigRange.Both | Constant.ConfigRange.ClientCustom)]
	public class ItemSourceConfigCategory : ACategory<ItemSourceConfig>
	{
		public static ItemSourceConfigCategory Instance;

		public ItemSourceConfig GetConfig(int itemId)
		{
			var config = Get(itemId);
			if (config != null) return config;
			
			var itemConfig = ItemConfigCategory.Instance.Get(itemId);
			if (itemConfig != null && itemConfig.ItemType == ItemType.Fish)
			{
				switch (itemConfig.ChildType)
				{
					case 1: return Get(9909);
					case 2: return Get(9910);
				}
			}

			// config is null at this point, so an unknown item, a non-Fish item or any other child
			// type yields null.
			return config;
		}
		
		#region OVERRIDE

		public override Type ConfigType => typeof(ItemSourceConfig);

		public override string ConfigFile => "ItemSourceConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
		#endregion
	}
}
