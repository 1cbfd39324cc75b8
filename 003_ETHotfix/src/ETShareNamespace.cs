// Some files import ET.Share (5 of them); the types they use from it live in ETHotfix and ETModel,
// so the namespace is only declared here for those imports to resolve.
namespace ET.Share
{
}
