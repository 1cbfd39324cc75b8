/*
 * Loads ValentineQuestionTaskConfig entries from Theme/ValentineQuestionTaskConfig on top of
 * ThemeTaskConfigCategory. The static Instance points at this category once base EndInit returns.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ValentineQuestionTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static ValentineQuestionTaskConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ValentineQuestionTaskConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ValentineQuestionTaskConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
