/*
 * One unit's battle statistics: a total and a rank for each of damage dealt, damage taken and
 * healing, plus level, quality, model and death flag. A CollectBattleInfo type code selects which
 * total or rank the accessors touch, and DamageCountComponent uses them to add values and reorder
 * ranks. GetCombineId packs a team number and a unit id into one integer, AfterInit unpacks it,
 * and that packed id is what the binary format stores.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 我方部队伤害统计信息类
    /// </summary>
	[JsonBinary(101)]
    public class DamageInfo : AJsonBinary<DamageInfo>
    {
	    /// <summary>
        /// 部队Id
        /// </summary>
        public int UnitId;
        /// <summary>
        /// 输出伤害总值
        /// </summary>
        public long Damage;
        /// <summary>
        /// 承伤总值
        /// </summary>
        public long Suffer;
        /// <summary>
        /// 圣疗总值
        /// </summary>
        public long Cure;
        /// <summary>
        /// 输出伤害排名，出现相同排名，后面的顺延，比如1，1，3
        /// </summary>
        public int DamageRank;
        /// <summary>
        /// 承伤排名
        /// </summary>
        public int SufferRank;
        /// <summary>
        /// 圣疗排名
        /// </summary>
        public int CureRank;
        /// <summary>
        /// 等级
        /// </summary>
        public int Level;
        /// <summary>
        /// 品质
        /// </summary>
        public int Quality;
        /// <summary>
        /// 模型Id
        /// </summary>
        public string Model;
        /// <summary>
        /// 是否死亡
        /// </summary>
        public bool IsDie;
        /// <summary>
        /// 部队排序0，1，2
        /// </summary>
        public int CampNo;
        /// <summary>
        /// 兵种Id和排序Id组合id
        /// </summary>
        private int m_CombineId;
        
        /// <summary>
        /// unitId may already be a combined id from GetCombineId, and AfterInit splits it into
        /// CampNo and UnitId; all three ranks start at the given rank.
        /// </summary>
        public DamageInfo(int unitId, int rank, int level, int quality, string model)
        {
            Damage = 0;
            Suffer = 0;
            Cure = 0;
            m_CombineId = unitId;
            SufferRank = rank;
            DamageRank = rank;
            CureRank = rank;
            Level = level;
            Quality = quality;
            Model = model;
            IsDie = false;
            AfterInit();
        }

        /// <summary>
        /// Leaves every field at its default until Deserialize fills the fields and runs AfterInit.
        /// </summary>
        public DamageInfo()
        {

        }

        //反序列化时初始化
        private void AfterInit()
        {
	        // Uses the same multiplier as GetCombineId. With M = MathUtil.Pow(7), a combined id of
	        // 2*M+5 gives CampNo 2 and UnitId 5, while any value not above M is read as a plain
	        // unit id with CampNo 0.
	        int mul = MathUtil.Pow(7);
	        //存在队伍序号
	        if (m_CombineId > mul)
	        {
		        CampNo = m_CombineId / mul;
		        UnitId = m_CombineId % mul;
	        }
	        else
	        {
		        CampNo = 0;
		        UnitId = m_CombineId;
	        }
        }
        
        /// <summary>
        /// 组合一个新UnitId
        /// </summary>
        /// <param name="campNo"></param>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public static int GetCombineId(int campNo, int unitId)
        {
	        // A camp number of 0 or below leaves the id unchanged, which AfterInit reads back as
	        // CampNo 0; decoding only works while unitId stays below the multiplier.
	        if (campNo <= 0)
		        return unitId;
	        int unitCount = MathUtil.Pow(7);
	        var newUnitId = campNo * unitCount + unitId;
	        return newUnitId;
        }
        
        /// <summary>
        /// 根据type返回相对应的值(输出伤害，承伤，圣疗)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public long GetValue(int type)
        {
	        // Any type other than Suffer or Cure maps to Damage here and in AddValue, GetRank and
	        // SetRank.
	        switch (type)
	        {
		        case CollectBattleInfo.Suffer:
			        return Suffer;
		        case CollectBattleInfo.Cure:
			        return Cure;
		        default:
			        return Damage;
	        }
        }
        
        /// <summary>
        /// 根据type设置相对应的值(输出伤害，承伤，圣疗)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        public void AddValue(int type, long value)
        {
	        switch (type)
	        {
		        case CollectBattleInfo.Suffer:
			        Suffer += value;
			        break;
		        case CollectBattleInfo.Cure:
			        Cure += value;
			        break;
		        default:
			        Damage += value;
			        break;
	        }
        }

        /// <summary>
        /// 根据type返回相对应的排序
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetRank(int type)
        {
	        switch (type)
	        {
		        case CollectBattleInfo.Suffer:
			        return SufferRank;
		        case CollectBattleInfo.Cure:
			        return CureRank;
		        default:
			        return DamageRank;
	        }
        }
        
        /// <summary>
        /// 根据type设置相对应的排序
        /// </summary>
        /// <param name="type"></param>
        /// <param name="rank"></param>
        public void SetRank(int type, int rank)
        {
	        switch (type)
	        {
		        case CollectBattleInfo.Suffer:
			        SufferRank = rank;
			        break;
		        case CollectBattleInfo.Cure:
			        CureRank = rank;
			        break;
		        default:
			        DamageRank = rank;
			        break;
	        }
        }

        /// <summary>
        /// The field order must match Deserialize exactly. Ranks, CampNo and UnitId are not
        /// written: UnitId and CampNo are rebuilt from m_CombineId, and ranks read back as 0. Level
        /// is written in 16 bits and Quality in 8, so their values must fit those widths to survive
        /// the round trip.
        /// </summary>
        public override void Serialize(BufferWriter writer)
        {
	        writer.WriteVarLenInt32(m_CombineId);
	        writer.WriteVarLenInt64(Damage);
	        writer.WriteVarLenInt64(Suffer);
	        writer.WriteVarLenInt64(Cure);
	        writer.WriteInt16(Level);
	        writer.WriteInt8(Quality);
	        writer.WriteString(Model);
	        writer.WriteBool(IsDie);
        }

        public override void Deserialize(BufferReader reader)
        {
	        m_CombineId = reader.ReadVarLenInt32();
	        Damage = reader.ReadVarLenInt64();
	        Suffer = reader.ReadVarLenInt64();
	        Cure = reader.ReadVarLenInt64();
	        Level = reader.ReadInt16();
	        Quality = reader.ReadInt8();
	        Model = reader.ReadString();
	        IsDie =	reader.ReadBool();
	        // Only the combined id is stored, so this call is what makes UnitId and CampNo valid
	        // after reading.
	        AfterInit();
        }
    }
}
