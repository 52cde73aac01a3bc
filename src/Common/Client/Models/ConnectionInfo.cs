namespace Common.Client.Models
{
    /// <summary>
    /// Describes the remote session a viewer window belongs to.
    /// </summary>
    public class ConnectionInfo
    {
        /// <summary>The name this side shows to the other, as the chat's user name.</summary>
        public string DisplayName { get; set; }
    }
}
