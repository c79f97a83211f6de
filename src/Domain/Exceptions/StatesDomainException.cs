/*
 * Wraps an inner failure with a message; Program answers 400 when that inner exception is a
 * ValidationException.
 */
using System;

namespace Ixdalin.States.Domain.Exceptions
{
    public class StatesDomainException : Exception
    {
        public StatesDomainException(string message, Exception innerException) : base(message, innerException) { }
    }
}
