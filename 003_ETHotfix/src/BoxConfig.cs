/*
 * One row of the box table: rows sharing a Type make up one box, each row is one content entry
 * with its class id, amount, draw weight and flags, and box-level settings such as box kind, chip,
 * count, sort value, rate type, unlock kind and disable are repeated on every row. Getters call
 * Initialize before reading, so the row is parsed from its columns on first access.
 */
using ETModel;

namespace ETHotfix
{
	public class BoxConfig : ETModel.IConfig
	{
		/// <summary>
		/// Box id shared by all rows of one box; BoxConfigCategory groups rows by it.
		/// </summary>
		protected int m_Type;
		protected BoxType m_BoxType;
		/// <summary>
		/// Rows with this flag have their Id collected into the group's FirstItems list.
		/// </summary>
		protected bool m_FirstItem;
		protected int m_ClassId;
		protected int m_Amount;
		/// <summary>
		/// Draw weight summed into the group's AllWeight; a zero weight on a group's first row
		/// makes the group keep a lookup by class id.
		/// </summary>
		protected int m_Weight;
		/// <summary>
		/// Channel names this row is limited to; an empty array means every channel, and rows for
		/// other channels are skipped when groups are built.
		/// </summary>
		protected string[] m_ChannelEnable;
		protected int m_Seed;
		protected int m_BonusType;
		/// <summary>
		/// A positive chip id on a group's first row registers the group for lookup by chip.
		/// </summary>
		protected int m_ChipId;
		protected int m_ChipNum;
		protected int m_Count;
		/// <summary>
		/// Used as the ordering key for gold roll boxes.
		/// </summary>
		protected int m_SortValue;
		protected int m_UnlockKind;
		protected int m_RateType;
		protected int m_Rate;
		protected int m_RandomRecordId;
		/// <summary>
		/// When this is nonzero, RandomRecordId must be nonzero and unique among such rows, which
		/// Validate checks.
		/// </summary>
		protected int m_RandomLimit;
		protected bool m_Disable;

		public int Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }
		public BoxType BoxType { get { Initialize(); return m_BoxType; } protected set { m_BoxType = value; } }
		public bool FirstItem { get { Initialize(); return m_FirstItem; } protected set { m_FirstItem = value; } }
		public int ClassId { get { Initialize(); return m_ClassId; } protected set { m_ClassId = value; } }
		public int Amount { get { Initialize(); return m_Amount; } protected set { m_Amount = value; } }
		public int Weight { get { Initialize(); return m_Weight; } protected set { m_Weight = value; } }
		public string[] ChannelEnable { get { Initialize(); return m_ChannelEnable; } protected set { m_ChannelEnable = value; } }
		public int Seed { get { Initialize(); return m_Seed; } protected set { m_Seed = value; } }
		public int BonusType { get { Initialize(); return m_BonusType; } protected set { m_BonusType = value; } }
		public int ChipId { get { Initialize(); return m_ChipId; } protected set { m_ChipId = value; } }
		public int ChipNum { get { Initialize(); return m_ChipNum; } protected set { m_ChipNum = value; } }
		public int Count { get { Initialize(); return m_Count; } protected set { m_Count = value; } }
		public int SortValue { get { Initialize(); return m_SortValue; } protected set { m_SortValue = value; } }
		public int UnlockKind { get { Initialize(); return m_UnlockKind; } protected set { m_UnlockKind = value; } }
		public int RateType { get { Initialize(); return m_RateType; } protected set { m_RateType = value; } }
		public int Rate { get { Initialize(); return m_Rate; } protected set { m_Rate = value; } }
		public int RandomRecordId { get { Initialize(); return m_RandomRecordId; } protected set { m_RandomRecordId = value; } }
		public int RandomLimit { get { Initialize(); return m_RandomLimit; } protected set { m_RandomLimit = value; } }
		public bool Disable { get { Initialize(); return m_Disable; } protected set { m_Disable = value; } }
		public BoxConfig() { m_HasBonus = false; }
		public override bool Initialize()
		{
			// Returns false without reading again once initialized. Box-level columns are read on
			// every row, although the group takes them only from its first kept row.
			if (m_Initialized) { return false; }
			Type = QueryInt("Type");
			BoxType = QueryEnum<BoxType>("BoxType");
			FirstItem = QueryBoolean("FirstItem");
			ClassId = QueryInt("ClassId");
			Amount = QueryInt("Amount");
			Weight = QueryInt("Weight");
			ChannelEnable = QueryStringArrayS("ChannelEnable");
			Seed = QueryInt("Seed");
			BonusType = QueryInt("BonusType");
			ChipId = QueryInt("ChipId");
			ChipNum = QueryInt("ChipNum");
			Count = QueryInt("Count");
			SortValue = QueryInt("SortValue");
			UnlockKind = QueryInt("UnlockKind");
			RateType = QueryInt("RateType");
			Rate = QueryInt("Rate");
			RandomRecordId = QueryInt("RandomRecordId");
			RandomLimit = QueryInt("RandomLimit");
			Disable = QueryBoolean("Disable");
			return base.Initialize();
		}
	}
}
