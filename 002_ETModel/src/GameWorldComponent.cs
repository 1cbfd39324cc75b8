/*
 * Singleton component that only holds a reference to a game world.
 */
namespace ETModel
{
    public class GameWorldComponent : SingleComponent<GameWorldComponent>
    {
        public GameWorld World;
    }
}
