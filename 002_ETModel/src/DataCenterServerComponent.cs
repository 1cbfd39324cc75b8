/*
 * Declares an empty singleton component with no fields or behavior.
 */
namespace ETModel
{
    public class DataCenterServerComponent : SingleComponent<DataCenterServerComponent>
    {
    }
}
