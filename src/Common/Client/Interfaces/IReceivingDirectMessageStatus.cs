namespace Common.Client.Interfaces
{
    /// <summary>
    /// Whether messages come straight from the other computer rather than through the relay.
    /// </summary>
    public interface IReceivingDirectMessageStatus
    {
        bool IsReceivingDirectMessages { get; }
    }
}
