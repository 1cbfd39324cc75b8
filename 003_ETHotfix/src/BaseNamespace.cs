// BattleDataSystem imports Base; the types it uses live in ETHotfix and ETModel,
// so the namespace is only declared here for that import to resolve.
namespace Base
{
}
