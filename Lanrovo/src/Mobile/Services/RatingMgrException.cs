/*
 * Defines an exception that carries a message plus the exception that caused it.
 */
using System;

namespace Lanrovo.Mobile.Services;

public class RatingMgrException : Exception
{
    /// <summary>
    /// The base Exception keeps the cause as InnerException.
    /// </summary>
    public RatingMgrException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
