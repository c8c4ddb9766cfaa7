/*
 * Prism event whose DragAndDropEventEntity payload has no fields, so it carries no data.
 */
using Prism.Events;

namespace DravoTo.Events
{
    public class DragAssignKeyEvent : PubSubEvent<DragAndDropEventEntity> { }
    public class DragAndDropEventEntity
    {
        public DragAndDropEventEntity() { }
    }
}
