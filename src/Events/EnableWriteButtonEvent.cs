/*
 * Internal Prism event with no payload, counterpart by name of DisableWriteButtonEvent.
 */
using Prism.Events;

namespace DravoTo.Events
{
    internal class EnableWriteButtonEvent : PubSubEvent { }
}
