/*
 * Constant event-id strings, each equal to its field name, so an id matches nameof of its
 * constant. The trailing comments name the awake/change interfaces each lifecycle id is heard by.
 */
using ETModel.AsyncEvent;
using ETModel.Entities;

namespace ETModel
{
    //系统事件类型枚举----秒钟轮询与自定义计时服务回调
    public static class EventIdType
    {
        //当前支持的系统类型与生命周期
        /// <summary>
        /// -----------------------监听的相应类型-------------------------
        /// </summary>
        public const string Reload = "Reload"; //热更重构--玩法服IAsyncConfigAwake/IAsyncConfigChange, IAsyncGameplayAwake/IAsyncGameplayChange(玩家)
        
        public const string ReloadCluster = "ReloadCluster"; //热更重构--调度服IAsyncMasterAwake/IAsyncMasterChange, IAsyncOptionalAwake/IAsyncOptionalChange(节点)
        
        public const string Second = "Second"; //秒刷新--玩法服IAsyncDayAwake/IAsyncDayAwake(玩家)/IAsyncMinuteAwake/IAsyncMinuteAwake(玩法服)----IAsyncSecondAwake(全局服)

        public const string Hourly = "Hourly"; //整点刷新----IAsyncHourlyAwake/IAsyncHourlyChange(全局服)
        
        public const string Daily = "Daily"; //日刷新----IAsyncMasterDayAwake/IAsyncMasterDayChange(timerComponent?调度服)
        /// <summary>
        /// Battle chapter, battle level and role-active ids carry no listener note, but their
        /// strings also equal their names.
        /// </summary>
        public const string Battle_EnterChapter = "Battle_EnterChapter";
        public const string Battle_EnterLevel = "Battle_EnterLevel";
        public const string RoleActiveChange = "RoleActiveChange";
    }
}
