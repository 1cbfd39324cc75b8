/*
 * Describes one row of a draw table holding Group, ItemId, Num, Weight, a float Prop and two
 * flags, loaded lazily: the first read of any property calls Initialize, which queries every field
 * with a key equal to its property name and then returns base.Initialize().
 */
namespace ETHotfix
{
	public class MarketDrawPropConfig_2 : ThemeDrawPropConfig
	{
		protected int m_Group;
		public override int Group { get {Initialize();return m_Group;} protected set {m_Group = value;}}
		protected int m_ItemId;
		public override int ItemId { get {Initialize();return m_ItemId;} protected set {m_ItemId = value;}}
		protected int m_Num;
		public override int Num { get {Initialize();return m_Num;} protected set {m_Num = value;}}
		protected int m_Weight;
		public override int Weight { get {Initialize();return m_Weight;} protected set {m_Weight = value;}}
		protected float m_Prop;
		public override float Prop { get {Initialize();return m_Prop;} protected set {m_Prop = value;}}
		protected bool m_IsShow;
		public override bool IsShow { get {Initialize();return m_IsShow;} protected set {m_IsShow = value;}}
		protected bool m_IsBroadcast;
		public override bool IsBroadcast { get {Initialize();return m_IsBroadcast;} protected set {m_IsBroadcast = value;}}
	
		/// <summary>
		/// This row type sets the inherited m_HasBonus flag to false, while the other row types
		/// here set it to true.
		/// </summary>
		public MarketDrawPropConfig_2(){m_HasBonus = false;}

		public override bool Initialize()
		{
			// An initialized row returns false at once, so the getters can call this on every read
			// without querying again.
			if (m_Initialized) return false;

			Group = QueryInt("Group");
			ItemId = QueryInt("ItemId");
			Num = QueryInt("Num");
			Weight = QueryInt("Weight");
			Prop = QueryFloat("Prop");
			IsShow = QueryBoolean("IsShow");
			IsBroadcast = QueryBoolean("IsBroadcast");

			return base.Initialize();
		}
	}
}
