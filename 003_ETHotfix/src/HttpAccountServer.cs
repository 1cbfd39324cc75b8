/*
 * Declares HttpAccountServer as an AHttpHandler subclass with no members of its own.
 */
using ETModel;

namespace ETHotfix
{
    public class HttpAccountServer : AHttpHandler
    {
    }
}
