namespace ETHotfix
{
	/// <summary>
	/// Buff value keys read through UnitData.GetBuffValue, numbered as the BuffType they stand for.
	/// </summary>
	public static class BuffExpression
	{
		public const int AllSkillCDDesc = (int)BuffType.AllSkillCDDesc;
	}
}
