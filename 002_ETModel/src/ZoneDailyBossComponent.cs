/*
 * Holds only a dataset version number; its dispose override just calls the base.
 */
using System;

namespace ETModel
{
    public class ZoneDailyBossComponent: SingleComponent<ZoneDailyBossComponent>
    {
        public long Version; // 数据集版本号

        protected override void OnDisposed()
        {
            base.OnDisposed();
        }
    }
}
