/*
 * Category for UnitSkillBuffConfig entries, loaded from Unit/UnitSkillBuffConfig. The finished
 * category is exposed through the static Instance field.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class UnitSkillBuffConfigCategory : ETModel.ACategory<UnitSkillBuffConfig>
	{
		public static UnitSkillBuffConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (UnitSkillBuffConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Unit/UnitSkillBuffConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
