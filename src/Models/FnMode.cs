/*
 * Two key layers with explicit values: Normal is 0 and WithFn is 1.
 */
namespace DravoTo.Models
{
    public enum FnMode
    {
        Normal = 0,           // Normal面
        WithFn = 1,           // Fn面
    }
}
