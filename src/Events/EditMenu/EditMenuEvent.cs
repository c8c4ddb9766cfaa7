/*
 * Four internal Prism events with no payload, one each for save, open, rollback and return to
 * initial.
 */
using Prism.Events;

namespace DravoTo.Events.EditMenu
{
    internal class ClickSaveConfigFileMenuEvent : PubSubEvent { }

    internal class ClickOpenConfigFileMenuEvent : PubSubEvent { }

    internal class ClickRollbackMenuEvent : PubSubEvent { }

    internal class ClickReturnToInitialMenuEvent : PubSubEvent { }
}
