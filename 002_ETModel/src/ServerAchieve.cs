/*
 * Server achievement record for one player, one achievement type and one value, restorable from
 * and exportable to a DData map. Restore derives the ID from the stored index. Create generates a
 * fresh ID and derives the index from it. Both directions go through RadixHelper.UID.
 */
namespace ETModel
{
    /// <summary>
    /// 服务器成就
    /// </summary>
    public class ServerAchieve
    {
        public string Index;
        public long ID;
        public string Guid; //玩家GUID
        public int Type; //成就类型
        public int No; //具体数值
        public long Time; //上次达成时间
        public DData Client; //客户端专用

        /// <summary>
        /// 从缓存中恢复
        /// </summary>
        /// <param name="index"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ServerAchieve Restore(string index, DData data)
        {
            // Missing type, no or time fields default to 0, and Client is not restored.
            var entity = new ServerAchieve
            {
                Index = index,
                ID = RadixHelper.UID(index),
                Guid = data.QueryString("guid"),
                Type = data.QueryInt("type", 0),
                No = data.QueryInt("no", 0),
                Time = data.QueryLong("time", 0),
            };
            return entity;
        }

        /// <summary>
        /// 创建时赋值
        /// </summary>
        /// <returns></returns>
        public static ServerAchieve Create(string guid, int type, int no, long time)
        {
            var entity = new ServerAchieve { ID = IdGenerater.GenerateId() };
            entity.Index = RadixHelper.UID(entity.ID);
            entity.Guid = guid;
            entity.Type = type;
            entity.No = no;
            entity.Time = time;
            return entity;
        }

        /// <summary>
        /// 导出保存到DB
        /// </summary>
        /// <returns></returns>
        public DData Export()
        {
            // Only the four data fields are written; Index, ID and Client are left out, so Restore
            // needs the index passed in separately.
            var data = new DData(4);
            data.Set("guid", Guid);
            data.Set("type", Type);
            data.Set("no", No);
            data.Set("time", Time);
            return data;
        }
    }
}
