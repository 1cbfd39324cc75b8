/*
 * A two-valued flag where No is zero and Yes is one.
 */
namespace ETModel
{
    public enum YesOrNo
    {
        No = 0,
        Yes = 1,
    }
}
