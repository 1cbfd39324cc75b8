/*
 * An empty single-instance component that adds nothing to SingleComponent.
 */
namespace ETModel
{
    public class CrossServerComponent: SingleComponent<CrossServerComponent>
    {
    }
}
