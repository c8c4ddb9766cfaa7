/*
 * Prism event pairing a SleepSetting, from NoPowerSaving to sixty minutes, with a target name.
 */
using DravoTo.Models;
using Prism.Events;

namespace DravoTo.Events
{
    public class UpdateSleepControlEvent : PubSubEvent<UpdateSleepControlEventEntity> { }
    public class UpdateSleepControlEventEntity
    {
        public SleepSetting SleepSetting;
        public string TargetName;

        public UpdateSleepControlEventEntity(SleepSetting sleepSetting, string targetName)
        {
            // Stored as given; an int cast outside 0x00 to 0x06 is not rejected here.
            SleepSetting = sleepSetting;
            TargetName = targetName;
        }
    }
}
