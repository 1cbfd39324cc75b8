/*
 * Registers an awake system that forwards Awake to SkillHelper.Awake.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class SkillHelperAwakeSystem : AwakeSystem<SkillHelper>
	{
		public override void Awake(SkillHelper self)
		{
			self.Awake();
		}
	}
}
