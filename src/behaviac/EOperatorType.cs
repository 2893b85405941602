/*
 * Assignment, arithmetic and comparison operator codes, with E_INVALID as the zero value.
 */
namespace behaviac
{
    public enum EOperatorType
    {
        E_INVALID,
        E_ASSIGN,
        E_ADD,
        E_SUB,
        E_MUL,
        E_DIV,
        E_EQUAL,
        E_NOTEQUAL,
        E_GREATER,
        E_GREATEREQUAL,
        E_LESS,
        E_LESSEQUAL
    };
}
