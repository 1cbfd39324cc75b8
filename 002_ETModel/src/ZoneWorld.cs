using System.Runtime.CompilerServices;

namespace ETModel
{
    public class ZoneWorld : ServerDomain
    {
        /// <summary>
        /// Points at the most recently imported zone world; set in Import, so it is null until a
        /// domain has been created.
        /// </summary>
        public static ZoneWorld I;
        
        public ZoneWorldProfile Zone;
        
        public ZoneMiscProfile Misc;

        public override RedisProxyComponent Redis
        {
            get
            {
                // Zone data is read from and written to the shared "Cross" connection, not a
                // per-server one.
                return ETModel.Redis.GetConnection("Cross");
            }
        }

        public override int ActorId
        {
            get { return 10002; }
        }

        protected override string[] DataKeys
        {
            get {return WorldSaveKeys.ZoneKeys;}
        }
        
        protected override System.Collections.Generic.HashSet<string> ReplicaKeys => WorldSaveKeys.ZoneReplicas;

        public ZoneWorld() : base("ZoneWorld")
        {
            // Dirty list sized for the two objects this domain registers.
            m_DirtyObjects = ArrayX<ISyncableObject>.Create(2, false);
        }
        
        protected override void Import(DData data)
        {
            I = this;
            // Both profiles read their own fields from the same loaded data.
            Zone = AddDObject(new ZoneWorldProfile(this, data, false));
            Misc = AddDObject(new ZoneMiscProfile(this, data));
        }
    }
}
