/*
 * Defines the drone table. A category loads rows from Drone/DroneConfig and exposes itself through
 * Instance once base.EndInit returns. Each row holds a name, a model id, a score requirement and
 * four int stats, all filled on the first property read. No row property is an override here, so
 * these values are reachable only through DroneConfig.
 */
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class DroneConfigCategory : ACategory<DroneConfig>
    {
        /// <summary>
        /// Null until EndInit runs. It then refers to the category whose EndInit ran last.
        /// </summary>
        public static DroneConfigCategory Instance;
        public override System.Type ConfigType => typeof(DroneConfig);
        public override string ConfigFile => "Drone/DroneConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class DroneConfig : IConfig
    {
        protected string m_Name;
        protected int m_Model;
        protected int m_NeedScore;
        protected int m_Hp;
        protected int m_Atk;
        protected int m_Def;
        protected int m_Res;

        /// <summary>
        /// Each getter calls Initialize first, so any single read loads the whole row.
        /// </summary>
        public string Name { get { Initialize(); return m_Name; } protected set => m_Name = value; }
        public int Model { get { Initialize(); return m_Model; } protected set => m_Model = value; }
        public int NeedScore { get { Initialize(); return m_NeedScore; } protected set => m_NeedScore = value; }
        public int Hp { get { Initialize(); return m_Hp; } protected set => m_Hp = value; }
        public int Atk { get { Initialize(); return m_Atk; } protected set => m_Atk = value; }
        public int Def { get { Initialize(); return m_Def; } protected set => m_Def = value; }
        public int Res { get { Initialize(); return m_Res; } protected set => m_Res = value; }

        /// <summary>
        /// Clears the bonus flag, since the row has no bonus columns.
        /// </summary>
        public DroneConfig() { m_HasBonus = false; }
        public override bool Initialize()
        {
            // A repeated call returns false and leaves the stats unchanged.
            if (m_Initialized)
                return false;
            Name = QueryString("Name");
            Model = QueryInt("Model");
            NeedScore = QueryInt("NeedScore");
            Hp = QueryInt("Hp");
            Atk = QueryInt("Atk");
            Def = QueryInt("Def");
            Res = QueryInt("Res");
            return base.Initialize();
        }
    }
}
