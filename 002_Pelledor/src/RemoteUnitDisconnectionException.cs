/*
 * Exception that carries a RemoteUnit alongside its message; the parameterless constructor leaves
 * Unit null.
 */
using System;

namespace Pelledor
{
    public class RemoteUnitDisconnectionException : Exception
    {
        public RemoteUnit Unit { get; private set; }

        public RemoteUnitDisconnectionException()
        {
        }

        public RemoteUnitDisconnectionException(string message, RemoteUnit unit) : base(message)
        {
            Unit = unit;
        }
    }
}
