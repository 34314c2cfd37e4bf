// Stands in for the BelraRio host program.
using System;

namespace BelraRio.Framework
{
    /// <summary>
    /// Throws InvalidOperationException for the host's checks.
    /// </summary>
    public static class Helper
    {
        public static void Throw(string message)
        {
            throw new InvalidOperationException(message);
        }

        public static void ThrowIf(bool condition, string message)
        {
            if (condition)
            {
                Throw(message);
            }
        }

        public static void ThrowIfNull(object value, string message)
        {
            if (value == null)
            {
                Throw(message);
            }
        }
    }
}
