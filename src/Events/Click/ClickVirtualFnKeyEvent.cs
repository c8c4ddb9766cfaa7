/*
 * Prism event with no payload, so no Fn mode travels with it.
 */
using Prism.Events;

namespace DravoTo.Events.Click
{
    public class ClickVirtualFnKeyEvent : PubSubEvent { }
}
