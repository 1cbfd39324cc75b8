/*
 * Two empty marker attributes; the code that reads them decides their effect.
 */
namespace ETModel
{
    public class HideInHierarchy : System.Attribute
    {
    }

    public class HideInMongo : System.Attribute
    {
    }
}
