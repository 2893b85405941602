// Stands in for the behaviac runtime's behaviac.TypeMetaInfoAttribute: marks types trees can use.
using System;

namespace behaviac
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum)]
    public class TypeMetaInfoAttribute : Attribute
    {
    }
}
