// Some battle nodes import Self.FixMath; the fixed-point types they use (Fix64, Fix3) are
// global, so the namespace is only declared here for those imports to resolve.
namespace Self.FixMath
{
}
