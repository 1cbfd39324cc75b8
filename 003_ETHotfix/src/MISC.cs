/*
 * Names the area server rank commands as a ushort enum, so a rank request carries one of these
 * ids: insert in single, batch, array and raw forms, plus increment, delete, drop, count,
 * truncate, raw read and the query variants.
 */
namespace ETHotfix
{
	/// <summary>
	/// Area rank operations; each is the area server command id that handles it.
	/// </summary>
	public enum MISC : ushort
	{
		InsertSingle = IMSGID.CMD_G2AS_RANK_INSERT,
		InsertMulti = IMSGID.CMD_G2AS_RANK_INSERT_BATCH,
		InsertArray = IMSGID.CMD_G2AS_RANK_INSERT_BATCH2,
		Increment = IMSGID.CMD_G2AS_RANK_INCREMENT,
		Delete = IMSGID.CMD_G2AS_RANK_DELETE,
		Drop = IMSGID.CMD_G2AS_RANK_DROP,
		Count = IMSGID.CMD_G2AS_RANK_COUNT,
		Truncate = IMSGID.CMD_G2AS_RANK_TRUNCATE,
		InsertRaw = IMSGID.CMD_G2AS_RANK_INSERT_RAW,
		GetRaw = IMSGID.CMD_G2AS_RANK_GET_RAW,
		QueryGuid = IMSGID.CMD_G2AS_RANK_QUERY,
		QueryRank = IMSGID.CMD_G2AS_RANK_QUERY_INDEX,
		QueryRange = IMSGID.CMD_G2AS_RANK_QUERY_RANGE,
		QueryScore = IMSGID.CMD_G2AS_RANK_QUERY_RANGE_BY_SCORE,
		QueryAround = IMSGID.CMD_G2AS_RANK_QUERY_AROUND,
		QueryMe = IMSGID.CMD_G2AS_RANK_QUERY_TOP,
	}
}
