namespace Common.Client.Models
{
    /// <summary>
    /// Describes the remote session a viewer window belongs to.
    /// </summary>
    public class ConnectionInfo
    {
    }
}
