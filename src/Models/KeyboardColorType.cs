/*
 * Keytop color enum: White 0, Black 1, Snow 2.
 */
namespace DravoTo.Models
{
    public enum KeyboardColorType
    {
        White = 0,       // 白型
        Black = 1,         // 黒型
        Snow = 2            // 雪型
    }
}
