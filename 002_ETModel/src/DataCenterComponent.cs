/*
 * Empty singleton component that adds no state or behaviour to its base class.
 */
namespace ETModel
{
    public class DataCenterComponent : SingleComponent<DataCenterComponent>
    {
    }
}
