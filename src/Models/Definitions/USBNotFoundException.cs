/*
 * Defines USBNotFoundException, an Exception subclass with parameterless, message, and
 * message-plus-inner constructors and no fields of its own.
 */
using System;

namespace DravoTo.Models.Definitions
{
    public class USBNotFoundException : Exception
    {
        public USBNotFoundException()
        {
        }

        public USBNotFoundException(string message) : base(message)
        {
        }

        public USBNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
