/*
 * Loads the power-band table and maps a power value to a level by walking its rows in order. Each
 * row reads PowerMin, PowerMax and Level from its source data the first time any of those
 * properties is read. EndInit publishes the loaded category through the static Instance.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [Config(PreLoadType.Preload)]
    public class CarnivalDungeonPowerConfigCategory : ACategory<CarnivalDungeonPowerConfig>
    {
        public static CarnivalDungeonPowerConfigCategory Instance;

        /// <summary>
        /// The result is the Id of the matching row, not its Level field. A power above a row's
        /// PowerMax keeps that row's Id and moves on, a power inside [PowerMin, PowerMax] takes
        /// that Id and stops, and a power below PowerMin leaves the level unchanged. For example,
        /// with rows 1 (0–99) and 2 (100–199), a power of 150 passes row 1 and stops at row 2,
        /// giving 2. A power above every band ends on the last Id. The result is never more than 9,
        /// and an empty table gives 1.
        /// </summary>
        public int GetPowerToLevel(long power)
        {
            var level = 1;
            foreach (var item in Values)
            {
                if(power > item.PowerMax)
                {
                    level = item.Id;
                }
                else if(power >= item.PowerMin)
                {
                    level = item.Id;
                    break;
                }
            }
            return Math.Min(level, 9);
        }

        public override Type ConfigType { get { return typeof (CarnivalDungeonPowerConfig); } }

        public override string ConfigFile { get { return "Theme/CarnivalDungeonPowerConfig"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class CarnivalDungeonPowerConfig : IConfig
    {
        protected Int32 m_PowerMin;

        protected Int32 m_PowerMax;

        protected Int32 m_Level;

        public Int32 PowerMin { get { Initialize(); return m_PowerMin; } protected set { m_PowerMin = value; } }

        public Int32 PowerMax { get { Initialize(); return m_PowerMax; } protected set { m_PowerMax = value; } }

        public Int32 Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }

        public CarnivalDungeonPowerConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// The m_Initialized guard makes this run once per row. After that, every getter returns
        /// the cached fields without querying again.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

            PowerMin = QueryInt("PowerMin");
            PowerMax = QueryInt("PowerMax");
            Level = QueryInt("Level");

            return base.Initialize();
        }
    }
}
