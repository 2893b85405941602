/*
 * Failure policy: FAIL_ON_ONE is 0, FAIL_ON_ALL is 1.
 */
namespace behaviac
{
    public enum FAILURE_POLICY
    {
        FAIL_ON_ONE = 0,
        FAIL_ON_ALL = 1,
    };
}
