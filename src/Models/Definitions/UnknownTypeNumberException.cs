/*
 * Defines UnknownTypeNumberException, an Exception subclass with no fields; its constructors
 * forward the message and inner exception unchanged to the base class.
 */
using System;

namespace DravoTo.Models.Definitions
{
    public class UnknownTypeNumberException : Exception
    {
        public UnknownTypeNumberException() : base()
        {
        }

        public UnknownTypeNumberException(string message) : base(message)
        {
        }

        public UnknownTypeNumberException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
