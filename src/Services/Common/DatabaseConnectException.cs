using System;

namespace IXVEVO.GARROLOR.Services.Common
{
    /// <summary>
    /// A connection to the records database could not be made.
    /// </summary>
    public class DatabaseConnectException : Exception
    {
        public DatabaseConnectException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
