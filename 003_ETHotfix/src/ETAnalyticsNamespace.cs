// TrialInfoExtension imports ET.Analytics; the TA logger it calls lives in ETHotfix, so the namespace is only
// declared here for that import to resolve.
namespace ET.Analytics
{
}
