/*
 * Prism event sending a bare FnMode, the same payload shape as UpdateVirtualFnTabEvent.
 */
using DravoTo.Models;
using Prism.Events;

namespace DravoTo.Events
{
    public class UpdateAssignFnTabEvent : PubSubEvent<FnMode> { }
}
