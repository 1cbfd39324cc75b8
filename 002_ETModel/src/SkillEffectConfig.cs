namespace ETModel
{
	/// <summary>
	/// The skill effect config type; UnitHelper only names it in an alias and reads nothing from it.
	/// </summary>
	public class SkillEffectConfig
	{
	}
}
