/*
 * Prism event bundling keyboard, keymap and property data into one entity so subscribers get all
 * three together.
 */
using DravoTo.Models;
using Prism.Events;

namespace DravoTo.Events
{
    public class UpdateVirtualKeyboardEvent : PubSubEvent<UpdateVirtualKeyboardEventEntity> { }
    public class UpdateVirtualKeyboardEventEntity
    {
        public KeyboardData keyboardData;
        public KeymapData keymapData;
        public PropertyData propertyData;

        /// <summary>
        /// Each field is assigned as given, with no null checks or copying.
        /// </summary>
        public UpdateVirtualKeyboardEventEntity(KeyboardData keyboardData, KeymapData keymapData, PropertyData propertyData)
        {
            this.keyboardData = keyboardData;
            this.keymapData = keymapData;
            this.propertyData = propertyData;
        }
    }
}
