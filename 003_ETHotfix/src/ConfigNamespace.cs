// TrialInfoExtension imports Config; the types it uses live in ETHotfix, so the namespace is only declared here
// for that import to resolve.
namespace Config
{
}
