/*
 * Prism event wrapping a KeymapPageState in an entity, whereas ChangeKeymapPageStateEvent sends
 * the same enum directly.
 */
using DravoTo.Models;
using Prism.Events;

namespace DravoTo.Events
{
    public class NotificateCurrentKeymapPageStateEvent : PubSubEvent<NotificateCurrentKeymapPageStateEventEntity> { }
    public class NotificateCurrentKeymapPageStateEventEntity
    {
        /// <summary>
        /// Lower-case public field holding Normal, ClickedVirtualKey or ClickedAssignKey.
        /// </summary>
        public KeymapPageState keymapPageState;

        public NotificateCurrentKeymapPageStateEventEntity(KeymapPageState keymapPageState)
        {
            this.keymapPageState = keymapPageState;
        }
    }
}
