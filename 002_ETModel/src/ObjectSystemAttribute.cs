/*
 * Class attribute derived from BaseAttribute that may be applied more than once to the same class.
 */
namespace ETModel
{
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class ObjectSystemAttribute : BaseAttribute
    {
    }
}
