/*
 * Class with no members, so its instances carry no data.
 */
namespace DravoTo.Models.Definitions
{
    public class UpdateData
    {
    }
}
