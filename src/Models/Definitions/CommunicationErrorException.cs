/*
 * Defines CommunicationErrorException, a plain Exception subclass whose three constructors forward
 * an optional message and inner exception to the base class.
 */
using System;

namespace DravoTo.Models.Definitions
{
    public class CommunicationErrorException : Exception
    {
        public CommunicationErrorException()
        {
        }

        public CommunicationErrorException(string message) : base(message)
        {
        }

        public CommunicationErrorException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
