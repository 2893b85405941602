/*
 * Trigger mode: transfer (0) or return (1).
 */
namespace behaviac
{
    public enum TriggerMode
    {
        TM_Transfer,
        TM_Return,
    }
}
