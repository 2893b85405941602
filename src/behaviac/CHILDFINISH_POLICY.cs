/*
 * Child finish policy: run once, or loop.
 */
namespace behaviac
{
    public enum CHILDFINISH_POLICY
    {
        CHILDFINISH_ONCE,
        CHILDFINISH_LOOP,
    }
}
