// Player.cs imports ET.Server; the types it uses live in ETModel, so the namespace is only declared here
// for that import to resolve.
namespace ET.Server
{
}
