/*
 * Paired Prism events: StartProcessingEvent carries two strings for an upper and a lower detail
 * label, while StopProcessingEvent carries nothing.
 */
using Prism.Events;

namespace DravoTo.Events
{
    public class StopProcessingEvent : PubSubEvent { }
    public class StartProcessingEvent : PubSubEvent<StartProcessingEventEntity> { }
    public class StartProcessingEventEntity
    {
        public string detailLabelUp;
        public string detailLabelBottom;

        /// <summary>
        /// Both strings are stored without checks, so either may be null.
        /// </summary>
        public StartProcessingEventEntity(string detailLabelUp, string detailLabelBottom)
        {
            this.detailLabelUp = detailLabelUp;
            this.detailLabelBottom = detailLabelBottom;
        }
    }
}
