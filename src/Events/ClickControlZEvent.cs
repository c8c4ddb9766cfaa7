/*
 * Public Prism event with no payload, published and subscribed through the aggregator.
 */
using Prism.Events;

namespace DravoTo.Events
{
    public class ClickControlZEvent : PubSubEvent { }
}
