/*
 * Same names and values as FnMode, Normal 0 and WithFn 1, as a separate type.
 */
namespace DravoTo.Models
{
    public enum KeymapFnKey
    {
        Normal = 0,           // Normal面
        WithFn = 1,           // Fn面
    }
}
