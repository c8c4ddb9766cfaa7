/*
 * Bundles a keymap with a sleep setting for one write.
 */
using System;
using System.Collections.Generic;

namespace DravoTo.Models.Definitions
{
    public class WriteToKeyboardData
    {
        public KeymapData keymap = new KeymapData();
        public SleepSetting SleepSetting;

        public WriteToKeyboardData(KeymapData keymapData, SleepSetting sleepSetting)
        {
            // CopyTo writes into the instance created by the field initializer, which has already
            // run before this constructor body.
            keymapData.CopyTo(keymap);
            SleepSetting = sleepSetting;
        }
    }
}
