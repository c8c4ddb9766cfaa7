/*
 * Value n means n times ten minutes, for example 0x03 is thirty minutes, while 0x00 turns sleep
 * off.
 */
namespace DravoTo.Models
{
    public enum SleepSetting
    {
        NoPowerSaving = 0x00,  //スリープにしないスイッチの値はNoPowerSaving
        TenMinutes = 0x01,  //10分のスリープ
        TwentyMinutes = 0x02,
        ThirtyMinutes = 0x03,
        FortyMinutes = 0x04,
        FiftyMinutes = 0x05,
        SixtyMinutes = 0x06
    }
}
