// BattleCompareUtil imports ETModel.Load; the types it uses live in ETModel and ETHotfix,
// so the namespace is only declared here for that import to resolve.
namespace ETModel.Load
{
}
