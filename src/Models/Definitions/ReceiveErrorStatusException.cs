/*
 * Defines ReceiveErrorStatusException, an Exception subclass with no state of its own; its
 * constructors pass the message and inner exception straight to the base class.
 */
using System;

namespace DravoTo.Models.Definitions
{
    public class ReceiveErrorStatusException : Exception
    {
        public ReceiveErrorStatusException() : base()
        {
        }

        public ReceiveErrorStatusException(string message) : base(message)
        {
        }

        public ReceiveErrorStatusException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
