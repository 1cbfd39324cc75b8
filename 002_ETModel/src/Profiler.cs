/*
 * Sampling API whose BeginSample and EndSample bodies are empty, so calls to them have no effect.
 */
namespace ETModel
{
    public class Profiler
    {
        public static bool Enable = true;

        public static void BeginSample(string name)
        {

        }

        public static void EndSample()
        {

        }
    }
}
