/*
 * Two-value state enum with explicit numbers: Open is 0 and Close is 1.
 */
namespace DravoTo.Models
{
    public enum ApplicationState
    {
        Open = 0,
        Close = 1
    }
}
