/*
 * Pooled event payloads that carry a changed role or legion object through
 * Game.EventSystem.Publish, and all but RoleDomainFlush also carry a DData dirty value. Each
 * static Publish takes an instance from its own pool, fills the fields, awaits the publish and
 * then disposes the instance when its using block ends. Handlers should read Data and Dirty while
 * the publish is running and not keep the event object afterwards.
 */
using ETModel.AsyncEvent;

namespace ETModel
{
    namespace AsyncEvent
    {
        // 玩家数据
        public class RoleDomainFlush : Pool<RoleDomainFlush>
        {
            /// <summary>
            /// The role domain object whose change is being announced.
            /// </summary>
            public IRoleDomain Data;

            /// <summary>
            /// The await sits inside the using block, so the instance is disposed only after every
            /// awaited handler has finished with it.
            /// </summary>
            public static async ETTask Publish(IRoleDomain obj)
            {
                using (var item = Take())
                {
                    item.Data = obj;
                    await Game.EventSystem.Publish(item);
                }
            }
        }

        // 容器类
        public class RoleContainerFlush : Pool<RoleContainerFlush>
        {
            public IRoleContainer Data;
            /// <summary>
            /// Dirty travels with the container so handlers get the object and the DData value
            /// together.
            /// </summary>
            public DData Dirty;

            public static async ETTask Publish(IRoleContainer obj, DData dirty)
            {
                using (var item = Take())
                {
                    item.Data = obj;
                    item.Dirty = dirty;
                    await Game.EventSystem.Publish(item);
                }
            }
        }

        // 需要懒加载类型
        public class RoleObjectFlush : Pool<RoleObjectFlush>
        {
            /// <summary>
            /// Same shape as RoleContainerFlush, but it carries an IRoleObject.
            /// </summary>
            public IRoleObject Data;
            public DData Dirty;

            public static async ETTask Publish(IRoleObject obj, DData dirty)
            {
                using (var item = Take())
                {
                    item.Data = obj;
                    item.Dirty = dirty;
                    await Game.EventSystem.Publish(item);
                }
            }
        }

        /// <summary>
        /// Carries a FigureInfo instead of a role interface, and follows the same take, fill,
        /// publish and dispose order.
        /// </summary>
        public class RoleFigureFulsh : Pool<RoleFigureFulsh>
        {
            public FigureInfo Data;
            public DData Dirty;

            public static async ETTask Publish(FigureInfo data, DData dirty)
            {
                using (var item = Take())
                {
                    item.Data = data;
                    item.Dirty = dirty;
                    await Game.EventSystem.Publish(item);
                }
            }
        }

        // 军团
        // 容器类
        public class LegionContainerFlush : Pool<LegionContainerFlush>
        {
            /// <summary>
            /// Same shape as the role container event, but it carries an ILegionContainer.
            /// </summary>
            public ILegionContainer Data;
            public DData Dirty;

            public static async ETTask Publish(ILegionContainer obj, DData dirty)
            {
                using (var item = Take())
                {
                    item.Data = obj;
                    item.Dirty = dirty;
                    await Game.EventSystem.Publish(item);
                }
            }
        }

        // 需要懒加载类型
        public class LegionObjectFlush : Pool<LegionObjectFlush>
        {
            public ILegionObject Data;
            public DData Dirty;

            public static async ETTask Publish(ILegionObject obj, DData dirty)
            {
                using (var item = Take())
                {
                    item.Data = obj;
                    item.Dirty = dirty;
                    await Game.EventSystem.Publish(item);
                }
            }
        }

        /// <summary>
        /// Carries a LegionProfile, and follows the same take, fill, publish and dispose order as
        /// the other events.
        /// </summary>
        public class LegionFigureFulsh : Pool<LegionFigureFulsh>
        {
            public LegionProfile Data;
            public DData Dirty;

            public static async ETTask Publish(LegionProfile data, DData dirty)
            {
                using (var item = Take())
                {
                    item.Data = data;
                    item.Dirty = dirty;
                    await Game.EventSystem.Publish(item);
                }
            }
        }
    }
}
