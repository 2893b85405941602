/*
 * Log entry kinds: tick, break, continue, jump, return and plain log.
 */
namespace behaviac
{
    public enum LogMode
    {
        ELM_tick,
        ELM_breaked,
        ELM_continue,
        ELM_jump,
        ELM_return,
        ELM_log,
    };
}
