namespace Common.Client.Models
{
    /// <summary>
    /// Describes the remote session a viewer window belongs to: the relay that joins both sides,
    /// the room on it (the remote computer's ID), the password the remote side asks for, and who
    /// this side is.
    /// </summary>
    public class ConnectionInfo
    {
        public enum ConnectionRole
        {
            Viewer
        }

        public string RelayHostname { get; set; }
        public int Port { get; set; }
        public string RoomId { get; set; }
        public string Password { get; set; }
        /// <summary>The name this side shows to the other, as the chat's user name.</summary>
        public string DisplayName { get; set; }
        public ConnectionRole Role { get; set; }
        public string UserId { get; set; }
    }
}
