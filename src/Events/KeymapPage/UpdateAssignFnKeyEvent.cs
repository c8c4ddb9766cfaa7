/*
 * Prism event whose payload is a bare FnMode value, Normal or WithFn.
 */
using DravoTo.Models;
using Prism.Events;

namespace DravoTo.Events.KeymapPage
{
    public class UpdateAssignFnKeyEvent : PubSubEvent<FnMode> { }
}
