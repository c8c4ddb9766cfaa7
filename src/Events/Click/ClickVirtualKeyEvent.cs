/*
 * Prism event whose entity pairs a key number with an FnMode value, Normal or WithFn.
 */
using DravoTo.Models;
using Prism.Events;

namespace DravoTo.Events.Click
{
    public class ClickVirtualKeyEvent : PubSubEvent<ClickVirtualKeyEventEntity> { }
    public class ClickVirtualKeyEventEntity
    {
        public int KeyNumber;
        /// <summary>
        /// Lower-case public field, unlike KeyNumber; use it as spelled.
        /// </summary>
        public FnMode fnMode;

        public ClickVirtualKeyEventEntity(int keyNumber, FnMode fnMode)
        {
            KeyNumber = keyNumber;
            this.fnMode = fnMode;
        }
    }
}
