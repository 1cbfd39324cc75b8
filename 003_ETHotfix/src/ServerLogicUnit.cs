/*
 * Adds nothing, so it keeps every LogicUnit hook as it is.
 */
using ETModel;

namespace ETHotfix
{
    [HideInHierarchy]
    public class ServerLogicUnit : LogicUnit
    {

    }
}
