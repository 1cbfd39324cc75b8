// Some battle nodes import Self.RuntimeTree; the runtime tree types they use live in NPBehave,
// so the namespace is only declared here for those imports to resolve.
namespace Self.RuntimeTree
{
}
