/*
 * Two firmware states with explicit values: AppFirmware 0 and BootFirmware 1.
 */
namespace DravoTo.Models
{
    public enum RunningFirmwareState
    {
        AppFirmware = 0,          // アプリケーションファームのアップデート済みまたは初期ファーム
        BootFirmware = 1         // バーンファームなど
    }
}
