/*
 * Reference kind tag: undefined (0) or value type (1).
 */
namespace behaviac
{
    public enum ERefType
    {
        ERT_Undefined,
        ERT_ValueType,
    }
}
