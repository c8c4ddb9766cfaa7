/*
 * Prism event sending a KeymapData together with an FnMode; the constructor assigns both as given,
 * without the CopyTo that WriteToKeyboardData performs.
 */
using DravoTo.Models;
using Prism.Events;

namespace DravoTo.Events.KeymapPage
{
    public class UpdateAssignKeyEvent : PubSubEvent<UpdateAssignKeyEventEntity> { }
    public class UpdateAssignKeyEventEntity
    {
        public KeymapData KeymapData;
        public FnMode FnMode;

        public UpdateAssignKeyEventEntity(KeymapData keymapData, FnMode fnMode)
        {
            KeymapData = keymapData;
            FnMode = fnMode;
        }
    }
}
