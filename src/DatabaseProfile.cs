/*
 * Holds a profile's id, trusted user and client IP address as settable properties.
 */
using ServiceStack.DataAnnotations;

namespace IXVEVO.GARROLOR.Service
{
    public class DatabaseProfile
    {
        public string TrustedUser { get; set; }

        public string ClientIPAddress { get; set; }

        public string Id { get; set; }

    }
}
