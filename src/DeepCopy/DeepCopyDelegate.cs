/*
 * Delegate shapes for deep copying, returning a new copy or filling a given target.
 */
namespace DeepCopy
{
    internal delegate T DeepCopyDelegate <T>(T original, CopyContext context);
    internal delegate void DeepCopyToDelegate<T>(T source, T target, CopyContext context);
}
