/*
 * Extends the chapter config and its category with Self and Enemy columns, adding no other
 * behavior.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public abstract class ThemeDisplayBaseChapterConfigCategory :ThemeChapterConfigCategory
	{
	}

	[Serializable]
	public class ThemeDisplayBaseChapterConfig : ThemeChapterConfig
	{
		public virtual int Self { get; protected set; }
		public virtual int Enemy { get; protected set; }
	}
}
