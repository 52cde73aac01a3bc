using System;

namespace CentralizedAPI.Responses
{
    /// <summary>
    /// This computer as registered on the service. TrialStartedAt is DateTime.MinValue while no
    /// trial has started.
    /// </summary>
    public class ClientComputerInfoResponse
    {
        public string RemoteSupportId { get; set; }
        public DateTime TrialStartedAt { get; set; }
    }
}
