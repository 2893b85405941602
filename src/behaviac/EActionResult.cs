/*
 * Bit-flag action results; EAR_all is 3, success 1 combined with failure 2.
 */
using System;

namespace behaviac
{
    [Flags]
    public enum EActionResult
    {
        EAR_none = 0,
        EAR_success = 1 << 0,
        EAR_failure = 1 << 1,
        EAR_all = (EAR_success | EAR_failure)
    };
}
