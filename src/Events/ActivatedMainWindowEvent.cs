/*
 * Prism event with no payload; subscribers learn only that it was published.
 */
using Prism.Events;

namespace DravoTo.Events
{
    class ActivatedMainWindowEvent : PubSubEvent { }
}
