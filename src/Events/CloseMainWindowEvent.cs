/*
 * Prism event with no payload; having no access modifier, it is internal to this assembly.
 */
using Prism.Events;

namespace DravoTo.Events
{
    class CloseMainWindowEvent : PubSubEvent { }
}
