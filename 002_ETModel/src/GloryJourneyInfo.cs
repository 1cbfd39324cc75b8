/*
 * Holds one role's glory journey progress as typed properties over the role's stored data, read
 * and written through the base getters and setters under short string keys. DataKey names the
 * record "gloryjourney". Each property owns exactly one key, so two properties given the same key
 * would share one stored value. The static FragmentValue fields and the level constants are public
 * and shared by every instance.
 */
namespace ETModel
{
    public class GloryJourneyInfo : IRoleObject
    {
		/// <summary>
		/// Each FragmentValue gets its own two-character key, "0a" to "0d". A new one needs an
		/// unused key, kept apart from these and from the "p" keys below.
		/// </summary>
		public static readonly FragmentValue FinishValue = new FragmentValue("0a", 1);
		public static readonly FragmentValue TreasureValue = new FragmentValue("0b", 1);
		public static readonly FragmentValue TaskValue = new FragmentValue("0c", 10);
		public static readonly FragmentValue RecordValue = new FragmentValue("0d", 20);

		/// <summary>
		/// RecordValue keys the glory journey gift pack sums. These values are not fixed by any
		/// file: they sit above the 10000 + diff and 20000 + diff keys the journey counts under.
		/// </summary>
		public const int CathedralLevel = 30001;
		/// <summary>
		/// The four constants run from 30001 to 30004 in steps of one. A new constant must take a
		/// value that is not yet in this series.
		/// </summary>
		public const int AirCityLevel = 30002;
		public const int BarrackRank = 30003;
		public const int HeroRankRecord = 30004;

		public override string DataKey => "gloryjourney";

		public long Power
		{
			// Power and PowerTeamIndex are stored under "power" and "teamIndex". These are the
			// only keys in this class that are not p-numbered.
			get => GetLong("power", 0);
			set => SetLong("power", value);
		}

		public string PowerTeamIndex
		{
			get => GetString("teamIndex", null);
			set => SetString("teamIndex", value);
		}

		/// <summary>
		/// 挑战次数
		/// </summary>
        public int ChallengeTimes
		{
			get => GetInt("p1", 0);
			set => SetInt("p1", value);
		}

		/// <summary>
		/// 购买次数
		/// </summary>
		public int ChallengeBuyTimes
		{
			get => GetInt("p2", 0);
			set => SetInt("p2", value);
		}

		/// <summary>
		/// 当前难度
		/// </summary>
		public int Diff
		{
			// Diff passes 1 as the second argument to GetInt, where the other integer getters here
			// pass 0.
			get => GetInt("p3", 1);
			set => SetInt("p3", value);
		}

		/// <summary>
		/// 随机id
		/// </summary>
		public long RandomId
		{
			get => GetLong("p4", 0);
			set => SetLong("p4", value);
		}

		/// <summary>
		/// 重置次数
		/// </summary>
		public int ResetTimes
		{
			get => GetInt("p5", 0);
			set => SetInt("p5", value);
		}

		/// <summary>
		/// 位置
		/// </summary>
		public int Pos
		{
			get => GetInt("p6", 0);
			set => SetInt("p6", value);
		}

		public int MaxCol
		{
			get => GetInt("p7", 0);
			set => SetInt("p7", value);
		}
		
		public int ChallengePos
		{
			get => GetInt("p8", 0);
			set => SetInt("p8", value);
		}
		
		public DData ChallengeData
		{
			// ChallengeData is a nested DData under "p9". GetData reads it, and SetData replaces
			// it as a whole.
			get => GetData("p9");
			set => SetData("p9", value);
		}
		
		public int SneakTimes
		{
			get => GetInt("p10", 0);
			set => SetInt("p10", value);
		}

		public int SneakDayTimes
		{
			get => GetInt("p11", 0);
			set => SetInt("p11", value);
		}
		
		public long MaxPower
		{
			get => GetLong("p12", 0);
			set => SetLong("p12", value);
		}
		
		public bool PassMax
		{
			get => GetBoolean("p13", false);
			set => SetBoolean("p13", value);
		}

		/// <summary>
		/// The override of the base creation hook is empty, so creating this object runs no extra
		/// setup here.
		/// </summary>
		protected override void OnCreated()
		{
		}

		/// <summary>
		/// Passes true for both base flags, as the domain constructor of every class in these files
		/// does.
		/// </summary>
		public GloryJourneyInfo(DDomain domain, DData db) : base(domain, db, true, true)
		{
		}
    }
}
