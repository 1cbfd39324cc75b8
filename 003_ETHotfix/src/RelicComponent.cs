using ETModel;

namespace ETHotfix
{
}
