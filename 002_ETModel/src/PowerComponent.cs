/*
 * Singleton component with no state; its constructor does nothing.
 */
namespace ETModel
{
    public class PowerComponent : SingleComponent<PowerComponent>
    {
        public PowerComponent()
        {

        }
    }
}
