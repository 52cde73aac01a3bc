using System;

namespace CentralizedAPI.Responses
{
    /// <summary>
    /// A subscription as the service reports it: its key, how many users it covers and when it
    /// ends.
    /// </summary>
    public class ClientSubscriptionResponse
    {
        public string Key { get; set; }
        public int Users { get; set; }
        public DateTime Expiration { get; set; }
    }
}
