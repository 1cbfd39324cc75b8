/*
 * Lets a drone container look up, test for, or create drones keyed by class id, and reads a
 * drone's level config from its class id and level. GetDrone creates a drone only on request and
 * only for class ids from 1 to the config category's MaxId.
 */
using ETModel;
using System;
using Google.Protobuf.Collections;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    /// <summary>
    /// 无人机扩展
    /// </summary>
    public static class DroneEnsExtension
    {
        /// <summary>
        /// 获取无人机
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DroneEns GetDrone(this DroneContainer self, int classId, bool create = false)
        {
            DroneEns drone = self.Query<DroneEns>(classId);
            // Nothing is created when create is false or classId is outside 1..MaxId, for example
            // 0 or MaxId+1; null is returned in those cases.
            if (drone == null && create && classId > 0 && classId <= DroneLevelConfigCategory.Instance.MaxId)
            {
                // The new entry is keyed by the class id as a string and starts from an empty
                // DData.
                drone = self.New(classId.ToString(), new DData()) as DroneEns;
            }

            return drone;
        }

        /// <summary>
        /// 是否存在无人机
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasDrone(this DroneContainer self, int classId)
        {
            return self.Contains(classId);
        }

        /// <summary>
        /// 获取配置数据
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DroneLevelConfig GetLevelConfig(this DroneEns self)
        {
            return DroneLevelConfigCategory.Instance.GetConfig(self.ClassId, self.Level);
        }
    }
}
