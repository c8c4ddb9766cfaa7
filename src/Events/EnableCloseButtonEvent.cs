/*
 * Internal Prism event with no payload, counterpart by name of DisableCloseButtonEvent.
 */
using Prism.Events;

namespace DravoTo.Events
{
    class EnableCloseButtonEvent : PubSubEvent { }
}
