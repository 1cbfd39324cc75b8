/*
 * Match team entity holding a nested team data set, a power value, an actor id and a robot flag.
 */
namespace ETModel
{
    public class MatchTeamEntity : AGameplayEntity
    {
        public DData Team
        {
            get => GetData("team");
            set => SetData("team", value);
        }
        
        public long Power
        {
            get => GetLong("power", 0L);
            set => SetLong("power", value);
        }

        /// <summary>
        /// Stored as a long under p1, unlike the int ActorId of GameplayDomain.
        /// </summary>
        public long ActorId
        {
            get => GetLong("p1", 0L);
            set => SetLong("p1", value);
        }

        public bool IsRobot
        {
            get => GetBoolean("p2", false);
            set => SetBoolean("p2", value);
        }

        public MatchTeamEntity(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }
    }
}
