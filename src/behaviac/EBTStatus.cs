/*
 * Behavior tree status codes, with BT_INVALID as the zero value.
 */
namespace behaviac
{
    [TypeMetaInfoAttribute()]
    public enum EBTStatus
    {
        BT_INVALID,
        BT_SUCCESS,
        BT_FAILURE,
        BT_RUNNING
    };
}
