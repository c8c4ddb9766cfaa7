/*
 * Prism event with no payload and an empty class body.
 */
using Prism.Events;

namespace DravoTo.Events.Update
{
    public class ResetVirtualKeyEvent : PubSubEvent
    {

    }
}
