/*
 * Success policy: SUCCEED_ON_ONE is 0, SUCCEED_ON_ALL is 1.
 */
namespace behaviac
{
    public enum SUCCESS_POLICY
    {
        SUCCEED_ON_ONE = 0,
        SUCCEED_ON_ALL = 1,
    };
}
