/*
 * An empty Transform class, used as the type of EffectFactory.Create's parent parameter.
 */
namespace ETHotfix
{
    public class Transform
    {}
}
