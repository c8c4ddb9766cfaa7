/*
 * Internal Prism event with no payload, paired by name with EnableWriteButtonEvent.
 */
using Prism.Events;

namespace DravoTo.Events
{
    class DisableWriteButtonEvent : PubSubEvent { }
}
