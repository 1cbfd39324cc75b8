/*
 * Describes one troop spawn row: its group, unit, level, count, wave, delays, birth settings and
 * site, with extra data in Other. These are plain virtual auto-properties with protected setters,
 * with no lazy Initialize step.
 */
using ETModel;

namespace ETHotfix
{
	public class TroopsConfig : IConfig
	{
		public virtual int Group { get; protected set; }
		public virtual int UnitID { get; protected set; }
		public virtual int Level { get; protected set; }
		public virtual int ShowLv { get; protected set; }
		public virtual int Num { get; protected set; }
		public virtual int Wave { get; protected set; }
		public virtual float[] Delay { get; protected set; }
		public virtual bool IsTeam { get; protected set; }
		public virtual int BirthType { get; protected set; }
		public virtual int[] BirthPos { get; protected set; }
		public virtual int Site { get; protected set; }
		public virtual DData Other { get; protected set; }
	}
}
