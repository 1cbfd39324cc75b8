/*
 * Registers the fishing task table as a grouped category and exposes its group keys as Tasks.
 * Instance is assigned only after base.EndInit returns.
 */
using ETModel;

namespace ETHotfix
{
	[Config(ConfigSection.StaticConfig)]
	public class TaskFishConfigCategory : IntGroupConfigCategory
	{
		public static TaskFishConfigCategory Instance;
		public System.Collections.Generic.ICollection<int> Tasks => m_Groups.Keys;

		public override System.Type ConfigType => typeof(TaskFishConfig);
		public override string ConfigFile => "TaskFishConfig";

		public override void EndInit()
		{
			base.EndInit();
Instance = this;
		}
	}

}
