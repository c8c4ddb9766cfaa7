/*
 * Holds two string-to-string dictionaries, keymapTool and firmware, both null until assigned.
 */
using System.Collections.Generic;

namespace DravoTo.Models.Definitions
{
    public class SYROVOUpdate
    {
        public Dictionary<string, string> keymapTool;
        public Dictionary<string, string> firmware;
    }
}
