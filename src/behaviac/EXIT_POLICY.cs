/*
 * Exit policy: none, or abort siblings that are still running.
 */
namespace behaviac
{
    public enum EXIT_POLICY
    {
        EXIT_NONE,
        EXIT_ABORT_RUNNINGSIBLINGS,
    };
}
