/*
 * Represents one stored unit entry whose fields live in its data under short keys. On creation it
 * records a numeric IID derived from the index, along with UnitId. Refresh runs optional static
 * hooks before and after the base refresh. Quality and Awaken follow the unit named by Link
 * whenever that unit is found in the domain's unit container.
 */
using System;

namespace ETModel
{
	public class UnitEns : IRoleEntity
	{
		public static UnitEns Create(DContainer container, string index, DData db, bool isDirty)
		{
			return new UnitEns(container, index, db, isDirty);
		}

		/// <summary>
		/// Floor applied when Quality is read.
		/// </summary>
		public int ConfigQuality;

		/// <summary>
		/// Static hooks shared by every UnitEns. Each refresh passes the unit, the incoming data
		/// and the incremental flag.
		/// </summary>
		public static Action<UnitEns, DData, bool> BeforeRefreshProxy;
		public static Action<UnitEns, DData, bool> AfterRefreshProxy;

		public long IID { get; protected set; }						// Index
		public int UnitId { get; protected set; }
		public int LevelStep { get => GetInt("step", 0); set => SetInt("step", value); }
		public long Exp { get => GetLong("exp", 0); set => SetLong("exp", value); }
		public int Advance { get => GetInt("ad", 0); set => SetInt("ad", value); }
		public long Link { get => GetLong("p3", 0); set => SetLong("p3", value); }
		public long Linked { get => GetLong("p4", 0); set => SetLong("p4", value); }
		public bool Lock { get => GetBoolean("p1", false); set => SetBoolean("p1", value); }
		public bool IsLock { get => GetBoolean("p2", false); set => SetBoolean("p2", value); }
		public int Type { get => GetInt("t", 0); set => SetInt("t", value); }
		public int Level { get => GetInt("lv", 1); set => SetInt("lv", value); }
		public int Quality {
			get
			{
				// For example, a stored value of 2 with ConfigQuality 3 reads as 3. If Link is 42
				// and unit 42 exists, that unit's Quality replaces the result; otherwise the
				// floored value is kept.
				var qlt = GetInt("Q", 0);
				if (qlt < ConfigQuality) qlt = ConfigQuality;
				if (Link > 0) qlt = Domain?.UnitContainer.GetUnit(Link)?.Quality ?? qlt;
				return qlt;
			}
			set => SetInt("Q", value);
		}
		public long Weapon { get => GetLong("we", 0); set => SetLong("we", value); }
		public long Clothes { get => GetLong("ce", 0); set => SetLong("ce", value); }
		public long Shoes { get => GetLong("se", 0); set => SetLong("se", value); }
		public long Helmet { get => GetLong("he", 0); set => SetLong("he", value); }
		public long EmblemSlot1 { get => GetLong("es1", 0); set => SetLong("es1", value); }
		public long EmblemSlot2 { get => GetLong("es2", 0); set => SetLong("es2", value); }
		public long EmblemSlot3 { get => GetLong("es3", 0); set => SetLong("es3", value); }
		public long EmblemSlot4 { get => GetLong("es4", 0); set => SetLong("es4", value); }
		public int Num { get => GetInt("num", 0); set => SetInt("num", value); }
		public DData Equips { get => GetData("eqs"); set => SetData("eqs", value); }
		public long Power { get => GetLong("p", 0); set => SetLong("p", value); }
		public int Awaken
		{
			get
            {
				var awaken = GetInt("a", 0);
				// A linked unit's Awaken overrides the stored one; if the linked unit is missing,
				// the stored value is used.
				if (Link > 0) awaken = Domain?.UnitContainer.GetUnit(Link)?.Awaken ?? awaken;
				return awaken;
            }
			set => SetInt("a", value);
		}

		public int RollbackRecord { get => GetInt("p5", 0); set => SetInt("p5", value); }

		public UnitEns(DContainer container, string index, DData db, bool isDirty)
			: base(container, index, db, isDirty) { }

		protected override void OnCreated()
		{
			// IID and UnitId are read once, at creation. Later refreshes do not update them.
			IID = RadixHelper.UID(Index);
			UnitId = GetInt("UnitId", 0);
		}
		
		public override void Refresh(DData db, bool incremental = false)
		{
			// Null data skips both hooks and the base refresh.
			if (db is null) return;
			BeforeRefreshProxy?.Invoke(this, db, incremental);
			base.Refresh(db, incremental);
			AfterRefreshProxy?.Invoke(this, db, incremental);
		}

		public void SetLevel(int lv)
		{
			Level = lv;
		}
	}
}
