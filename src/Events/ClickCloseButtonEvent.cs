/*
 * Internal Prism event with no payload, usable only within this assembly.
 */
using Prism.Events;

namespace DravoTo.Events
{
    internal class ClickCloseButtonEvent : PubSubEvent { }
}
