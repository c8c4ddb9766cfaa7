using DravoTo.Models;
using Prism.Events;

namespace DravoTo.Events
{
    /// <summary>
    /// Payload is the Fn face to show on the virtual keyboard tab.
    /// </summary>
    public class UpdateVirtualFnTabEvent : PubSubEvent<FnMode> { }
}
