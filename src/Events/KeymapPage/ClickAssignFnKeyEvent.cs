/*
 * Internal Prism event with no payload, unlike ClickAssignKeyEvent, which carries an entity.
 */
using Prism.Events;

namespace DravoTo.Events.KeymapPage
{
    internal class ClickAssignFnKeyEvent : PubSubEvent { }
}
