/*
 * Registers the outing draw item category, binding SpringOutingDrawPropConfig to
 * "Theme/SpringOutingDrawPropConfig" and setting the static Instance after base.EndInit.
 */
using ETModel;

namespace ETHotfix
{
	[Config((int) ((1 << 31) | (1 << 30) | (1 << 8)))]
	public class SpringOutingDrawPropConfigCategory : ThemeDrawPropConfigCategory
	{
		public static SpringOutingDrawPropConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(SpringOutingDrawPropConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/SpringOutingDrawPropConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
