/*
 * A singleton component whose ShowSpecial takes text, a unit, delay and scale, and does nothing.
 */
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
    public class FloatTextComponent : SingleComponent<FloatTextComponent>
    {
        public void ShowSpecial(string content, SubUnit unit, float delay = 0f, float scale = 0)
        {
        }
    }
}
