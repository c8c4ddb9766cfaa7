/*
 * Defines an exception for a keyboard mismatch that can carry a ConfigData object and a layout
 * flag for whoever catches it to inspect.
 */
using System;
namespace DravoTo.Models.Definitions
{
    public class MismatchKeyboardException : Exception
    {
        public ConfigData configData;

        /// <summary>
        /// Stays false unless it is set by the two-argument constructor or assigned directly, since
        /// it is a public field.
        /// </summary>
        public bool IsMismatchKeyboardLayout;

        public MismatchKeyboardException()
        {
        }

        /// <summary>
        /// Passes no message to the base class, so Message keeps the default Exception text.
        /// </summary>
        public MismatchKeyboardException(ConfigData configData, bool isMismatchKeyboardLayout)
        {
            this.configData = configData;
            IsMismatchKeyboardLayout = isMismatchKeyboardLayout;
        }

        public MismatchKeyboardException(string message) : base(message)
        {
        }

        public MismatchKeyboardException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
