namespace CentralizedAPI.Responses
{
    /// <summary>
    /// The user signed in on this client; an empty user name means nobody is signed in.
    /// </summary>
    public class ClientUserInfoResponse
    {
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        /// <summary>Sent only to change the password; the service never returns it.</summary>
        public string Password { get; set; }
        public ClientSubscriptionResponse Subscription { get; set; }
    }
}
