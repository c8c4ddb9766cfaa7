/*
 * Defines MismatchDipswitchException; both constructors take a message, and there is no
 * parameterless one, unlike the other exceptions here.
 */
using System;

namespace DravoTo.Models.Definitions
{
    public class MismatchDipswitchException : Exception
    {
        public MismatchDipswitchException(string message) : base(message)
        {
        }

        public MismatchDipswitchException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
