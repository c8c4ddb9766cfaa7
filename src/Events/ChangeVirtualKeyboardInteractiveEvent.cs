/*
 * Prism event carrying a single flag, wrapped in a small entity class whose constructor just
 * stores the given bool.
 */
using Prism.Events;

namespace DravoTo.Events
{
    public class ChangeVirtualKeyboardInteractiveEvent : PubSubEvent<ChangeVirtualKeyboardInteractiveEventEntity> { }
    public class ChangeVirtualKeyboardInteractiveEventEntity
    {
        /// <summary>
        /// Public mutable field with no other state in the entity.
        /// </summary>
        public bool IsInteractive;

        public ChangeVirtualKeyboardInteractiveEventEntity(bool isInteractive)
        {
            IsInteractive = isInteractive;
        }
    }
}
