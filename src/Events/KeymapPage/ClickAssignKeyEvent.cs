/*
 * Prism event whose entity pairs a usage id with an AssignKey view object.
 */
using DravoTo.Views;
using Prism.Events;

namespace DravoTo.Events.KeymapPage
{
    public class ClickAssignKeyEvent : PubSubEvent<ClickAssignKeyEventEntity> { }
    public class ClickAssignKeyEventEntity
    {
        public int UsageId;
        public AssignKey AssignKey;

        public ClickAssignKeyEventEntity(int usageId, AssignKey assignKey)
        {
            UsageId = usageId;
            AssignKey = assignKey;
        }

        /// <summary>
        /// Yields the sentinel pair UsageId -1 and AssignKey null; subscribers receiving this form
        /// must handle both before use.
        /// </summary>
        public ClickAssignKeyEventEntity()
        {
            UsageId = -1;
            AssignKey = null;
        }
    }
}
