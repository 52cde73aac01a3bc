namespace CentralizedAPI.Responses
{
    /// <summary>
    /// The user signed in on this client; an empty user name means nobody is signed in.
    /// </summary>
    public class ClientUserInfoResponse
    {
        public string UserName { get; set; }
        public ClientSubscriptionResponse Subscription { get; set; }
    }
}
