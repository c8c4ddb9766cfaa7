/*
 * Internal Prism event with no payload, paired by name with EnableCloseButtonEvent.
 */
using Prism.Events;

namespace DravoTo.Events
{
    class DisableCloseButtonEvent : PubSubEvent { }
}
