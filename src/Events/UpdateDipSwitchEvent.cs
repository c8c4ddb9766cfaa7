/*
 * Prism event reporting DIP switch states for a named target, with an optional parallel array of
 * per-switch error flags.
 */
using DravoTo.Models;
using Prism.Events;

namespace DravoTo.Events
{
    public class UpdateDipSwitchEvent : PubSubEvent<UpdateDipSwitchEventEntity> { }
    public class UpdateDipSwitchEventEntity
    {
        public bool[] Status;
        public string TargetName;
        public bool[] ErrorStatus;        // 該当のスイッチで値が正しいか正しくないか

        public UpdateDipSwitchEventEntity(bool[] status, string targetName)
        {
            Status = status;
            TargetName = targetName;
            // Defaults to an all-false array sized by ConstDefinition.NumberOfDipsw, so no switch
            // starts flagged; Status is not checked against that length.
            ErrorStatus = new bool[ConstDefinition.NumberOfDipsw];
        }

        public UpdateDipSwitchEventEntity(bool[] status, string targetName, bool[] errorStatus)
        {
            Status = status;
            TargetName = targetName;
            ErrorStatus = errorStatus;
        }
    }
}
