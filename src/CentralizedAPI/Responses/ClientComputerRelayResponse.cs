namespace CentralizedAPI.Responses
{
    /// <summary>
    /// Where to meet a computer: the relay's host and port, and the computer's remote-support ID,
    /// which names its room on the relay.
    /// </summary>
    public class ClientComputerRelayResponse
    {
        public string RelayAddress { get; set; }
        public int RelayPort { get; set; }
        public string RemoteSupportId { get; set; }
    }
}
