// Stand-in for the native client's library that loads TrimSDKData: the error it expects from the service, written from TrimSDKData.
using System;

namespace IXVEVO.GARROLOR.Service.UI
{
    /// <summary>An error of the records service, as handed to the client.</summary>
    public class TrimServiceUIException : Exception
    {
        public TrimServiceUIException(string message)
            : base(message)
        {
        }

        /// <summary>Wraps an error of the service; the message is the error's own.</summary>
        public TrimServiceUIException(Exception innerException)
            : base(innerException == null ? null : innerException.Message, innerException)
        {
        }
    }
}
