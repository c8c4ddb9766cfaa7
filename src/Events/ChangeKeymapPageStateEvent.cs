/*
 * Prism event whose payload is a bare KeymapPageState value, so subscribers receive the state
 * directly.
 */
using DravoTo.Models;
using Prism.Events;

namespace DravoTo.Events
{
    public class ChangeKeymapPageStateEvent : PubSubEvent<KeymapPageState> { }
}
